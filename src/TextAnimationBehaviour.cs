/*
 * Counts a number in a Text from its shown value up or down to a target with smooth damping, then
 * punches the object's scale and runs an optional callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class TextAnimationBehaviour : BaseMonoBehaviour
{
    public AnimationData punchAnimationData;

    [SerializeField] Text text;

    [SerializeField] float baseSpeed;

    float currentValue;
    float targetValue;
    float velocity;

    Action onShow;

    public void Show(float value)
    {
        this.Show();

        this.targetValue = value;
        // The start value is parsed from the current text, so the text must hold a number that
        // float.Parse accepts.
        this.currentValue = float.Parse(this.text.text);
        this.StartCoroutine(this.ShowRoutine());
    }
    public void Show(float value, Action onShow)
    {
        Show(value);

        // Set after the routine starts, but the callback only runs from the punch tween's
        // completion, which fires during a later tween update.
        this.onShow = onShow;
    }

    public void SetValue(float value)
    {
        this.currentValue = value;
        this.text.text = Mathf.Floor(this.currentValue).ToString("N0");
    }

    IEnumerator ShowRoutine()
    {
        transform.localScale = Vector3.one;

        // Stops within 5 of the target: counting from 0 to 1000 damps until about 995 and then
        // snaps to 1000. velocity carries over between calls.
        while (Mathf.Abs(this.targetValue - this.currentValue) > 5)
        {
            this.SetValue(Mathf.SmoothDamp(this.currentValue, this.targetValue, ref this.velocity, this.baseSpeed));
            yield return new WaitForSeconds(Time.deltaTime);
        }

        this.SetValue(this.targetValue);

        // The punch strength is the current scale times the data's value, with 6 vibrations.
        this.transform.DOPunchScale(this.transform.localScale * this.punchAnimationData.value, this.punchAnimationData.time, 6).SetEase(this.punchAnimationData.ease).OnComplete(() =>
        {
            this.transform.localScale = Vector3.one;

            if (this.onShow != null)
            {
                this.onShow();
            }

            this.onShow = null;
        });
    }
}
