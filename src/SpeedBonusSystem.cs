using UnityEngine;

/// <summary>
/// Raises the speed score multiplier for quick landings in a row and resets it once the countdown,
/// refilled on each landing, runs out.
/// </summary>
public static class SpeedBonusSystem
{
    public static float countdown = 0;

    public static void Count(Play play)
    {
        countdown -= Time.deltaTime;
        if (countdown < 0) { play.scoreSpeedMultiplier = SingletonScriptableObject<Config>.Instance.initialScoreMultiplier; }
    }

    public static void Apply(Play play, Cannon currentCannon)
    {
        countdown = SingletonScriptableObject<Config>.Instance.speedBonusCountdown;

        // Obstacle-row cannons refill the countdown without raising the multiplier, and the
        // multiplier is capped at the configured maximum.
        if (countdown > 0 && currentCannon.rowType != RowType.Obstacle) { play.scoreSpeedMultiplier++; } 
        if (play.scoreSpeedMultiplier > SingletonScriptableObject<Config>.Instance.maxSpeedBonusScoreMultiplier) { play.scoreSpeedMultiplier = SingletonScriptableObject<Config>.Instance.maxSpeedBonusScoreMultiplier; } 
    }
}
