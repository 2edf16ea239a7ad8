/*
 * Persistent player record: session and play counts, consent and ad flags, best statistics, chosen
 * skin, settings, and the unlocked achievements with the time each was unlocked.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class PlayerData
{
    #region Fields

    public const string PlayerDataKey = "PlayerData";

    public int sessionCount;

    public int playCount;

    public bool hasAcceptedPrivacy;

    public bool noAds;

    public bool hasRatedUs;
    
    public Statistic maxHeight = new Statistic(StatisticType.Height, 0);

    public Statistic highScore = new Statistic(StatisticType.Score, 0);

    public SkinID skinID;

    public Settings settings = new Settings();

    public List<PlayerAchievementData> achievementsData = new List<PlayerAchievementData>();

    #endregion // Fields

    #region Properties

    #region Non Static
    /// <summary>
    /// True only in the first session, before any play has been counted.
    /// </summary>
    public bool IsFirstPlay => (sessionCount == 1 && playCount == 0);

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static

    [ContractAnnotation("id:null => null")]
    public PlayerAchievementData GetAchievementDataByID(string id)
    {
        return achievementsData.FirstOrDefault(data => (data.id == id));
    }

    public void SetAchievementData(string id)
    {
        // Adding is idempotent; an id already present keeps its original timestamp.
        PlayerAchievementData achievementData = achievementsData.FirstOrDefault(data => (string.Equals(data.id, id)));

        if (achievementData != null)
        {
            return;
        }

        // The timestamp is local time, formatted with the current culture's default pattern.
        achievementsData.Add(new PlayerAchievementData(id, DateTime.Now.ToString()));
    }

    #endregion // Non Static

    #endregion // Methods
}
