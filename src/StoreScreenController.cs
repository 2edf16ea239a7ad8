/*
 * Shows one store skin: its catalog name and price, its icon, the player's coins and two child
 * panels. Init must run before Show, since it wires the home button and initialises both panels.
 * Show passes the skin's catalog item state to the buttons panel, which chooses between play and
 * unlock. Hide also closes the speech bubble, which only ShowSpeechBubblePanel opens, while
 * HideButtons hides just the buttons panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreScreenController : BaseMonoBehaviour {
    public static event EventHandler HomeButtonClickEvent;

    [Header("Graphics")]
    [SerializeField]
    private Button homeButton = null;
    [SerializeField]
    private Text nameText = null;
    [SerializeField]
    private Text priceText = null;
    [SerializeField]
    private Image iconImage = null;
    [SerializeField]
    private Text coinsText = null;
    [SerializeField]
    private GameObject speechBubblePanel = null;

    [Header("Components")]
    [SerializeField]
    private SkinsPanelController skinsPanelController = null;
    [SerializeField]
    private StoreButtonsPanelController buttonsPanelController = null;

    public override void Init() {
        base.Init();
        homeButton.onClick.AddListener(() => HomeButtonClickEvent(homeButton, null));
        skinsPanelController.Init();
        buttonsPanelController.Init();
    }

    public void Show(SkinID skinID, Player player, Catalog catalog) {
        base.Show();
        var skin = catalog.GetSkinByID(skinID);
        nameText.text = skin.displayName;
        priceText.text = skin.price.value.ToString();
        // The icon is looked up by the skin id's name as text, so the resource key must match that
        // name.
        iconImage.sprite = ResourcesSystem.Instance.GetSkinIconByID(skinID.ToString());
        coinsText.text = player.coins.value.ToString();
        skinsPanelController.Show();
        buttonsPanelController.Show(player.GetCatalogItemState(skin));
    }

    public override void Hide() {
        base.Hide();
        speechBubblePanel.SetActive(false);
    }

    public void HideButtons() {
        buttonsPanelController.Hide();
    }

    public void ShowSpeechBubblePanel() {
        speechBubblePanel.SetActive(true);
    }
}
