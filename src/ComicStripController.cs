/*
 * Draws a horizontal divisor line in the UI at the screen height of a world Y position and labels
 * it with a wave name. It can swap the line for a broken version with a particle burst. The ads
 * panel is tied to this controller's own show and hide. A ShowDivisor call for a new wave resets
 * the line to its unbroken state. A repeat call for the same wave only moves it, so a break made
 * by ShowBrokenDivisor stays until the wave changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ComicStripController : BaseMonoBehaviour {
    [SerializeField]
    private GameObject adsPanel = null;
    [SerializeField]
    private Canvas canvas = null;
    [SerializeField]
    private CanvasScaler canvasScaler = null;
    [SerializeField]
    private RectTransform divisorPanel = null;
    [SerializeField]
    private Image divisorImage = null;
    [SerializeField]
    private Image divisorBrokenImage = null;
    [SerializeField]
    private ParticleSystem divisorBrokenPS = null;
    [SerializeField]
    private Text waveText = null;

    private WaveSpawningData currentWaveSpawningData;
    /// <summary>
    /// Reads the broken state from the UI, so it is true only while the broken image is active in
    /// the hierarchy.
    /// </summary>
    public bool DivisorIsBroken => divisorBrokenImage.gameObject.activeInHierarchy;

    public override void Init() {
        adsPanel.SetActive(false);
        divisorPanel.gameObject.SetActive(false);
    }

    public override void Show() {
        base.Show();
        adsPanel.SetActive(true);
    }

    public override void Hide() {
        base.Hide();
        adsPanel.SetActive(false);
    }

    public void ShowDivisor(WaveSpawningData data, float yPosition) {
        // Reference comparison against the last wave shown, so only a new data object restores the
        // intact line and the label.
        if(data != currentWaveSpawningData) {
            currentWaveSpawningData = data;
            divisorImage.gameObject.SetActive(true);
            divisorBrokenImage.gameObject.SetActive(false);
        
            waveText.transform.parent.gameObject.SetActive(true);
        }

        Vector2 screenPos = CameraController.Instance.cam.WorldToScreenPoint(new Vector3(0, yPosition, 0));
        // Converts screen pixels to canvas units, then shifts so zero is the screen centre.
        // Example: reference height 1920, screen 960, screenPos.y 480 gives 1920/960*480 - 960 =
        // 0.
        divisorPanel.anchoredPosition = new Vector2(
            divisorPanel.anchoredPosition.x,
            canvasScaler.referenceResolution.y / Screen.height * screenPos.y - canvasScaler.referenceResolution.y / 2
        );
        // Waves with a positive initialHeight get a " OF 10" suffix, so a wave named "WAVE 3"
        // reads "WAVE 3 OF 10". Waves with an initialHeight of zero or less show the bare name.
        waveText.text = currentWaveSpawningData.displayName + (data.initialHeight > 0 ? " OF 10" : string.Empty);
        divisorPanel.gameObject.SetActive(true);
    }

    public void ShowBrokenDivisor() {
        // Hides the wave label's parent too, and it comes back only when ShowDivisor receives a
        // different wave.
        divisorImage.gameObject.SetActive(false);
        divisorBrokenImage.gameObject.SetActive(true);
        divisorBrokenPS.Play();
        waveText.transform.parent.gameObject.SetActive(false);
    }
    
    public void HideDivisor() {
        divisorPanel.gameObject.SetActive(false);
    }
}
