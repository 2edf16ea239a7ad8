/*
 * Makes a panel grow from zero to full scale each time it is enabled; disabling stops the tween
 * and collapses the panel to zero, so the next enable replays the animation.
 */
using DG.Tweening;
using UnityEngine;

public class ScalePanelBehaviour : BaseMonoBehaviour
{
    [Header("ScalePanelController")]
    [SerializeField] float time = 0.3f;

    [SerializeField] Ease ease = Ease.InQuart;

    void Awake()
    {
        this.transform.localScale = Vector3.zero;
    }
    void OnEnable()
    {
        this.transform.DOScale(Vector3.one, this.time).SetEase(this.ease);
    }

    void OnDisable()
    {
        this.transform.DOKill();
        this.transform.localScale = Vector3.zero;
    }
}
