/*
 * Fetches and renames PlayFab user accounts and converts account info into the game's User type.
 * Both requests settle a promise and reject with PlayFab's error message. LoginService also calls
 * the converter directly on the login reply.
 */
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;
using UnityEngine;

public static class UserService 
{
    public static Promise<User> GetUser(string playfabID)
    {
        var promise = new Promise<User>();

        var req = new GetAccountInfoRequest {PlayFabId = playfabID};

        PlayFabClientAPI.GetAccountInfo(req, result => 
        {
            try
            {
                var user = UserFromPlayFabUserAccountInfo(result.AccountInfo);

                promise.Resolve(user);
            }
            catch(Exception e)
            {
                promise.Reject(e);
            }
        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise<string> UpdateUserTitleDisplayName(string displayName = "")
    {
        var promise = new Promise<string>();

        // A null or empty name falls back to the configured guest display name.
        var req = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = String.IsNullOrEmpty(displayName) ? Config.Instance.guestDisplayName : displayName
        };

        PlayFabClientAPI.UpdateUserTitleDisplayName(req, result => 
        {
            try
            {
                string displayname = result.DisplayName;

                // Resolves with the name taken from the server reply rather than the requested
                // one.
                promise.Resolve(displayname);
            }
            catch(Exception e)
            {
                promise.Reject(e);
            }

        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }


    public static User UserFromPlayFabUserAccountInfo(UserAccountInfo info)
    {
        // The display name is read from TitleInfo, the account's per-title data; a null TitleInfo
        // throws NullReferenceException.
        var user = new User(info.PlayFabId, info.Created, info.TitleInfo.DisplayName);

        return user;
    }
}
