/*
 * Raises the player's stored max height and high score to the finished play's values where the
 * play beat them; CanApply is true when either one was beaten.
 */
using RSG;
using UnityEngine;

public static class GameOverPlayerDataSystem 
{
    public static bool CanApply(Player player, Play play) { return player.data.highScore.value < play.score.value || player.data.maxHeight.value < play.height.value; }

    public static void Apply(Game game)
    {
        if (game.player.data.maxHeight.value < game.level.play.height.value) { game.player.data.maxHeight.value = game.level.play.height.value; }
        if (game.player.data.highScore.value < game.level.play.score.value) { game.player.data.highScore.value = game.level.play.score.value; }
    }
  
}
