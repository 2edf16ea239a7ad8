/*
 * Animates a radial loader fill in a loop while the object is enabled. The coroutine starts on
 * enable and is stopped on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoaderController : BaseMonoBehaviour {
    [SerializeField]
    private AnimationData animationData = null;
    [SerializeField]
    private Image inner = null;

    private float velocity = 0f;
    private Coroutine loaderRoutine;

    void OnEnable() {
        loaderRoutine = StartCoroutine(LoaderRoutine());
    }

    void OnDisable() {
        StopCoroutine(loaderRoutine);
    }

    private IEnumerator LoaderRoutine() {
        inner.fillAmount = 0f;
        while(IsActive) {
            // SmoothDamp only approaches 1 and never reaches it. Wrapping back to 0 past 0.97 is
            // what makes the fill loop.
            inner.fillAmount = Mathf.SmoothDamp(inner.fillAmount, 1f, ref velocity, animationData.time);
            yield return null;
            if(inner.fillAmount > .97f) {
                inner.fillAmount = 0f;
            }
        }
    }
}
