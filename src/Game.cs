/*
 * Aggregates the game's top-level state objects and derives promo and score decisions from them.
 */
using System;

[Serializable]
public class Game
{
    #region Fields

    public PublisherData publisherData = new PublisherData();

    public Player player = new Player();

    public Level level = new Level();

    public Leaderboard leaderboard = new Leaderboard();

    public Catalog catalog = new Catalog();

    public Session session = new Session();

    #endregion // Fields

    #region Properties

    #region Non Static

    /// <summary>
    /// True on every Nth play of the session, with N taken from the promo data. With N = 3, plays
    /// 3, 6 and 9 qualify, and so does a play count of 0. An N of zero throws a divide-by-zero
    /// exception.
    /// </summary>
    public bool IsGameOverInterstitialPlay => ((session.playCount % publisherData.promoData.playCountForGameOverInterstitialAd) == 0);

    public bool IsInitialInterstitialSession => (player.data.sessionCount >= publisherData.promoData.sessionCountForInitialInterstitialAd);

    public bool IsRateUsSession => ((player.data.sessionCount >= publisherData.promoData.sessionCountForRateUs) && (!player.data.hasRatedUs));

    public Statistic TotalHighScore
    {
        get
        {
            // Returns the current play's score when it beats the stored high score and the stored
            // one otherwise; on a tie the stored object is returned.
            if (player.data.highScore.CompareTo(level.play.score) == -1)
            {
                return level.play.score;
            }

            return player.data.highScore;
        }
    }

    #endregion // Non Static

    #endregion // Properties
}
