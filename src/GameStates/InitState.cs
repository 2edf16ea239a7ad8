/*
 * Boots the game and chooses between online and offline play. In offline launch mode it builds the
 * level and achievements and goes straight to a new play. Otherwise the init screen starts a
 * chain: login, catalog fetch, an optional starting inventory, then the online systems. A failure
 * at login, catalog or inventory drops into offline mode and the main menu. The online systems
 * count and save the session, then either go to the main menu, possibly through an interstitial
 * ad, or first ask for privacy consent.
 */
using PlayFab.ClientModels;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using PlayFab;

namespace GameStates
{
  public class InitState : BaseState
  {
    #region constructors

    public InitState(object parent) : base(parent)
    {

    }

    #endregion

    #region public methods

    public void ToMainMenuState()
    {

      // The banner is shown unless no-ads was bought. The interstitial before the menu is shown
      // only on the game's initial-interstitial session, with the menu transition as its callback
      // so the menu follows the ad.
      if(!game.player.data.noAds){
        SingletonMonoBehaviour<AdSystem>.Instance.ShowBanner();
      }
      if (game.IsInitialInterstitialSession && !game.player.data.noAds)
      {
        SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo(gameController.ToMainMenuState);
      }
      else
      {
        gameController.ToMainMenuState();
      }
    }

    public void ToOfflineMode()
    {
      // Offline mode initialises only the level and achievements; ads, IAP, analytics and saving
      // are skipped, also for a player who logged in before a later step failed.
      game.player.user.state = UserState.Offline;
      ApplyOfflineSystems();
      gameController.ToMainMenuState();
      comicStripController.Show();
    }

    #endregion

    #region events handlers
    #endregion

    #region protected methods

    protected override void OnEscapeKeyDownEvent()
    {
      // skip step, prevent quit
    }

    #endregion

    #region private methods

    private void ApplyLoginSystem()
    {
      // The Google Games Services login runs alongside, and its failure is only logged. Everything
      // after depends only on the PlayFab custom-ID login with the configured device id.
      LoginService.GoogleGamesServicesLogin().Catch(Debug.LogException);

      LoginService.PlayFabCustomIDLogin(SingletonScriptableObject<Config>.Instance.deviceId)
        .Then(result =>
          {
            game.publisherData = result.publisherData;
            game.player = result.player;
            game.player.user.state = UserState.DeviceID; // LoginService doesn't know the user state

            // The catalog is fetched only after login because it is stored on game and
            // ApplyInitialInventorySystem reads the logged-in player. A catalog failure falls back
            // to offline mode.
            CatalogService.GetCatalog()
              .Then(catalog =>
                {
                  game.catalog = catalog;
                  ApplyInitialInventorySystem();
                })
              .Catch(ex =>
                {
                  Debug.LogException(ex);
                  ToOfflineMode();
                });
          })
        .Catch(ex =>
          {
            Debug.LogException(ex);
            ToOfflineMode();
          });
    }

    private void ApplyUserTitleDisplayNameUpdateSystem()
    {
      // Only a player without a display name gets the guest name; the server's reply then replaces
      // the local name.
      if (!string.IsNullOrEmpty(game.player.user.displayName))
      {
        return;
      }

      // The guest name carries the suffix that the display cuts, as every name kept on the server.
      game.player.user.SetDisplayName(SingletonScriptableObject<Config>.Instance.guestDisplayName);
      UserService.UpdateUserTitleDisplayName(game.player.user.displayName)
        .Then(displayName => game.player.user.displayName = displayName)
        .Catch(Debug.LogException);
    }

    private void ApplyOfflineSystems()
    {
      levelController.Init(game.player, game.level);
      SingletonMonoBehaviour<AchievementsSystem>.Instance.Init(game);
    }

    private void ApplyOnlineSystems()
    {
      // The online path includes the offline systems, so the level and achievements are
      // initialised on both paths.
      ApplyOfflineSystems();
      ApplyUserTitleDisplayNameUpdateSystem();

      SingletonMonoBehaviour<AdSystem>.Instance.Init(SingletonScriptableObject<Config>.Instance.adSystemAndroidAppID);
      SingletonMonoBehaviour<IAPSystem>.Instance.Init(new List<string>()
        {
          SingletonScriptableObject<Config>.Instance.noAdsIAPID
        });

      // Each online start counts as one session and is saved at once; the rate-us prompt needs
      // more than two.
      game.player.data.sessionCount++;

      PlayerDataService.SetPlayerData(game.player.data)
        .Catch(Debug.LogException);

      SingletonMonoBehaviour<AudioSystem>.Instance.SetSettings(game.player.data.settings);

      AnalyticsSystem.Init(game.player.user.playFabId);

      // Consent is asked until accepted. Accepting saves the flag, so later sessions go straight
      // to the menu.
      if (game.player.data.hasAcceptedPrivacy)
      {
        ToMainMenuState();
      }
      else
      {
        ShowPrivacyConsentPopUp();
      }
    }

    private void ShowPrivacyConsentPopUp()
    {
      var buttonData = new PopUpButtonData("CONTINUE", () =>
        {
          game.player.data.hasAcceptedPrivacy = true;
          PlayerDataService.SetPlayerData(game.player.data)
            .Catch(Debug.LogException);

          AnalyticsSystem.LogEvent("privacy_panel_continue");

          ToMainMenuState();
        }
      );

      var popUpData = new PopUpData(PopUpType.YesOrYes, 
        "Garledor's Cannon Rush collects data about your device and how you play the game. By tapping 'CONTINUE' you consent to the collection of that data.",
        buttonData);

      popUpController.Show(popUpData);
    }

    private void ApplyInitialInventorySystem()
    {
      // When a starting inventory is needed, the online systems wait for it, and a failure falls
      // back to offline mode.
      if (InitialInventorySystem.CanApply(game.player))
      {
        Debug.LogWarning("InitialInventorySystem.CanApply");

        InitialInventorySystem.Apply()
          .Then(inventory =>
            {
              game.player.inventory = inventory;
              ApplyOnlineSystems();
            })
          .Catch(ex =>
            {
              Debug.LogException(ex);
              ToOfflineMode();
            });
      }
      else
      {
        ApplyOnlineSystems();
      }
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      loaderController.Show();

      if (SingletonScriptableObject<Config>.Instance.launchMode == LaunchMode.Offline)
      {
        initScreenController.Show();    
        // Offline launch mode skips login and goes straight into play, without the main menu; the
        // level is built first.
        ApplyOfflineSystems();
        gameController.ToInitLevelState();
      }
      else
      {
        // ApplyLoginSystem is handed to the init screen as a callback rather than being run here.
        initScreenController.Show(ApplyLoginSystem);
      }
    }

    public override void Exit()
    {
      base.Exit();

      // Hides the loader that Enter showed, on both launch paths.
      initScreenController.Hide();
      loaderController.Hide();
    }

    #endregion
  }
}
