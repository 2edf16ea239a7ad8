using RSG;
using UnityEngine;

public static class CurrencyCollectionSystem
{
    public static bool CanApply(Player player, Play play) { return play.coins.value > player.coins.value; }

    public static Promise Apply(Player player, Play play)
    {
        Promise promise = new Promise();
        player.coins.value = play.coins.value;
        CurrencyService.AddCurrency(play.coins.code, play.coins.value)
        .Then(currency => promise.Resolve())
        .Catch(promise.Reject);
        return promise;
    }
}
