/*
 * Shows a random grawlix string near a position and hides it after the configured seconds. Show
 * does nothing while the text's parent is already active, so one popup shows at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VerticalFallPanelController : BaseMonoBehaviour
{
    [SerializeField] List<string> grawlixes;
    [SerializeField] Text grawlixText;

    Canvas canvas;
    Vector3 initialPosition;

    public override void Init()
    {
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = CameraController.Instance.cam;
        initialPosition = transform.position;
        Hide();
    }
    
    public void Show(Vector3 position)
    {
        if (grawlixText.transform.parent.gameObject.activeInHierarchy) { return; }

        transform.position = position + initialPosition;
        // Random.Range with int arguments excludes the upper bound, so every index can be picked;
        // an empty list throws here.
        grawlixText.text = grawlixes[UnityEngine.Random.Range(0, grawlixes.Count)];
        grawlixText.transform.parent.gameObject.SetActive(true);

        StartCoroutine(ScoreTextRoutine());
    }

    public override void Hide()
    {
        if (grawlixText != null) { grawlixText.transform.parent.gameObject.SetActive(false); }
    }

    IEnumerator ScoreTextRoutine()
    {
        yield return new WaitForSeconds(SingletonScriptableObject<Config>.Instance.verticalFallPanelSecs);
        Hide();
    }
}
