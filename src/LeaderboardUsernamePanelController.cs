/*
 * Runs a username edit panel. It forces the input to upper case every frame, tracks the last typed
 * value and raises a static confirm event with that name in upper case. Show seeds both the
 * placeholder and the tracked name with the user's current display name. Confirm with no typing
 * therefore resubmits the existing name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUsernamePanelController : BaseMonoBehaviour {
    public static event EventHandler<ConfirmButtonClickEventArgs> ConfirmButtonClickEvent;

    [SerializeField]
    private Button closeButton = null;
    [SerializeField]
    private InputField usernameInputField = null;
    [SerializeField]
    private Button confirmButton = null;

    private string currentDisplayName;

    /// <summary>
    /// Rewriting the text every frame keeps the shown input upper case as the user types.
    /// </summary>
    private void Update() {
        if(usernameInputField != null) {
            usernameInputField.text = usernameInputField.text.ToUpper();
        }
    }

    public override void Init() {
        base.Init();
        closeButton.onClick.AddListener(Hide);
        usernameInputField.onValueChanged.AddListener(value => {
            // Last typed value is kept for confirm; untouched input keeps the current name.
            currentDisplayName = value;
        });
        confirmButton.onClick.AddListener(() => {
            // The event is raised before Hide, so subscribers receive the name while the panel is
            // still shown.
            InvokeConfirmButtonClickEvent();
            Hide();
        });
    }

    public void Show(User user) {
        Show();
        usernameInputField.placeholder.GetComponent<Text>().text = user.DisplayName;
        currentDisplayName = user.DisplayName;
    }

    private void InvokeConfirmButtonClickEvent() {
        ConfirmButtonClickEvent(confirmButton, new ConfirmButtonClickEventArgs {
            displayName = currentDisplayName.ToUpper()
        });
    }
}
