/*
 * Shows the player's best score and coins on the main menu and turns each of its five buttons into
 * a static event for outside handlers. Init wires the clicks, and each Show rereads the player and
 * decides whether the no-ads and store buttons appear.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreenController : BaseMonoBehaviour {
    public static event EventHandler SettingsButtonEvent;
    public static event EventHandler LeaderboardButtonClickEvent;
    public static event EventHandler PlayButtonClickEvent;
    public static event EventHandler NoAdsButtonEvent;
    public static event EventHandler StoreButtonEvent;

    [Header("Graphics")]
    [SerializeField]
    private Text bestScoreText = null;
    [SerializeField]
    private Text coinsText = null;
    [SerializeField]
    private Button settingsButton = null;
    [SerializeField]
    private Button leaderboardButton = null;
    [SerializeField]
    private Button playButton = null;
    [SerializeField]
    private Button noAdsButton = null;
    [SerializeField]
    private Button storeButton = null;

    /// <summary>
    /// Each listener raises its static event with the clicked button as sender and null args. Every
    /// Init call adds one more listener per button, so a second call would raise each event twice
    /// per click.
    /// </summary>
    public override void Init() {
        base.Init();
        settingsButton.onClick.AddListener(() => SettingsButtonEvent(settingsButton, null));
        leaderboardButton.onClick.AddListener(() => LeaderboardButtonClickEvent(leaderboardButton, null));
        playButton.onClick.AddListener(() => PlayButtonClickEvent(playButton, null));
        noAdsButton.onClick.AddListener(() => NoAdsButtonEvent(noAdsButton, null));
        storeButton.onClick.AddListener(() => StoreButtonEvent(storeButton, null));
    }

    /// <summary>
    /// No-ads is offered only online, where the IAP system is initialised, until it is bought; the
    /// store needs the catalog, which only an online start loads.
    /// </summary>
    public void Show(Game game) {
        base.Show();
        bestScoreText.text = game.player.data.highScore.value.ToString();
        coinsText.text = game.player.coins.value.ToString();
        // An online player without no-ads (IsOffline false, noAds false) gets true for both
        // buttons. An offline player gets false for both, whatever noAds holds.
        noAdsButton.SetActive(!game.player.IsOffline && !game.player.data.noAds);
        storeButton.SetActive(!game.player.IsOffline);
    }
}
