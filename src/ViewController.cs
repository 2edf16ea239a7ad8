/*
 * Holds scene references to every screen and shared UI panel. Init initialises each of them in the
 * listed order, screens first and then components. The rate-us panel reuses the PopUpController
 * component type.
 */
using GameStates;
using UnityEngine;

public class ViewController : BaseMonoBehaviour
{
    [Header("Screens")]
    public InitScreenController initScreenController;
    public MainMenuScreenController mainMenuScreenController;
    public LevelScreenController levelScreenController;
    public GameOverScreenController gameOverScreenController;
    public LeaderboardScreenController leaderboardScreenController;
    public StoreScreenController storeScreenController;
    public ContinueScreenController continueScreenController;

    [Header("Components")]
    public PopUpController popUpController;
    public SettingsPanelController settingsPanelController;
    public ComicStripController comicStripController;
    public NotificationPanelController notificationPanelController;
    public AchievementsPanelController achievementsPanelController;
    public LoaderController loaderController;
    public PausePanelController pausePanelController;
    public PopUpController rateUsPanelController;

    /// <summary>
    /// Every reference must be assigned in the Inspector. A missing one throws at its call and
    /// stops the remaining initialisation.
    /// </summary>
    public override void Init()
    {
        initScreenController.Init();
        mainMenuScreenController.Init();
        levelScreenController.Init();
        gameOverScreenController.Init();
        leaderboardScreenController.Init();
        storeScreenController.Init();
        continueScreenController.Init();
        popUpController.Init();
        settingsPanelController.Init();
        comicStripController.Init();
        notificationPanelController.Init();
        achievementsPanelController.Init();
        loaderController.Init();
        pausePanelController.Init();
        rateUsPanelController.Init();
    }
}
