/*
 * Shows an icon for a cannon's type on an optional sprite renderer. Init hides the icon and stores
 * the cannon, and Show must come after Init because it looks the icon up from that cannon's type
 * every time.
 */
using UnityEngine;

public class CannonUIController : BaseMonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private SpriteRenderer typeSpriteRenderer;

    #endregion

    #region Private Variables

    private Cannon cannon;

    #endregion

    #region Public Methods

    public void Init(Cannon cannon)
    {
        Hide();
        this.cannon = cannon;
    }

    public override void Show()
    {
        if (typeSpriteRenderer != null)
        {
            typeSpriteRenderer.sprite = ResourcesSystem.Instance.GetCannonIconByCannonType(cannon.cannonType);
            typeSpriteRenderer.enabled = true;
        }
    }

    public override void Hide()
    {
        if (typeSpriteRenderer != null)
        {
            typeSpriteRenderer.enabled = false;
        }
    }

    #endregion
}
