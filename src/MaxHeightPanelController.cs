/*
 * Places a world-space label at the player's best height. Init points its canvas at the game
 * camera, and Show moves the label and writes the value in metres.
 */
using UnityEngine;
using TMPro;

public class MaxHeightPanelController : BaseMonoBehaviour
{
    const string BaseText = "CURRENT BEST: ";
    const string MagnitudeText = " m";
    [SerializeField] TextMeshProUGUI maxHeightValueText;
    Canvas canvas;

    public override void Init()
    {
        base.Init();
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = CameraController.Instance.cam;
    }

    public void Show(Statistic maxHeight)
    {
        base.Show();
        // Raised by half the cannon spacing; a best of 40 with spacing 8 puts the panel at y 44.
        transform.position = new Vector3(transform.position.x, maxHeight.value + SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons / 2f, transform.position.z);
        maxHeightValueText.text = BaseText + maxHeight.value.ToString() + MagnitudeText; 
    }
}
