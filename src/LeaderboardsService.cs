/*
 * Downloads a PlayFab leaderboard for one statistic and copies its rows into the game's
 * Leaderboard type. The statistic is named on the server by its enum type name, matching how
 * StatisticService uploads values. The reply's rows are converted in the order the server returned
 * them.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;

public class LeaderboardsService 
{
    public LeaderboardsService()
    {

    }

    #region PUBLIC

    /// <summary>
    /// Return the leaderboard requested in parameter
    /// </summary>
    /// <param name="statistic">Statistic whose leaderboard is requested.</param>
    /// <param name="maxResultsCount">Maximum number of entries.</param>
    public static Promise<Leaderboard> GetLeaderboard(Statistic statistic, int maxResultsCount)
    {
        var promise = new Promise<Leaderboard>();

        var req = new GetLeaderboardRequest {StatisticName = statistic.type.ToString(), MaxResultsCount = maxResultsCount};
        // Avatar URL and locations are requested in the profile, yet only position, PlayFab id,
        // display name and stat value are copied into each entry.
        req.ProfileConstraints = new PlayerProfileViewConstraints{ShowAvatarUrl = true, ShowLocations = true, ShowDisplayName = true};

        PlayFabClientAPI.GetLeaderboard(req, result => 
        {
            // A fresh Leaderboard is made for each reply; a conversion exception rejects the
            // promise instead of resolving a partial one.
            var leaderboard = new Leaderboard();

            try
            {
                leaderboard.entries = LeaderboardFromPlayFabLeaderboardEntries(result.Leaderboard);
                promise.Resolve(leaderboard);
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
        
    public static List<LeaderboardEntry> LeaderboardFromPlayFabLeaderboardEntries(List<PlayerLeaderboardEntry> leaderboardEntries)
    {
        var entries = new List<LeaderboardEntry> ();

        leaderboardEntries.ForEach(entry =>
        {
            var newEntry = new LeaderboardEntry(entry.Position, entry.PlayFabId, entry.DisplayName, entry.StatValue);
            entries.Add(newEntry);
        });


        return entries;
    }

    #endregion
}
