/*
 * Holds tunable settings, read elsewhere through Config.Instance. The field initialisers only give
 * defaults for a new asset; values serialized in the asset take their place.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Config", menuName = "ScriptableObject/Config", order = 1)]
public class Config : SingletonScriptableObject<Config> {

    [Header("App")]
    public LaunchMode launchMode;
    public string deviceId;
    public string publisherDataVersion;
    public string catalogVersion;
    public bool isXiaomiBuild;

    [Header("Ads")]
    public string adSystemTestDeviceID;
    public string adSystemAndroidAppID;
    /// <summary>
    /// AdSystem passes the banner and interstitial IDs when it creates those ads, but passes the
    /// rewarded ID with each load request.
    /// </summary>
    public string adSystemAndroidBannerID;
    public string adSystemAndroidInterstitialID;
    public string adSystemAndroidRewardedID;

    [Header("IAP")]
    public string noAdsIAPID;

    public SkinID initialSkinID;

    public float minCameraOffset;

    [Header("Users")]
    public string guestDisplayName = "guest";
    public int displayNameRandomSuffixLength = 4;

    [Header("Cannons")]
    public float cannonForce = 700;
    public float cannonRotationSpeed = 2;
    public float cannonTranslationSpeed = 0.5f;
    public float cannonYTranslationDistance = 4;
    public float cannonXTranslationDistance = 5;
    public float cannonBlinkSecs = 0.5f;
    public float cannonFixedSecs = 1;
    public float cannonFixedRotationAngle = 45;

    [Header("Cannon Spawning")]
    public int waveHeight = 10;
    public int minActiveRows = 20;
    public List<float> rowHeights = new List<float> { 1, 2 };
    public float yDistanceBetweenCannons = 3;
    public List<float> cannonXPositions = new List<float> { -2.5f, 0, 2.5f };

    [Header("Camera")]
    public Vector3 initialOffset = new Vector3(0, 3, 0);
    public float cameraSpeed = 0.02f;
    public float cannonCameraOffsetDecrement = 1.5f;
    public float cameraSpeedHeightSectionIncrement = 0.001f;

    [Header("Scores")]
    public int initialScoreMultiplier = 1;
    public int baseScore = 3;
    public float speedBonusCountdown = 0.6f;
    public int maxSpeedBonusScoreMultiplier = 3;
    public int obstacleScore = 100;
    public int chestScore = 1000;
    public float goldenHelmetBonusCountdown = 10;
    public int goldenHelmetScoreMultiplier = 3;
    public int leaderboardEntries = 10;

    [Header("Prizes")]
    public int playBasePrize = 100;
    public int playWavePrize = 10;
    public float playScorePrize = 0.05f;
    public int playAchievementPrize = 100;

    [Header("Collectables")]
    public float chestSpawningRatio = 20;
    public float tBombXTranslationSpeed = 0.15f;

    [Header("Monetization")]
    public int secsForContinue = 3;

    [Header("VFX")]
    public int scoreTextSecs = 2;
    public float verticalFallPanelSecs = 0.8f;
    public float comicStripDivisorPositionOffset = 1.8f;

    [Header("Ball")]
    public float ballRotationSpeed = 5;
    public float verticalFallWaitTime = 0.8f;

    [Header("Achievements")]
    public int achievementsMaxPriority = 10;
    /// <summary>
    /// Upper limit on the list AchievementsSystem.ActiveAchievements returns. The limit applies
    /// after that list keeps one locked achievement per type.
    /// </summary>
    public int maxActiveAchievements = 3;
    public float achievementNotificationTime = 2;
}
