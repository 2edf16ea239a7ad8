/*
 * Shows the intro screen and waits as long as the title panel's animation lasts before calling the
 * callback passed to Show.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InitScreenController : BaseMonoBehaviour {
    [SerializeField]
    private PositionPanelBehaviour titlePanelBehaviour = null;
    [SerializeField]
    private float waitingSecs = .5f;
    
    private Action onShow;

    public void Show(Action onShow) {
        base.Show();
        this.onShow = onShow;
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine() {
        // Uses the title panel's own Time so the callback lines up with the end of its animation.
        yield return new WaitForSeconds(titlePanelBehaviour.Time);
        if(onShow != null) {
            onShow();
        }
    }
}
