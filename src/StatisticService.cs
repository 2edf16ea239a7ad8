/*
 * Uploads one player statistic to PlayFab and converts downloaded statistic values back to the
 * game's Statistic type. Server statistic names are StatisticType member names in both directions.
 * Uploading Score writes the statistic "Score", and reading "Score" back yields
 * StatisticType.Score.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;

public class StatisticService
{
    const string UPDATE_STATISTIC_ERROR_MESSAGE = "There's been and error updating a player's statistic!";
    #region CONSTRUCTOR

    public StatisticService()
    {				
    }

    #endregion


    #region PUBLIC

    public static Promise UpdateStatistic(Statistic statistic)
    {
        var promise = new Promise();

        var req = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate 
                {
                    StatisticName = statistic.type.ToString(),
                    Value = statistic.value
                }
            }
        };

        PlayFabClientAPI.UpdatePlayerStatistics(req, result =>
        {
            // Any non-null reply resolves, and PlayFab failures arrive through the error callback
            // instead.
            if(result != null) 
            {
                promise.Resolve(); 
            }
            else
            {
                promise.Reject(new Exception(UPDATE_STATISTIC_ERROR_MESSAGE));
            }
        }, error => 
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static List<Statistic> StatisticsFromPlayFabStatisticValueList(List<StatisticValue> statisticValues)
    {
        var statistics = new List<Statistic>();

        statisticValues.ForEach(statistic =>
        {
            // A server statistic whose name is not a StatisticType member makes Enum.Parse throw,
            // which fails the whole conversion.
            statistics.Add(new Statistic((StatisticType) Enum.Parse(typeof(StatisticType), statistic.StatisticName), statistic.Value));
        });

        return statistics;
    }
    #endregion
}
