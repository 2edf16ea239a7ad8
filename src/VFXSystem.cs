/*
 * Creates the game's visual effects at startup: a wall particle system, a vertical fall panel, a
 * max height panel and a pool of score panels. Callers reach them through the singleton's show
 * methods. Score panels are reused when inactive, and a new one is created whenever every existing
 * panel is busy. HidePanels resets all of them together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VFXSystem : SingletonMonoBehaviour<VFXSystem> {
    [SerializeField]
    private GameObject bgParent;
    [SerializeField]
    private GameObject wallPSPrefab = null;
    [SerializeField]
    private GameObject scorePanelPrefab = null;
    [SerializeField]
    private GameObject verticalFallPanelPrefab = null;
    [SerializeField]
    private GameObject maxHeightPanelPrefab = null;
    private ParticleSystem wallPS;
    private VerticalFallPanelController verticalFallPanelController = null;
    private MaxHeightPanelController maxHeightPanelController;
    private List<ScorePanelController> scorePanelControllers = new List<ScorePanelController>();

    private void Awake() {
        wallPS = Instantiate(wallPSPrefab, transform).GetComponent<ParticleSystem>();
        // The fall panel's controller sits on a child of the prefab root, so
        // GetComponentInChildren is used here. The other prefabs use GetComponent.
        verticalFallPanelController = Instantiate(verticalFallPanelPrefab, transform).GetComponentInChildren<VerticalFallPanelController>();
        verticalFallPanelController.Init();
        maxHeightPanelController = Instantiate(maxHeightPanelPrefab, transform).GetComponent<MaxHeightPanelController>();
        maxHeightPanelController.Init();

        // Pre-creates two score panels so the first effects need no instantiation.
        InstantiateScorePanel();
        InstantiateScorePanel();
    }

    public void ShowWallPS(Vector3 position) {
        wallPS.transform.position = position;
        wallPS.Play();
    }
    
    public void ShowScorePanel(Vector3 position, ScoreData scoreData, System.Action onShow = null, System.Action onHide = null) {
        // Takes the first idle panel. The pool only grows, so a burst of overlapping scores leaves
        // extra panels in place for later reuse.
        ScorePanelController scorePanelController = scorePanelControllers.FirstOrDefault(controller => !controller.isActive);
        if(scorePanelController == null) {
            scorePanelController = InstantiateScorePanel();
        }
        scorePanelController.Show(position, scoreData, onShow, onHide);
    }
    
    public void ShowVerticalFallPanel(Vector3 position) {
        verticalFallPanelController.Show(position);
    }

    public void ShowMaxHeightPanel(Statistic maxHeight) {
        maxHeightPanelController.Show(maxHeight);
    }

    public void HidePanels() {
        // Hides every pooled panel, busy or idle.
        scorePanelControllers.ForEach(controller => controller.Hide());
        verticalFallPanelController.Hide();
        maxHeightPanelController.Hide();
    }
    
    private ScorePanelController InstantiateScorePanel() { 
        var scorePanelController = Instantiate(scorePanelPrefab, transform).GetComponent<ScorePanelController>();
        scorePanelController.Init();
        scorePanelControllers.Add(scorePanelController);
        return scorePanelController;
    }
}
