/*
 * Holds a score value, a row-jump score and bonus multipliers, along with the banner text for each
 * bonus. Both constructors run through the one that takes a value. It starts the speed and wall
 * multipliers at the configured initial multiplier and leaves the other fields off or zero.
 */
using System;

[Serializable]
public class ScoreData
{
    #region Fields

    public const string RowJumpBonusMsg = "ROW JUMP!";

    public const string WallBonusMsg = "OFF THE WALL!";

    public const string SpeedBonusMsg = "ON FIRE!";

    public const string GoldenHelmetBonusMsg = "SHINE ON!";

    public int value;

    public int rowJumpScore;
    /// <summary>
    /// The x2 bonus multiplier
    /// </summary>
    public int speedBonusMultiplier;

    public int wallBonusMultiplier;

    public bool goldenHelmetBonusMultiplier;

    public int keysBonusMultiplier;

    #endregion // Fields

    #region Builts

    public ScoreData()
        : this(0)
    { }

    public ScoreData(int value)
    {
        this.value = value;

        rowJumpScore = 0;

        speedBonusMultiplier = Config.Instance.initialScoreMultiplier;

        wallBonusMultiplier = Config.Instance.initialScoreMultiplier;

        goldenHelmetBonusMultiplier = false;

        keysBonusMultiplier = 0;
    }

    #endregion // Builts
}
