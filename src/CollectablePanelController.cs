/*
 * Shows exactly one of two icons, the active one when the collectable is active and the inactive
 * one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectablePanelController : BaseMonoBehaviour {
    [SerializeField]
    private Image inactiveIcon = null;
    [SerializeField]
    private Image activeIcon = null;

    public void Show(bool isActive) {
        inactiveIcon.gameObject.SetActive(!isActive);
        activeIcon.gameObject.SetActive(isActive);
    }
}
