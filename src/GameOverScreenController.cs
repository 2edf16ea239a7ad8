/*
 * Builds the game-over screen. It shows the score, the achievement progress bar, an animated coin
 * count and the best score. The best score blinks when this run matched or beat the stored high
 * score. The offline variant is the same screen with the leaderboard and store buttons hidden.
 * Button clicks are raised as static events that callers subscribe to.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenController : BaseMonoBehaviour {
    /// <summary>
    /// These events have no default handler, so a click with no subscriber throws a
    /// NullReferenceException.
    /// </summary>
    public static event EventHandler MainMenuButtonClickEvent;
    public static event EventHandler StoreButtonClickEvent;
    public static event EventHandler PlayButtonClickEvent;
    public static event EventHandler LeaderboardButtonClickEvent;

    private const string Separator = "/";

    [Header("Graphics")]
    [SerializeField]
    private Text scoreText = null;
    [SerializeField]
    private ProgressBarController progressBarController = null;
    [SerializeField]
    private TextAnimationBehaviour coinsText = null;
    [SerializeField]
    private ParticleSystem coinsPS = null;
    [SerializeField]
    private TextAnimationBehaviour bestScoreText = null;
    [SerializeField]
    private Button mainMenuButton = null;
    [SerializeField]
    private GameObject skinNotificationPanel = null;
    [SerializeField]
    private Button storeButton = null;
    [SerializeField]
    private Button playButton = null;
    [SerializeField]
    private Button leaderboardButton = null;
    
    [Header("Variables")]
    [SerializeField]
    private float blinkOnTime = 1f;
    [SerializeField]
    private float blinkOffTime = .3f;
    
    public override void Init() {
        base.Init();
        // The progress bar is initialised here because it is a child component that this screen
        // drives.
        progressBarController.Init();
        mainMenuButton.onClick.AddListener(() => MainMenuButtonClickEvent(mainMenuButton, null));
        storeButton.onClick.AddListener(() => StoreButtonClickEvent(storeButton, null));
        playButton.onClick.AddListener(() => PlayButtonClickEvent(playButton, null));
        leaderboardButton.onClick.AddListener(() => LeaderboardButtonClickEvent(leaderboardButton, null));
        // Both animated counters start from zero so their first Show animates up from 0.
        coinsText.SetValue(0f);
        bestScoreText.SetValue(0f);
    }

    public void Show(Player player, Play play, Statistic playerDataHighScore) {
        base.Show();
        scoreText.text = play.score.DisplayName();
        ShowScoreText(play, playerDataHighScore);
        progressBarController.Show(AchievementsSystem.Instance.Progress);
        // Show turns these two buttons back on, which undoes any earlier ShowOffline call.
        leaderboardButton.SetActive(true);
        storeButton.SetActive(true);
    }

    public override void Hide() {
        base.Hide();
        skinNotificationPanel.SetActive(false);
    }

    public void ShowOffline(Player player, Play play, Statistic playerDataHighScore) {
        // Runs the full Show first, then hides the online-only buttons, so the order matters.
        Show(player, play, playerDataHighScore);
        leaderboardButton.SetActive(false);
        storeButton.SetActive(false);
    }

    public void ShowCoinsText(Currency coins) {
        // Resets to zero before animating, so every call counts up from 0 to coins.value.
        coinsText.SetValue(0f);
        coinsText.Show(coins.value);
        coinsPS.Play();
    }

    public void ShowSkinNotificationPanel() {
        skinNotificationPanel.SetActive(true);
    }

    private void ShowScoreText(Play play, Statistic playerDataHighScore) {
        // A blink stopped by an earlier hide may have left the text off.
        bestScoreText.gameObject.SetActive(true);
        // A tie counts as a new best. The count animates up, and the blinking starts only once
        // that animation ends.
        if(play.score.value >= playerDataHighScore.value) {
            bestScoreText.Show(play.score.value, () => {
                StartCoroutine(BlinkRoutine());
            });
        } else {
            // Otherwise the stored best is set at once, without animation or blinking.
            bestScoreText.SetValue(playerDataHighScore.value);
        }
    }
    /// <summary>
    /// Toggles visibility on blinkOnTime and blinkOffTime and ends once this screen is inactive in
    /// the hierarchy.
    /// </summary>
    private IEnumerator BlinkRoutine() {
        while(gameObject.activeInHierarchy) {
            bestScoreText.gameObject.SetActive(true);
            yield return new WaitForSeconds(blinkOnTime);
            bestScoreText.gameObject.SetActive(false);
            yield return new WaitForSeconds(blinkOffTime);
        }
    }
}
