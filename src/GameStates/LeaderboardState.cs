/*
 * Shows the leaderboard and handles renaming. On entry the screen opens, any cached leaderboard is
 * drawn at once, and a fresh one is fetched for the player's high score. The fetched board
 * replaces the cache and is redrawn if the screen is still open. The edit button opens the name
 * panel; confirming a new name updates the player and their cached entry, redraws, and sends the
 * name to the server. Closing always goes to the main menu, including when the state was entered
 * from game over.
 */
using System;
using System.Linq;
using RSG;
using UnityEngine;

namespace GameStates
{
  public class LeaderboardState : BaseState
  {
    #region constructors

    public LeaderboardState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnCloseButtonClickEvent(object sender, EventArgs e)
    {
      gameController.ToMainMenuState();
    }

    public void OnEditButtonClickEvent(object sender, EventArgs e)
    {
      leaderboardScreenController.ShowUsernamePanelController(game.player.user);
    }

    public void OnConfirmButtonClickEvent(object sender, ConfirmButtonClickEventArgs e)
    {
      // An unchanged name is ignored, so no service call is made; the stored name carries a suffix
      // that the typed one does not, and the panel sends it upper-cased.
      if (e.displayName == game.player.user.DisplayName.ToUpper())
      {
        return;
      }

      game.player.user.SetDisplayName(e.displayName);

      // The player's own row is renamed in place, so the redraw shows the new name before the
      // server replies.
      var playerEntry = game.leaderboard.entries.FirstOrDefault(entry => entry.playFabID == game.player.user.playFabId);
      playerEntry.SetDisplayName(game.player.user.displayName, false);

      leaderboardScreenController.Show(game.player, game.leaderboard);

      // The server keeps the name with the suffix that the display cuts.
      UserService.UpdateUserTitleDisplayName(game.player.user.displayName)
          .Catch(Debug.LogException);
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      LeaderboardScreenController.CloseButtonClickEvent += OnCloseButtonClickEvent;
      LeaderboardEntryPanelController.EditButtonClickEvent += OnEditButtonClickEvent;
      LeaderboardUsernamePanelController.ConfirmButtonClickEvent += OnConfirmButtonClickEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      LeaderboardScreenController.CloseButtonClickEvent -= OnCloseButtonClickEvent;
      LeaderboardEntryPanelController.EditButtonClickEvent -= OnEditButtonClickEvent;
      LeaderboardUsernamePanelController.ConfirmButtonClickEvent -= OnConfirmButtonClickEvent;
    }
      
    #endregion

    #region private methods

    private void ShowLeaderboardScreenController()
    {
      // A cached board from an earlier visit is drawn at once; if the cache is empty, the screen
      // waits for the fetch.
      if (game.leaderboard.entries.Any())
      {
        leaderboardScreenController.Show(game.player, game.leaderboard);
      }

      LeaderboardsService.GetLeaderboard(game.player.highScore, SingletonScriptableObject<Config>.Instance.leaderboardEntries)
          .Then(leaderboard =>
            {
              game.leaderboard = leaderboard;
              // The fetch may finish after the screen was closed; in that case only the cache is
              // updated.
              if(leaderboardScreenController.IsActive){
                leaderboardScreenController.Show(game.player, leaderboard);
              }
            })
          .Catch(Debug.LogException);
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      // The screen is opened without data first, so it is visible before any board arrives.
      leaderboardScreenController.Show();
      ShowLeaderboardScreenController();
    }

    public override void Exit()
    {
      base.Exit();

      leaderboardScreenController.Hide();
    }

    #endregion
  }
}
