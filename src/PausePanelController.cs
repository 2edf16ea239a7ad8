/*
 * Raises static events when the pause panel's continue and main menu buttons are clicked, with the
 * panel itself as sender.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PausePanelController : BaseMonoBehaviour {
    [SerializeField]
    Button continueButton = null;
    [SerializeField]
    Button mainMenuButton = null;

    public static event EventHandler ContinueButtonClickEvent;
    public static event EventHandler MainMenuButtonClickEvent;

    public override void Init() {
        base.Init();
        continueButton.onClick.AddListener(() => ContinueButtonClickEvent(this, null));
        mainMenuButton.onClick.AddListener(() => MainMenuButtonClickEvent(this, null));
    }
}
