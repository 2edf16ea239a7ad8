/*
 * Counts the events of one play that achievements compare against and lists the achievements
 * unlocked during it. Reset zeroes every counter and empties the list, and Play.Init calls it at
 * the start of each play.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayData
{
    #region Fields

    public int goldenHelmetCount;

    public int speedBonusCount;

    public int rowJumpCount;

    public int offTheWallCount;

    public int keyCount;

    public int chestCount;

    public List<AchievementData> unlockedAchievementsData = new List<AchievementData>();

    #endregion // Fields

    #region Builts

    public PlayData()
    {

    }

    #endregion // Builts

    #region Methods

    #region Non Static

    public void Reset()
    {
        goldenHelmetCount = 0;

        speedBonusCount = 0;

        rowJumpCount = 0;

        offTheWallCount = 0;

        keyCount = 0;

        chestCount = 0;
        
        unlockedAchievementsData.Clear();
    }

    #endregion // Non Static

    #endregion // Methods
}
