/*
 * Loads publisher configuration stored as JSON in PlayFab title data, under a key that depends on
 * the build. The same key is used to request the data and to read it back, and LoginService reuses
 * the converter on its bundled title data.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;
using UnityEngine;

public static class PublisherDataService 
{
    const string PUBLISHER_DATA_KEY = "PublisherData";
    static string PublisherDataKey
    {
        get
        {
            // With publisherDataVersion 2, Xiaomi builds read "PublisherData2Xiaomi" and all
            // others read "PublisherData2Android".
            if(Config.Instance.isXiaomiBuild)
                return PUBLISHER_DATA_KEY + Config.Instance.publisherDataVersion + "Xiaomi";

            return PUBLISHER_DATA_KEY + Config.Instance.publisherDataVersion + "Android";
        }
    }
    public static Promise<PublisherData> GetPublisherData()
    {
        var promise = new Promise<PublisherData>();

        var req = new GetTitleDataRequest {Keys = new List<string>{PublisherDataKey}};

        PlayFabClientAPI.GetTitleData(req, result => 
        {
            try
            {
                var data = PublisherDataFromPlayFabTitleData(result.Data);
                promise.Resolve(data);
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

    public static PublisherData PublisherDataFromPlayFabTitleData(Dictionary<string, string> titleData)
    {
        // A missing key throws KeyNotFoundException; in GetPublisherData that rejects the promise.
        return JsonUtility.FromJson<PublisherData>(titleData[PublisherDataKey]);	            
    }
}
