/*
 * Saves and loads the player's game state as PlayFab user data, storing the whole PlayerData
 * object as one JSON string under the key "PlayerData". Saving serialises with Unity's JsonUtility
 * and loading reverses it, so only fields JsonUtility handles survive the round trip. Each network
 * call settles a promise that rejects with either the service's own message or PlayFab's error
 * text.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;
using UnityEngine;

public static class PlayerDataService
{
    const string GetPlayerDataErrorMessage = "There's been and error getting player's data!";
    const string SerPlayerDataErrorMessage = "There's been and error setting player's data!";

    public static Promise<PlayerData> GetPlayerData()
    {
        var promise = new Promise<PlayerData>();
        var reg = new GetUserDataRequest();

        PlayFabClientAPI.GetUserData(reg, result => 
        {
            // A player with no stored user data at all is rejected rather than given defaults.
            if(result != null && result.Data.Count > 0) 
            {
                PlayerData data = PlayerDataFromPlayFabPlayerData(result.Data);
                promise.Resolve(data); 
            }
            else
            {
                promise.Reject(new Exception(GetPlayerDataErrorMessage)); 
            }
        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise SetPlayerData(PlayerData playerData)
    {
        var promise = new Promise();
        var req = new UpdateUserDataRequest { Data = PlayerDataToPlayFabPlayerData (playerData) };

        PlayFabClientAPI.UpdateUserData(req, result => 
            {
                if(result != null) 
                {
                    promise.Resolve(); 
                }
                else
                {
                    promise.Reject(new Exception(SerPlayerDataErrorMessage)); 
                }
            }, error => 
            {
                promise.Reject(new Exception(error.ErrorMessage));
            });

        return promise;       
    }

    public static Dictionary<string, string> PlayerDataToPlayFabPlayerData (PlayerData playerData)
    {
        return new Dictionary<string, string>  {{"PlayerData", JsonUtility.ToJson(playerData)}};
    }

    public static PlayerData PlayerDataFromPlayFabPlayerData(Dictionary<string, UserDataRecord> resultData)
    {
        PlayerData data = new PlayerData();

        UserDataRecord playerDataResult;

        // A missing "PlayerData" record leaves the new default PlayerData in place, so the caller
        // always gets an object; for example, user data holding only other keys yields defaults.
        resultData.TryGetValue("PlayerData", out playerDataResult);

        if(playerDataResult != null)
            data = JsonUtility.FromJson<PlayerData>(playerDataResult.Value);

        return data;
    }
}
