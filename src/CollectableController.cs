/*
 * Runs one pooled collectable: it animates by type every frame, reports pickups through a static
 * event and plays a collision effect. Show resets position and scale and starts the type's looping
 * pulse, and Hide deactivates the object, optionally with the effect. Helmets swap texture to
 * reflect the play's extra life, bombs spin, and TBombs spin, tilt and drift sideways between the
 * same X bounds the cannons use.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CollectableController : BaseMonoBehaviour
{
    #region Serialized Variables

    public CollectableType type;
    public float animationScaleRatio = 0.3f;
    /// <summary>
    /// Update also uses this value as a spin step in degrees per frame: a Bomb turns 5 times and a
    /// TBomb 10 times this amount.
    /// </summary>
    public float animationTime = 1f;
    [SerializeField] private GameObject collisionPSPrefab;
    [SerializeField] private Renderer body;
    [SerializeField] private List<Texture> textures;

    #endregion

    #region Public Variables

    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public static event EventHandler TriggerEnterEvent = (a, b) => { };

    #endregion

    #region Private Variables

    private Sequence translationSequence;
    private ParticleSystem collisionPS;
    private Play play;
    private int sign;

    #endregion

    #region Base Methods

    private void Update()
    {
        switch (type)
        {
            // ShowHelmet reads play, so a helmet must have gone through Show before its first
            // Update.
            case CollectableType.Helmet:
                ShowHelmet();
                body.transform.Rotate(new Vector3(0f, animationTime, 0f));
                break;
            case CollectableType.Bomb:
                body.transform.Rotate(new Vector3(0f, animationTime * 5f, 0f));
                break;
            case CollectableType.TBomb:
                body.transform.Rotate(new Vector3(0f, animationTime * 10f, 0f));
                // The z spin uses -sign, so its direction follows the drift direction set in
                // ShowByType and flipped in Translate.
                body.transform.Rotate(new Vector3(0f, 0f, animationTime * 5f * -sign));
                Translate();
                break;
        }
    }

    private void OnTriggerEnter()
    {
        // Listeners are told first, then the effect plays; Hide gets false so the effect does not
        // play a second time.
        TriggerEnterEvent(this, null);
        ShowCollisionPS();
        Hide(false);
    }

    #endregion

    #region Public Methods

    public void Show(Play play, Vector3 position)
    {
        base.Show();

        // play is taken only from the first Show; later calls keep the original Play.
        if (this.play == null)
        {
            this.play = play;
        }
        // Killing the transform's tweens stops the previous looping pulse before a new one starts,
        // and the scale reset undoes any punch in progress.
        transform.DOKill();
        transform.position = position;
        transform.localScale = Vector3.one;
        ShowByType();
    }

    public void Hide(bool showPS = false)
    {
        base.Hide();
        if (showPS)
        {
            ShowCollisionPS();
        }
    }

    #endregion

    #region Private Methods

    private void ShowByType()
    {
        switch (type)
        {
            case CollectableType.Helmet:
                break;
            case CollectableType.TBomb:
                sign = Utility.GetRandomSign();
                transform.DOPunchScale(Vector3.one * animationScaleRatio, animationTime, 1)
                    .SetLoops(-1);
                break;
            default:
                transform.DOPunchScale(Vector3.one * animationScaleRatio, animationTime, 1)
                    .SetLoops(-1);
                break;
        }
    }

    private void ShowCollisionPS()
    {
        if (collisionPS == null)
        {
            collisionPS = Instantiate(collisionPSPrefab, VFXSystem.Instance.transform).GetComponent<ParticleSystem>();
        }
        collisionPS.transform.position = transform.position;
        collisionPS.gameObject.SetActive(true);
        collisionPS.Play();
    }

    private void ShowHelmet()
    {
        // textures[1] is used while the play has an extra life and textures[0] otherwise, so the
        // list needs two entries.
        body.material.SetTexture("_MainTex", play.extraLife ? textures[1] : textures[0]);
    }

    private void Translate()
    {
        if (transform.position.x >= SingletonScriptableObject<Config>.Instance.cannonXTranslationDistance / 2f)
        {
            sign = -1;
        }
        if (transform.position.x <= -(SingletonScriptableObject<Config>.Instance.cannonXTranslationDistance / 2f))
        {
            sign = 1;
        }
        // This is the same bounce as the cannon X translation: for a distance of 4, the sign turns
        // at x = 2 and x = -2, at tBombXTranslationSpeed.
        transform.Translate(new Vector3(sign * SingletonScriptableObject<Config>.Instance.tBombXTranslationSpeed * Time.deltaTime, 0f, 0f));
    }

    private void DOTranslate()
    {
        if (translationSequence == null)
        {
            var xOffsetToIdle = 0.3f;
            translationSequence = DOTween.Sequence()
                .AppendInterval(xOffsetToIdle)
                .Append(transform.DOMoveX(SingletonScriptableObject<Config>.Instance.cannonXPositions[0], 2.0f))
                .AppendInterval(xOffsetToIdle)
                .Append(transform.DOMoveX(SingletonScriptableObject<Config>.Instance.cannonXPositions[2], 2.0f))
                .AppendInterval(xOffsetToIdle)
                .SetLoops(-1);
            translationSequence.Pause();
        }
        translationSequence.Play();
    }

    #endregion
}
