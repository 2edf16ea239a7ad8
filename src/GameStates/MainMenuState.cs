/*
 * Game state for the main menu. Enter starts the menu music, shows the menu screen, and hides the
 * level screen and the comic divisor; Exit hides the menu and the settings panel. The handlers
 * react to static UI, purchase and settings events. Most of them forward to gameController
 * transitions, and some save player data after changing it. AddListeners and RemoveListeners
 * subscribe and unsubscribe the same set of handlers.
 */
using System;
using UnityEngine;

namespace GameStates
{
    public class MainMenuState : BaseState
    {
        public MainMenuState(object parent) : base(parent)
        {
        }

        public override void Enter()
        {
            base.Enter();
            SingletonMonoBehaviour<AudioSystem>.Instance.Play("Surf", AudioLayer.Music, false);
            mainMenuScreenController.Show(game);
            levelScreenController.Hide();
            comicStripController.HideDivisor();
        }

        public override void Exit()
        {
            base.Exit();
            mainMenuScreenController.Hide();
            settingsPanelController.Hide();
        }

        public void OnInputPanelPointerDownEvent(Vector2 position)
        {
            // The active cannon enters its throw state before the game switches to the play-level
            // state. The start is then logged with the session's play count.
            levelController.ActiveCannonController.ToThrowState();
            gameController.ToPlayLevelState();
            AnalyticsSystem.LogEvent("play_start", "play_count", game.session.playCount);
        }

        public void OnSettingsButtonEvent(object sender, EventArgs e)
        {
            // The first callback applies the player's audio settings. The second saves player
            // data, but only for a player who is online.
            settingsPanelController.Show(game.player, new Action(() =>
            {
                SingletonMonoBehaviour<AudioSystem>.Instance.SetSettings(game.player.data.settings);
            }), new Action(() =>
            {
                if (!game.player.IsOffline)
                {
                    PlayerDataService.SetPlayerData(game.player.data);
                }
            }));
        }

        public void OnLeaderboardButtonClickEvent(object sender, EventArgs e)
        {
            // Offline players get a pop-up, whose button returns to the init state, instead of the
            // leaderboard.
            if (game.player.IsOffline)
            {
                ShowNoConnectionPopUp();
            }
            else
            {
                AnalyticsSystem.LogEvent("main_menu_leaderboard");
                gameController.ToLeaderboardState();
            }
        }

        public void OnPlayButtonClickEvent(object sender, EventArgs e)
        {
            // Play goes through level initialisation rather than straight into play.
            gameController.ToInitLevelState();
        }

        public void OnNoAdsButtonEvent(object sender, EventArgs e)
        {
            AnalyticsSystem.LogEvent("no_ads_button_click");
            SingletonMonoBehaviour<IAPSystem>.Instance.InitiatePurchase(SingletonScriptableObject<Config>.Instance.noAdsIAPID);
        }

        public void OnProcessPurchaseEvent(string id)
        {
            // Purchases of other products are ignored here.
            if (id == SingletonScriptableObject<Config>.Instance.noAdsIAPID)
            {
                AnalyticsSystem.LogEvent("no_ads_purchase");
                game.player.data.noAds = true;
                // The save runs without being awaited and only logs a warning if it fails. The
                // flag is already set locally, so the menu is redrawn and the banner hidden right
                // away.
                PlayerDataService.SetPlayerData(game.player.data).Catch(Debug.LogWarning);
                mainMenuScreenController.Show(game);
                SingletonMonoBehaviour<AdSystem>.Instance.HideBanner();
            }
        }

        public void OnResetProgressButtonEvent(object sender, EventArgs e)
        {
            game.player.data.maxHeight.value = 0;
            game.player.data.highScore.value = 0;
            game.player.data.achievementsData.Clear();
            // Re-initialised after the clear so that achievement state follows the emptied data.
            SingletonMonoBehaviour<AchievementsSystem>.Instance.Init(game);
            PlayerDataService.SetPlayerData(game.player.data).Catch(Debug.LogException);
            // The menu is shown again so the best score reflects the reset.
            mainMenuScreenController.Show(game);
        }

        public void OnStoreButtonEvent(object sender, EventArgs e)
        {
            gameController.ToStoreState();
        }

        public override void OnRateUsButtonEvent(object sender, EventArgs e)
        {
            // Runs the shared rate-us handling, then closes the settings panel that raised the
            // event.
            base.OnRateUsButtonEvent(sender, e);
            settingsPanelController.Hide();
        }

        public void OnLoginButtonEvent(object sender, EventArgs e)
        {
            // Logging in restarts the flow from the init state.
            gameController.ToInitState();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // These events are static, so every += here needs its matching -= in RemoveListeners.
            // Without it, this state would keep reacting after it is left.
            MainMenuScreenController.SettingsButtonEvent += OnSettingsButtonEvent;
            MainMenuScreenController.LeaderboardButtonClickEvent += OnLeaderboardButtonClickEvent;
            MainMenuScreenController.PlayButtonClickEvent += OnPlayButtonClickEvent;
            MainMenuScreenController.NoAdsButtonEvent += OnNoAdsButtonEvent;
            MainMenuScreenController.StoreButtonEvent += OnStoreButtonEvent;
            IAPSystem.ProcessPurchaseEvent += OnProcessPurchaseEvent;
            SettingsPanelController.RateUsButtonEvent += OnRateUsButtonEvent;
            SettingsPanelController.ResetProgressButtonEvent += OnResetProgressButtonEvent;
            SettingsPanelController.LoginButtonEvent += OnLoginButtonEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            MainMenuScreenController.SettingsButtonEvent -= OnSettingsButtonEvent;
            MainMenuScreenController.LeaderboardButtonClickEvent -= OnLeaderboardButtonClickEvent;
            MainMenuScreenController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
            MainMenuScreenController.NoAdsButtonEvent -= OnNoAdsButtonEvent;
            MainMenuScreenController.StoreButtonEvent -= OnStoreButtonEvent;
            IAPSystem.ProcessPurchaseEvent -= OnProcessPurchaseEvent;
            SettingsPanelController.RateUsButtonEvent -= OnRateUsButtonEvent;
            SettingsPanelController.ResetProgressButtonEvent -= OnResetProgressButtonEvent;
            SettingsPanelController.LoginButtonEvent -= OnLoginButtonEvent;
        }

        protected override void OnEscapeKeyDownEvent()
        {
            // Escape closes the settings panel first, then an open pop-up. Only when neither is
            // open does it ask whether to quit.
            if (settingsPanelController.IsActive)
            {
                settingsPanelController.Hide();
            }
            else
            {
                if (!popUpController.IsActive)
                {
                    PopUpData popUpData = new PopUpData(PopUpType.Yes, "Are you sure you want to exit?",
                        new PopUpButtonData("Yes!", () =>
                        {
                            // Application.Quit has no effect in the editor.
                            Application.Quit();
                        }));
                    popUpController.Show(popUpData);
                }
                else
                {
                    popUpController.Hide();
                }
            }
        }

        private void ShowNoConnectionPopUp()
        {
            PopUpData popUpData = new PopUpData(PopUpType.Yes, "You need internet to do that!",
                new PopUpButtonData("TRY TO CONNECT", gameController.ToInitState));
            popUpController.Show(popUpData);
        }
    }
}
