/*
 * Animates a percentage progress bar. The fill tweens from empty while a text counter climbs frame
 * by frame to the same value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressBarController : BaseMonoBehaviour {
    [SerializeField]
    private float textFillRatio = 40f;

    [SerializeField]
    private AnimationData animationData = null;
    [SerializeField]
    private Image progressImage = null;
    [SerializeField]
    private Text progressText = null;

    private float currentProgress = 0f;

    public void Show(float progress) {
        base.Show();
        progressImage.fillAmount = 0f;
        // Progress is read as 0 to 100 and mapped to fill with a 0.05 offset, so 50 gives a fill
        // of 0.55.
        progressImage.DOFillAmount(progress / 100f + .05f, animationData.time).SetEase(animationData.ease);
        StartCoroutine(TextRoutine(progress));
    }

    private IEnumerator TextRoutine(float progress) {
        currentProgress = 0f;
        // The text is hidden for zero progress, and its loop then ends at once.
        progressText.gameObject.SetActive(progress > 0f);
        while(currentProgress < progress) {
            currentProgress += progress / textFillRatio;
            progressText.text = currentProgress.ToString("###") + "%";
            yield return null;
        }
    }
}
