/*
 * Fills one leaderboard row with a position, a name and a value. Only the current user's row shows
 * the edit icon and raises the static edit event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardEntryPanelController : BaseMonoBehaviour {
    public static event EventHandler EditButtonClickEvent;

    [SerializeField]
    private Text positionText = null;
    [SerializeField]
    private Text displayNameText = null;
    [SerializeField]
    private Text valueText = null;

    [SerializeField]
    private Button editButton = null;
    [SerializeField]
    private Image editImage = null;

    [SerializeField]
    private GameObject leaderboardEntryPanel = null;

    public override void Init() {
        editImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Show and Hide toggle the inner panel rather than this object, so a coroutine driving the
    /// blink keeps running.
    /// </summary>
    public override void Show() {
        leaderboardEntryPanel.SetActive(true);
    }

    public void Show(LeaderboardEntry leaderboardEntry, bool isUserEntry) {
        Show();
        // Positions are stored zero-based and shown one-based, so position 0 displays as "1".
        positionText.text = (leaderboardEntry.position + 1).ToString();
        displayNameText.text = leaderboardEntry.DisplayName;
        valueText.text = leaderboardEntry.value.ToString();
        // Panels are reused across refreshes, so old listeners are cleared first. Without this, a
        // row that no longer belongs to the user would still raise the edit event.
        editButton.onClick.RemoveAllListeners();
        if(isUserEntry) {
            editButton.onClick.AddListener(() => EditButtonClickEvent(editButton, null));
        }
        editImage.gameObject.SetActive(isUserEntry);
    }

    public override void Hide() {
        leaderboardEntryPanel.SetActive(false);
    }
}
