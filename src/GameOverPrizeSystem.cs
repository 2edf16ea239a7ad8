/// <summary>
/// Works out the end-of-play coin prize and credits it to the player, and to the currency service
/// when online.
/// </summary>
public static class GameOverPrizeSystem
{
    public static void Apply(Player player, Play play)
    {
        int prize = 0;
        prize += SingletonScriptableObject<Config>.Instance.playBasePrize;
        prize += play.currentWaveIndex * SingletonScriptableObject<Config>.Instance.playWavePrize;
        // The score part is rounded to the nearest whole coin before it is added.
        prize += (int)UnityEngine.Mathf.Round(play.score.value * SingletonScriptableObject<Config>.Instance.playScorePrize);
        prize += play.data.unlockedAchievementsData.Count * SingletonScriptableObject<Config>.Instance.playAchievementPrize;

        if (!player.IsOffline) { CurrencyService.AddCurrency(CurrencyCode.CO, prize); }
        player.coins.IncreaseValue(prize);
    }
}
