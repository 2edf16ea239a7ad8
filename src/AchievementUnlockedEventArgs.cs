/*
 * Event argument carrying the id of an achievement that has been unlocked.
 */
using System;

public class AchievementUnlockedEventArgs : EventArgs
{
    #region Fields

    public string id;

    #endregion // Fields

    #region Builts

    public AchievementUnlockedEventArgs(string id)
    {
        this.id = id;
    }

    #endregion // Builts
}
