/*
 * Fills the leaderboard screen with the player's high score and max height. Each leaderboard entry
 * goes to a pooled row panel, and the list grows by cloning the first panel when there are more
 * entries than rows. The current user's row blinks until the screen becomes inactive. Init must
 * run before Show so that every starting row and the username panel are set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardScreenController : BaseMonoBehaviour {
    public static event EventHandler CloseButtonClickEvent;

    /// <summary>
    /// The max height label is built as BaseText + value + MagnitudeText, e.g. "CURRENT BEST: 42
    /// m".
    /// </summary>
    private const string BaseText = "CURRENT BEST: ";
    private const string MagnitudeText = " m";

    [Header("Graphics")]
    [SerializeField]
    private Button homeButton = null;
    [SerializeField]
    private Text highScoreText = null;
    [SerializeField]
    private TextMeshProUGUI heightText = null;

    [Header("Components")]
    [SerializeField]
    private List<LeaderboardEntryPanelController> entryPanelControllers;
    [SerializeField]
    private LeaderboardUsernamePanelController usernamePanelController;

    [Header("Variables")]
    [SerializeField]
    private float blinkOnTime = 1f;
    [SerializeField]
    private float blinkOffTime = .3f;

    public override void Init() {
        base.Init();
        homeButton.onClick.AddListener(() => CloseButtonClickEvent(homeButton, null));
        entryPanelControllers.ForEach(controller => controller.Init());
        usernamePanelController.Init();
    }

    public void Show(Player player, Leaderboard leaderboard) {
        // Stops the blink from a previous Show so that two blink loops never fight over rows.
        StopAllCoroutines();
        // Hides every row first, so rows beyond the new entry count stay hidden.
        HideLeaderboardEntryPanels();
        highScoreText.text = player.data.highScore.value.ToString();
        ShowLeaderboardEntryPanels(player.user, leaderboard);
        heightText.text = BaseText + player.data.maxHeight.value.ToString() + MagnitudeText;
    }

    public void ShowUsernamePanelController(User user) {
        usernamePanelController.Show(user);
    }

    private void ShowLeaderboardEntryPanels(User user, Leaderboard leaderboard) {
        for(var i = 0; i < leaderboard.entries.Count; i++) {
            // Entries are indexed in order, so at most one new panel is needed per step. This
            // keeps the index valid.
            if(entryPanelControllers.Count <= i) {
                InstantiateLeaderboardEntryPanel();
            }
            // A user's row is matched by PlayFab ID, not by display name.
            var isUserEntry = user.playFabId == leaderboard.entries[i].playFabID;
            entryPanelControllers[i].Show(leaderboard.entries[i], isUserEntry);
            if(isUserEntry) {
                StartCoroutine(BlinkRoutine(entryPanelControllers[i]));
            }
        };
    }
    
    private void InstantiateLeaderboardEntryPanel() {
        // The clone goes under the first panel's parent, so it lands in the same layout. This
        // needs at least one panel in the serialized list.
        LeaderboardEntryPanelController panel = Instantiate(entryPanelControllers[0].gameObject, entryPanelControllers[0].transform.parent).GetComponent<LeaderboardEntryPanelController>();
        panel.Init();
        entryPanelControllers.Add(panel);
    }

    private void HideLeaderboardEntryPanels() {
        entryPanelControllers.ForEach(controller => controller.Hide());
    }

    private IEnumerator BlinkRoutine(LeaderboardEntryPanelController entryPanelController) {
        while(gameObject.activeInHierarchy) {
            entryPanelController.Show();
            yield return new WaitForSeconds(blinkOnTime);
            entryPanelController.Hide();
            yield return new WaitForSeconds(blinkOffTime);
        }
    }
}
