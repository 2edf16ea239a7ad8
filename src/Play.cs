/*
 * Holds the state of one play: height and score, coins, multipliers, helmet state, keys and
 * timing, plus the PlayData counters that achievements read. Init must run at the start of each
 * play. It resets everything from Config and the player's current coins and clears the scoring
 * system's previous cannon. The ball's look follows from the helmet flags, and SetHelmet raises it
 * one step each time a helmet is collected.
 */
using System;

[Serializable]
public class Play
{
    #region Fields

    public Statistic height = new Statistic(StatisticType.Height, 0);

    public Statistic score = new Statistic(StatisticType.Score, 0);

    public Currency coins = new Currency(code: CurrencyCode.CO, value: 0);

    public int scoreSpeedMultiplier;

    public int scoreWallHitMultiplier;

    public bool goldenHelmetMultiplier;

    public int currentWaveIndex;

    public int currentBaseScore;

    public int previousCannonIndex;

    public bool extraLife;

    public int keys;

    public float initialTime;

    public float cameraSpeed;

    public PlayData data = new PlayData();

    #endregion // Fields

    #region Properties

    #region Non Static

    /// <summary>
    /// The base score grows by one per wave; a base of 10 at wave 3 gives 13.
    /// </summary>
    public int CurrentBaseScore => (currentBaseScore + currentWaveIndex);

    public bool HasKeys => (keys > 0);

    public BallState CurrentBallState
    {
        get
        {
            // Gold is checked before the extra life, so it takes precedence.
            if (goldenHelmetMultiplier)
            {
                return BallState.Gold;
            }

            if (extraLife)
            {
                return BallState.Regular;
            }

            return BallState.Noir;
        }
    }

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static

    public void Init(Game game)
    {
        height.Reset();

        score.Reset();

        // Only the amount is copied, so play coins can change without touching the player's
        // balance.
        coins.value = game.player.coins.value;

        scoreSpeedMultiplier = Config.Instance.initialScoreMultiplier;

        scoreWallHitMultiplier = Config.Instance.initialScoreMultiplier;

        goldenHelmetMultiplier = false;

        currentWaveIndex = 0;

        currentBaseScore = Config.Instance.baseScore;

        extraLife = true;

        keys = 0;

        initialTime = UnityEngine.Time.time;

        cameraSpeed = Config.Instance.cameraSpeed;

        data.Reset();

        // A new play scores its first landing from no previous cannon.
        ScoreSystem.previousCannon = null;
    }

    public void SetHelmet()
    {
        // A helmet taken without an extra life restores it; only a helmet taken while the extra
        // life is intact turns on the golden multiplier.
        if (!extraLife)
        {
            extraLife = true;
        }
        else
        {
            goldenHelmetMultiplier = true;
        }
    }

    #endregion // Non Static

    #endregion // Methods
}
