using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play's score, height and coins, and its key and helmet panels, kept up to date through data
/// bindings on the play.
/// </summary>
public class LevelScreenController : DataBindingMonoBehaviour {
    public static event EventHandler PauseButtonClickEvent;

    private const string MagnitudeText = " m";

    [Header("Graphics")]
    [SerializeField]
    private Button pauseButton = null;
    [SerializeField]
    private Text scoreText = null;
    [SerializeField]
    private Text heightText = null;
    [SerializeField]
    private Text coinsText = null;
    [SerializeField]
    private CollectablePanelController keyPanelController = null;
    [SerializeField]
    private CollectablePanelController helmetPanelController = null;

    public override void Init() {
        base.Init();
        pauseButton.onClick.AddListener(() => PauseButtonClickEvent(pauseButton, null));
    }

    public void Show(Level level) {
        base.Show();
        var play = level.play;
        BindField(play.score, "value", () => ShowPlay(play));
        BindField(play.height, "value", () => ShowPlay(play));
        BindField(play.coins, "value", () => ShowPlay(play));
        BindField(play, "keys", () => ShowPlay(play));
        BindField(play, "extraLife", () => ShowPlay(play));
        ShowPlay(play);
    }

    private void ShowPlay(Play play) {
        scoreText.text = play.score.value.ToString();
        heightText.text = play.height.value + MagnitudeText;
        coinsText.text = play.coins.value.ToString();
        keyPanelController.Show(play.HasKeys);
        helmetPanelController.Show(play.extraLife);
    }
}
