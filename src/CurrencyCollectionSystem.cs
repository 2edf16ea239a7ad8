using RSG;
using UnityEngine;

public static class CurrencyCollectionSystem
{
    /// <summary>
    /// This applies only when the play ended with more coins than the player's stored balance.
    /// </summary>
    public static bool CanApply(Player player, Play play) { return play.coins.value > player.coins.value; }

    public static Promise Apply(Player player, Play play)
    {
        Promise promise = new Promise();
        // The play's total started from the player's balance, so the server gets what was collected.
        int collected = play.coins.value - player.coins.value;
        // The local balance changes before the server call and stays changed if that call rejects.
        player.coins.value = play.coins.value;
        CurrencyService.AddCurrency(play.coins.code, collected)
        .Then(currency => promise.Resolve())
        .Catch(promise.Reject);
        return promise;
    }
}
