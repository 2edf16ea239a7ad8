/*
 * Scores an unlocked obstacle or chest. It scales the base score by wave and multiplies chest
 * scores by the keys, then shows the score panel at the cannon and adds the score to the play.
 */
using UnityEngine;

public static class ObstacleUnlockingSystem
{
    public static void Apply(CannonController cannonController, Play play, ObstacleType obstacleType)
    {        
        int value = obstacleType == ObstacleType.Regular ?  SingletonScriptableObject<Config>.Instance.obstacleScore : SingletonScriptableObject<Config>.Instance.chestScore;
        // Wave index 0 gives 1.5x; base 100 at wave index 2 gives 100 × 2.5 = 250.
        ScoreData scoreData = new ScoreData((int)(value * (1 + 0.5 * (play.currentWaveIndex + 1))));

        if (obstacleType == ObstacleType.Chest)
        {
            scoreData.value *= play.keys;
            scoreData.keysBonusMultiplier = play.keys;            
        }

        SingletonMonoBehaviour<VFXSystem>.Instance.ShowScorePanel(cannonController.transform.position, scoreData, onShow: () =>  cannonController.Toggle(false), onHide: () => { cannonController.Toggle(true); cannonController.ToDisableState(); });
        play.score.value += scoreData.value;
    }
}
