/// <summary>
/// Works out the score for landing in a cannon and updates the play's bonus counters. The previous
/// cannon is kept in a static field between calls.
/// </summary>
public static class ScoreSystem
{
    public static Cannon previousCannon;

    public static ScoreData Apply(Play play, Cannon cannon)
    {
        ScoreData scoreData = new ScoreData();

        scoreData.wallBonusMultiplier = play.scoreWallHitMultiplier;
        // The counters count only multipliers above the starting value.
        if (scoreData.wallBonusMultiplier > SingletonScriptableObject<Config>.Instance.initialScoreMultiplier) { play.data.offTheWallCount++; }

        scoreData.speedBonusMultiplier = play.scoreSpeedMultiplier;
        if (scoreData.speedBonusMultiplier > SingletonScriptableObject<Config>.Instance.initialScoreMultiplier){ play.data.speedBonusCount++; }


        int rowsJumpedScore = 0;
        // The first landing scores the base times both multipliers, with no row jump or golden
        // bonus.
        if (previousCannon == null) 
        {
            scoreData.value = play.CurrentBaseScore * play.scoreSpeedMultiplier * play.scoreWallHitMultiplier; 
        }

        else if (cannon.isActive && cannon.yPosition > previousCannon.yPosition)
        {
           
            // A rise of 3 spacings gives resisted 2, so the value is (base + 2·base) × speed ×
            // wall; an adjacent row gives 0. A lower or inactive cannon leaves the value at its
            // default.
            int resisted = (int)((cannon.yPosition - previousCannon.yPosition) / SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons) - 1;
            if (resisted > 0) { play.data.rowJumpCount++; }
            rowsJumpedScore = resisted * play.CurrentBaseScore;

            scoreData.rowJumpScore = rowsJumpedScore;
            scoreData.value = (play.CurrentBaseScore + rowsJumpedScore) * play.scoreSpeedMultiplier * play.scoreWallHitMultiplier;

            if (play.goldenHelmetMultiplier) { scoreData.goldenHelmetBonusMultiplier = play.goldenHelmetMultiplier; scoreData.value *= SingletonScriptableObject<Config>.Instance.goldenHelmetScoreMultiplier; }        }

        // Updated on every call, so a lower cannon becomes the reference for the next jump.
        previousCannon = cannon;
        return scoreData;
    }
}
