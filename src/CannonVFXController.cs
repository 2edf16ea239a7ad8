/*
 * Owns a cannon's visual effects: particle systems for throw smoke, collisions and an optional
 * idle effect, two tinted outline sprites, a shadow and a looping wobble tween. Init must run
 * first because it creates the particle instances that the other methods use, and it starts with
 * the outlines and shadow hidden. The collision effect is parented to the shared VFX system rather
 * than to the cannon, so it can be placed at any point, such as a hit position, while the throw
 * smoke is parented to the cannon.
 */
using DG.Tweening;
using UnityEngine;

public class CannonVFXController : BaseMonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private GameObject throwPSPrefab;
    [SerializeField] private GameObject collisionPSPrefab;
    [SerializeField] private GameObject idlePSPrefab;
    [SerializeField] private Color[] outlineColors;
    [SerializeField] private SpriteRenderer baseOutline;
    [SerializeField] private SpriteRenderer bodyOutline;
    [SerializeField] private GameObject shadow;
    [SerializeField] private GameObject body;

    #endregion

    #region Public Variables

    /// <summary>
    /// Each wobble cycle punches the scale by 30% over 0.3 seconds and then waits 1.5 seconds, so
    /// one cycle lasts 1.8 seconds.
    /// </summary>
    public const float AnimationScaleRatio = 0.3f;
    public const float AnimationTime = 0.3f;
    public const float AnimationWaitTime = 1.5f;
    /// <summary>
    /// Created by the first StartWobble call and reused after that.
    /// </summary>
    public Sequence wobbleSequence;

    #endregion

    #region Private Variables

    private ParticleSystem throwPS;
    private ParticleSystem collisionPS;
    private ParticleSystem idlePS;

    #endregion

    #region Base Methods

    public override void Init()
    {
        throwPS = Instantiate(throwPSPrefab, transform).GetComponent<ParticleSystem>();
        collisionPS = Instantiate(collisionPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        if (idlePSPrefab != null)
        {
            idlePS = Instantiate(idlePSPrefab, transform).GetComponent<ParticleSystem>();
        }
        HideOutlines();
        SetShadowActive(false);
    }

    #endregion

    #region Public Methods

    public void ShowSmokePS()
    {
        ShowPS(throwPS);
    }

    public void ShowCollisionPS(Vector3 position)
    {
        ShowPS(collisionPS, position);
    }

    /// <summary>
    /// Relies on idlePS, which Init creates only when an idle prefab is assigned.
    /// </summary>
    public void PlayIdlePS()
    {
        if (!idlePS.isPlaying)
        {
            idlePS.Play();
        }
    }

    public void StopIdlePS()
    {
        if (idlePS.isPlaying)
        {
            idlePS.Stop();
        }
    }

    public void ShowOutlines(Play play)
    {
        // outlineColors needs at least two entries: index 1 is used for a gold ball and index 0
        // for any other state.
        baseOutline.color = play.CurrentBallState == BallState.Gold ? outlineColors[1] : outlineColors[0];
        bodyOutline.color = play.CurrentBallState == BallState.Gold ? outlineColors[1] : outlineColors[0];
        SetOutlineActive(baseOutline, true);
        SetOutlineActive(bodyOutline, true);
    }

    public void HideOutlines()
    {
        SetOutlineActive(baseOutline, false);
        SetOutlineActive(bodyOutline, false);
    }

    public void StartWobble()
    {
        if (wobbleSequence == null)
        {
            // The sequence is built once, paused and set to loop forever; later calls only resume
            // it, so repeated starts never stack tweens.
            wobbleSequence = DOTween.Sequence()
                .Append(transform.DOPunchScale(Vector3.one * AnimationScaleRatio, AnimationTime, 10))
                .AppendInterval(AnimationWaitTime)
                .SetLoops(-1);
            wobbleSequence.Pause();
        }
        wobbleSequence.Play();
    }

    public void StopWobble()
    {
        // Rewinding returns the punch to its start, which restores the original scale before the
        // next StartWobble.
        wobbleSequence.Pause();
        wobbleSequence.Rewind();
    }

    public void SetShadowActive(bool isActive)
    {
        if (shadow == null)
        {
            return;
        }
        shadow.SetActive(isActive);
        // When a shadow is assigned, it must carry a Renderer component, because that renderer is
        // toggled together with the object.
        shadow.GetComponent<Renderer>().enabled = isActive;
    }

    #endregion

    #region Private Methods

    private void ShowPS(ParticleSystem ps)
    {
        ShowPS(ps, transform.position);
    }

    private void ShowPS(ParticleSystem ps, Vector3 position)
    {
        // Particles are placed at the given position, turned as the body is.
        ps.transform.position = position;
        ps.transform.rotation = body.transform.rotation;
        ps.gameObject.SetActive(true);
        ps.Play();
    }

    private void SetOutlineActive(SpriteRenderer outline, bool isActive)
    {
        if (outline == null)
        {
            return;
        }
        outline.gameObject.SetActive(isActive);
    }

    #endregion
}
