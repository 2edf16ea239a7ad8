/*
 * Slides a UI panel into its resting anchored position whenever it is enabled, and slides it out
 * and then deactivates it on Hide, using DOTween on the RectTransform. The resting position is
 * captured once in Init and restored in OnDisable, so every enable starts from the same place.
 * Show and Hide without arguments use the serialized direction, duration, ease and distance; the
 * overloads take an AnimationData instead.
 */
using UnityEngine;
using DG.Tweening;

public class PositionPanelBehaviour : MonoBehaviour
{
    /// <summary>
    /// The default slide duration in seconds, used by both Show and Hide when no AnimationData is
    /// given.
    /// </summary>
    public float Time
    {
        get
        {
            return this.time;
        }
    }

    [SerializeField] Direction direction;

    RectTransform rectTransform;
    /// <summary>
    /// Anchored position at Init, which every slide returns to and every hide moves away from.
    /// </summary>
    Vector2 initialPosition;

    [Header("PositionPanelBehaviour")]
    [SerializeField] float time = 0.3f;
    [SerializeField] Ease ease = Ease.InOutQuart;
    [SerializeField] int distance = 200;

    private void Awake()
    {
        // Awake runs before the first OnEnable, so the resting position is known before the first
        // slide.
        this.Init();
    }

    void OnEnable()
    {
        this.Show();
    }
    void OnDisable()
    {
        // Undoes any offset left by Hide, so the next enable slides from the resting position
        // rather than the hidden one.
        this.rectTransform.anchoredPosition = this.initialPosition;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void Show()
    {
        this.Show(new AnimationData(this.time, this.ease, this.direction, this.distance));
    }
    public void Show(AnimationData data)
    {
        // Init runs here when Show is called before Awake has run.
        if (!this.rectTransform) { this.Init(); }

        // When the object was inactive, this fires OnEnable, which starts the default slide; it is
        // stopped and undone so the switch below starts this one from the resting position.
        gameObject.SetActive(true);
        this.rectTransform.DOKill();
        this.rectTransform.anchoredPosition = this.initialPosition;

        switch (data.direction)
        {
            case Direction.Left:
                // Starts value units to the left and tweens back to rest.
                this.rectTransform.anchoredPosition = new Vector3(this.rectTransform.anchoredPosition.x - data.value, this.rectTransform.anchoredPosition.y);
                this.rectTransform.DOAnchorPosX(this.initialPosition.x, data.time).SetEase(data.ease);
                break;
            case Direction.Right:
                // Starts twice value to the right: with the default distance of 200 the panel
                // enters from 400 units right.
                this.rectTransform.anchoredPosition = new Vector3(this.rectTransform.anchoredPosition.x + (data.value * 2), this.rectTransform.anchoredPosition.y);
                this.rectTransform.DOAnchorPosX(this.initialPosition.x, data.time).SetEase(data.ease);
                break;
            case Direction.Up:
                // Up and Down start value units above or below rest.
                this.rectTransform.anchoredPosition = new Vector3(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y + data.value);
                this.rectTransform.DOAnchorPosY(this.initialPosition.y, data.time).SetEase(data.ease);
                break;
            case Direction.Down:
                this.rectTransform.anchoredPosition = new Vector3(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y - data.value);
                this.rectTransform.DOAnchorPosY(this.initialPosition.y, data.time).SetEase(data.ease);
                break;
        }
    }
    public void Hide()
    {
        this.Hide(new AnimationData(this.time, this.ease, this.direction, this.distance));
    }
    public void Hide(AnimationData data)
    {
        if (!this.rectTransform) { this.Init(); }

        switch (data.direction)
        {
            case Direction.Left:
                // Moves value units away from rest; the deactivation on completion triggers
                // OnDisable, which puts the panel back at rest while it is hidden.
                this.rectTransform.DOAnchorPosX(this.initialPosition.x - data.value, data.time).OnComplete(() => { this.SetActive(false); });
                break;
            case Direction.Right:
                this.rectTransform.DOAnchorPosX(this.initialPosition.x + data.value, data.time).OnComplete(() => { this.SetActive(false); });
                break;
            case Direction.Up:
                this.rectTransform.DOAnchorPosY(this.initialPosition.y + data.value, data.time).OnComplete(() => { this.SetActive(false); });
                break;
            case Direction.Down:
                this.rectTransform.DOAnchorPosY(this.initialPosition.y - data.value, data.time).OnComplete(() => { this.SetActive(false); });
                break;
        }
    }

    private void Init()
    {
        this.rectTransform = GetComponent<RectTransform>();
        // Recorded once, so moving the panel later does not change where slides end.
        this.initialPosition = this.rectTransform.anchoredPosition;
    }
}
