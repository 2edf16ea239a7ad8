/*
 * Runs an endless DOTween sequence that punches the object's scale and then pauses; SetActive
 * plays or rewinds that sequence instead of toggling the GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class WobblePanelBehaviour : MonoBehaviour
{
    Sequence sequence;

    public Vector2 scale = new Vector2(0.3f, 0.1f);
    public float time = 1f;
    public float pauseTime = 1f;
    public int vibrato = 10;
    public Ease ease = Ease.InOutBounce;

    private void Awake()
    {
        this.Wobble();
    }
    void OnDisable()
    {
        this.sequence.Rewind();
    }
    void OnDestroy()
    {
        this.sequence.Kill();
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            this.sequence.Play();
        }
        else
        {
            // Rewind returns the scale to its start and pauses, so the object stays still until
            // SetActive(true).
            this.sequence.Rewind();
        }
    }

    private void Wobble()
    {
        this.sequence = DOTween.Sequence();
        // Built once in Awake, so later changes to the public fields do not affect it;
        // SetLoops(-1) repeats it forever.
        this.sequence.Append(this.transform.DOPunchScale(this.scale, this.time, this.vibrato, 1).SetEase(this.ease)).AppendInterval(this.pauseTime).SetLoops(-1);
    }
}
