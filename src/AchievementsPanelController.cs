using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the active achievement goals by name and the overall progress.
/// </summary>
public class AchievementsPanelController : BaseMonoBehaviour {
    [SerializeField]
    private List<Text> goalTexts = null;
    [SerializeField]
    private ProgressBarController progressBarController = null;

    public override void Init() {
        base.Init();
        progressBarController.Init();
    }

    public void Show(List<AchievementData> achievementsData, float progress) {
        base.Show();
        for(var i = 0; i < goalTexts.Count; i++) {
            goalTexts[i].gameObject.SetActive(i < achievementsData.Count);
            goalTexts[i].text = i < achievementsData.Count ? achievementsData[i].displayName : string.Empty;
        }
        progressBarController.Show(progress);
    }
}
