/*
 * Drives the settings panel: sound and music toggles, rate-us, reset progress and login.
 * Show(Player, ...) must run before the parameterless Show or a toggle. It stores the player's
 * settings that those use, along with optional click and hide callbacks. Each toggle flips its
 * flag, calls the click callback and redraws. Hide calls the hide callback once and then clears
 * both callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelController : BaseMonoBehaviour {
    public static event EventHandler RateUsButtonEvent;
    public static event EventHandler ResetProgressButtonEvent;
    public static event EventHandler LoginButtonEvent;

    [SerializeField]
    private Button closeButton = null;
    [SerializeField]
    private ToggleGroupController sfxGroupController = null;
    [SerializeField]
    private ToggleGroupController musicGroupController = null;
    [SerializeField]
    private Button rateUsButton = null;
    [SerializeField]
    private Button resetProgressButton = null;
    [SerializeField]
    private Button loginButton = null;

    private Settings settings;
    private Action onClick;
    private Action onHide;

    public override void Init() {
        base.Init();
        closeButton.onClick.AddListener(Hide);
        // Each toggle flips the stored flag and then calls Show so the toggle group redraws from
        // the new value.
        sfxGroupController.Init(() => {
            settings.sfxAreActive = !settings.sfxAreActive;
            if(onClick != null) {
                onClick();
            }
            Show();
        });
        musicGroupController.Init(() => {
            settings.musicIsActive = !settings.musicIsActive;
            if(onClick != null) {
                onClick();
            }
            Show();
        });
        rateUsButton.onClick.AddListener(() => RateUsButtonEvent(rateUsButton, null));
        loginButton.onClick.AddListener(() => LoginButtonEvent(loginButton, null));
        resetProgressButton.onClick.AddListener(() => {
            ResetProgressButtonEvent(resetProgressButton, null);
            // The reset button hides itself after one click and returns only on the next
            // Show(Player, ...).
            SetResetProgressButtonActive(false);
        });
    }

    public override void Show() {
        base.Show();
        // Index 0 is the "on" option and 1 the "off" option in each toggle group.
        sfxGroupController.Show(settings.sfxAreActive ? 0 : 1);
        musicGroupController.Show(settings.musicIsActive ? 0 : 1);
    }

    public void Show(Player player, Action onClick = null, Action onHide = null) {
        settings = player.data.settings;
        this.onClick = onClick;
        this.onHide = onHide;
        ShowRateUsButton(player);
        // Logging in again is offered only to offline players.
        loginButton.SetActive(player.IsOffline);
        SetResetProgressButtonActive(true);
        Show();
    }

    public override void Hide() {
        base.Hide();
        if(onHide != null) {
            onHide();
        }
        // Clearing the callbacks keeps a later Show with no callbacks from calling the ones given
        // here.
        onClick = null;
        onHide = null;
    }

    public void SetResetProgressButtonActive(bool isActive) {
        resetProgressButton.gameObject.SetActive(isActive);
    }

    public void ShowRateUsButton(Player player) {
        // Rate-us is offered only to online players who have not rated yet.
        rateUsButton.SetActive(!player.IsOffline && !player.data.hasRatedUs);
    }
}
