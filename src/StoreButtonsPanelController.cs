using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreButtonsPanelController : BaseMonoBehaviour {
    public static event EventHandler UnlockButtonClickEvent;
    public static event EventHandler PlayButtonClickEvent;

    [SerializeField]
    private Button unlockButton = null;
    [SerializeField]
    private Button playButton = null;

    public override void Init() {
        base.Init();
        unlockButton.onClick.AddListener(() => UnlockButtonClickEvent(unlockButton, null));
        playButton.onClick.AddListener(() => PlayButtonClickEvent(playButton, null));
    }

    /// <summary>
    /// An owned skin can be played; any other can be unlocked, once the coins reach its price.
    /// </summary>
    public void Show(ItemState itemState) {
        base.Show();
        playButton.SetActive(itemState == ItemState.InInventory);
        unlockButton.SetActive(itemState != ItemState.InInventory);
        unlockButton.interactable = itemState == ItemState.Available;
    }
}
