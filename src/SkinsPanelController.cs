/*
 * Turns the left and right buttons into one static event whose args carry Direction.Left or
 * Direction.Right, so one handler can tell them apart. Each Init call adds another listener per
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinsPanelController : BaseMonoBehaviour {
    public static event EventHandler<SkinSelectButtonClickEventArgs> SelectButtonClickEvent;

    [SerializeField]
    private Button leftButton = null;
    [SerializeField]
    private Button rightButton = null;

    public override void Init() {
        leftButton.onClick.AddListener(() => SelectButtonClickEvent(leftButton, new SkinSelectButtonClickEventArgs { direction = Direction.Left }));
        rightButton.onClick.AddListener(() => SelectButtonClickEvent(rightButton, new SkinSelectButtonClickEventArgs { direction = Direction.Right }));
    }
}
