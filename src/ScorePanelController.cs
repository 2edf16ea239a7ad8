/*
 * Shows a world-space popup with the points from one scoring event and the bonus lines that
 * applied. Show stores the optional callbacks and runs onShow at once. It then positions the
 * panel, fills each line, shows only the lines that apply and starts a coroutine that calls Hide
 * after the configured seconds. Hide runs onHide, clears isActive and turns every line off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ScorePanelController : BaseMonoBehaviour
{
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] TextMeshProUGUI rowJumpScoreText;
    [SerializeField] TextMeshProUGUI wallBonusText;
    [SerializeField] TextMeshProUGUI speedBonusText;
    [SerializeField] TextMeshProUGUI goldenHelmetBonusText;
    [SerializeField] TextMeshProUGUI keysBonusText;

    public bool isActive;
    Canvas canvas;
    Action onShow;
    Action onHide;
    Vector3 initialPosition;

    public override void Init()
    {
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = CameraController.Instance.cam;
        initialPosition = transform.position;

        scoreText.transform.parent.gameObject.SetActive(true);
        rowJumpScoreText.transform.parent.gameObject.SetActive(true);
        wallBonusText.transform.parent.gameObject.SetActive(true);
        speedBonusText.transform.parent.gameObject.SetActive(true);
        keysBonusText.transform.parent.gameObject.SetActive(true);
        // No callbacks are stored yet, so this Hide only turns the lines off.
        Hide();
    }

    public void Show(Vector3 position, ScoreData scoreData, Action onShow = null, Action onHide = null)
    {
        this.onShow = onShow;
        this.onHide = onHide;
        // onShow runs before the panel is filled and moved.
        if (this.onShow != null) { this.onShow(); }

        isActive = true;
        // The position captured in Init serves as an offset; a start of (0,2,0) shown at (3,10,0)
        // lands at (3,12,0).
        transform.position = position + initialPosition;
        scoreText.text = "+" + scoreData.value.ToString();
        scoreText.transform.parent.gameObject.SetActive(scoreData.value > 0);

        rowJumpScoreText.text = "ROW JUMP! +" + scoreData.rowJumpScore;
        rowJumpScoreText.transform.parent.gameObject.SetActive(scoreData.rowJumpScore > 0);

        wallBonusText.text = "OFF THE WALL! x" + scoreData.wallBonusMultiplier.ToString();
        // Multiplier lines appear only when the multiplier is above the configured starting value,
        // meaning a bonus actually applied.
        wallBonusText.transform.parent.gameObject.SetActive(scoreData.wallBonusMultiplier > SingletonScriptableObject<Config>.Instance.initialScoreMultiplier);

        speedBonusText.text = "ON FIRE! x" + scoreData.speedBonusMultiplier.ToString();
        speedBonusText.transform.parent.gameObject.SetActive(scoreData.speedBonusMultiplier > SingletonScriptableObject<Config>.Instance.initialScoreMultiplier);

        // This line shows the configured golden helmet multiplier; the score data only decides
        // whether it is visible.
        goldenHelmetBonusText.text = "SHINE ON! x" + SingletonScriptableObject<Config>.Instance.goldenHelmetScoreMultiplier;
        goldenHelmetBonusText.transform.parent.gameObject.SetActive(scoreData.goldenHelmetBonusMultiplier);

        keysBonusText.text = "x" + scoreData.keysBonusMultiplier.ToString();
        // Shown only when a key multiplier was set, as ObstacleUnlockingSystem does for chests.
        keysBonusText.transform.parent.gameObject.SetActive(scoreData.keysBonusMultiplier > 0);

        // Each Show starts its own timer, and each timer calls Hide when it ends.
        StartCoroutine(ScoreTextRoutine());
    }

    public override void Hide()
    {
        if (onHide != null) { onHide(); }
        isActive = false;

        // The null checks let Hide run even when a text reference is unassigned or already
        // destroyed.
        if (scoreText != null) { scoreText.transform.parent.gameObject.SetActive(false); }
        if (rowJumpScoreText != null) { rowJumpScoreText.transform.parent.gameObject.SetActive(false); }
        if (wallBonusText != null) { wallBonusText.transform.parent.gameObject.SetActive(false); }
        if (speedBonusText != null) { speedBonusText.transform.parent.gameObject.SetActive(false); }        
        if (goldenHelmetBonusText != null) { goldenHelmetBonusText.transform.parent.gameObject.SetActive(false); }        
        if (keysBonusText != null) { keysBonusText.transform.parent.gameObject.SetActive(false); }
    }

    IEnumerator ScoreTextRoutine()
    {
        yield return new WaitForSeconds(SingletonScriptableObject<Config>.Instance.scoreTextSecs);
        Hide();
    }
}
