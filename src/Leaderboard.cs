using JetBrains.Annotations;
using System;
using System.Collections.Generic;

[Serializable]
public class Leaderboard
{
    #region Fields

    /// <summary>
    /// Left null until it is assigned.
    /// </summary>
    public List<LeaderboardEntry> entries;

    #endregion // Fields

    #region Builts

    public Leaderboard()
    {

    }

    #endregion // Builts
}
