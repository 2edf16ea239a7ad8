/*
 * Holds leaderboard entries in a public list that starts empty.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

[Serializable]
public class Leaderboard
{
    #region Fields

    public List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

    #endregion // Fields

    #region Builts

    public Leaderboard()
    {

    }

    #endregion // Builts
}
