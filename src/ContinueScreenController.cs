/*
 * Runs a continue countdown screen that shows a random line from a serialized list of strings. It
 * ticks down once per second with a blip sound and reveals the close button only near the end.
 * When the count reaches zero it runs the callback given to Show. Its button clicks are raised as
 * static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContinueScreenController : BaseMonoBehaviour {
    /// <summary>
    /// Both events start with an empty handler, so invoking them with no subscribers does not
    /// throw.
    /// </summary>
    public static event EventHandler CloseButtonClickEvent = (a, b) => {};
    public static event EventHandler ContinueButtonClickEvent = (a, b) => {};

    [Header("Variables")]
    [SerializeField]
    private List<string> grawlixes = null;

    [Header("Graphics")]
    [SerializeField]
    private Button closeButton = null;
    [SerializeField]
    private Button continueButton = null;
    [SerializeField]
    private TextMeshProUGUI timerText = null;
    [SerializeField]
    private Text grawlixText = null;
    
    private Action onShow;

    public override void Init() {
        base.Init();
        closeButton.onClick.AddListener(() => CloseButtonClickEvent(closeButton, null));
        continueButton.onClick.AddListener(() => ContinueButtonClickEvent(continueButton, null));
    }

    public void Show(Action onShow) {
        base.Show();
        this.onShow = onShow;
        StartCoroutine(TimerRoutine());
        // Picks uniformly from the whole list, since Random.Range with ints excludes the upper
        // bound, and it needs a non-empty list.
        grawlixText.text = grawlixes[UnityEngine.Random.Range(0, grawlixes.Count)];
    }

    public override void Hide() {
        base.Hide();
        StopCoroutine(TimerRoutine());
    }

    /// <summary>
    /// With secsForContinue 5 the text shows 5, then after 0.5 s plus three 1 s ticks it reads 2
    /// and the close button appears. Two more ticks bring it to 0, and then onShow runs.
    /// </summary>
    private IEnumerator TimerRoutine() {
        var count = Config.Instance.secsForContinue;
        timerText.text = count.ToString();
        // Keeps the player from closing the screen during the first seconds of the countdown.
        closeButton.SetActive(false);
        yield return new WaitForSeconds(.5f);
        while(count > 0) {
            AudioSystem.Instance.Play("Blip", AudioLayer.UI, false);
            yield return new WaitForSeconds(1f);
            count--;
            timerText.text = count.ToString();
            if(count <= 2) {
                closeButton.SetActive(true);
            }
        }
        if(onShow != null) {
            onShow();
        }
    }
}
