/*
 * A typed integer statistic that orders by value alone and ignores its type.
 */
using System;

/// <summary>
/// Class representing individual game statistic
/// </summary>
[Serializable]
public class Statistic : IComparable<Statistic>
{
    #region Fields

    public StatisticType type;

    public int value;

    #endregion // Fields

    #region Builts

    public Statistic(StatisticType type, int value = 0)
    {
        this.type = type;

        this.value = value;
    }

    #endregion // Builts

    #region Properties

    #region Non Static

    /// <summary>
    /// True whenever the value is zero; it has nothing to do with null references.
    /// </summary>
    public bool IsNull => (value == 0);

    #endregion // Non Static

    #endregion // Properties

    #region Non Static

    public void Reset()
    {
        value = 0;
    }

    public int CompareTo(Statistic other)
    {
        // Returns exactly 1, -1 or 0, which Game.TotalHighScore relies on when it tests for -1.
        if (other.value < value)
        {
            return 1;
        }

        if (other.value > value)
        {
            return -1;
        }

        return 0;
    }

    #endregion // Non Static
}
