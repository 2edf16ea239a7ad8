/*
 * Records a new high score. CanApply also accepts a score equal to the current one. Apply stores
 * the score locally, sends it to the statistic service and reports it to the leaderboard when a
 * social user is signed in.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class HighScoreSystem
{
    const string GoogleGamesSevicesScoreReportErrorMessage = "There's been and error reporting the score to Google Games Services!";

    public static bool CanApply(Statistic levelScore, Statistic playerScore) { return levelScore.value >= playerScore.value; }

    public static Promise Apply(Player player, Statistic score)
    {
        Promise promise = new Promise();
        player.highScore.value = score.value;
        // The returned promise follows only this update; a failed leaderboard report is just
        // logged.
        StatisticService.UpdateStatistic(score).Then(promise.Resolve).Catch(promise.Reject);

        if (Social.localUser.authenticated) Social.ReportScore(score.value, "LEADERBOARD_ID_PLACEHOLDER", success => { if (!success) { Debug.LogException(new Exception(GoogleGamesSevicesScoreReportErrorMessage)); } });

        return promise;
    }
}
