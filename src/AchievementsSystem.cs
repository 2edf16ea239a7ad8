/*
 * Builds achievement objects from the score, height and event data lists, then checks the locked
 * ones every 0.1 seconds and raises a static unlocked event for each whose condition holds. An
 * achievement counts as locked while the player data has no record for its id. This class never
 * writes that record, so a met condition raises the event again on each tick until the record
 * exists. Init must run before the properties are read, because it sets playerData and the
 * achievements list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class PlayerAchievementData {

    public string id;
    public string timestamp;

    public PlayerAchievementData(string id, string timestamp) {

        this.id = id;
        this.timestamp = timestamp;
    }
}

public class AchievementsSystem : SingletonMonoBehaviour<AchievementsSystem> {

    /// <summary>
    /// Starting with an empty handler lets the event be raised without a null check, even when
    /// nobody has subscribed.
    /// </summary>
    public static event EventHandler<AchievementUnlockedEventArgs> AchievementUnlockedEvent = (object sender, AchievementUnlockedEventArgs args) => { };

    public List<Achievement> achievements;

    [SerializeField] public PlayerData playerData;

    public List<Achievement> LockedAchievements {
        // Rebuilt on every read, so each access queries the player data once per achievement.
        get { return achievements.Where((Achievement achievement) => playerData.GetAchievementDataByID(achievement.id) == null).ToList(); }
    }

    public List<Achievement> ActiveAchievements {
        get {

            List<Achievement> activeAchievements = new List<Achievement>();

            // Ascending order, so lower priority numbers come first. OrderBy is stable, so equal
            // priorities keep the order set by Init.
            activeAchievements = LockedAchievements.OrderBy((Achievement a) => DataSystem.Instance.achievementsData.GetAchievementDataByID(a.id).priority).ToList();

            List<Achievement> typeAchievements = new List<Achievement>();
            // Keeps only the first achievement of each type in priority order. For example, Score
            // achievements with priorities 1 and 4 leave only the priority-1 one.
            activeAchievements.ForEach((Achievement a) => {

                if (!typeAchievements.Any((Achievement ach) => ach.type == a.type)) {
                    typeAchievements.Add(a);
                }
            });

            // With five types still locked and a cap of 3, the result is the first three types by
            // priority.
            if (typeAchievements.Count > Config.Instance.maxActiveAchievements) {
                return typeAchievements.Take(Config.Instance.maxActiveAchievements).ToList();
            }

            return typeAchievements;
        }
    }

    public float Progress {
        get { return ((float)playerData.achievementsData.Count()).Map(0, achievements.Count, 0, 100); }
    }

    public void Init(Game game) {

        achievements = new List<Achievement>();

        playerData = game.player.data;

        // The lists are added in the order score, height, event, which decides ties in
        // ActiveAchievements.
        DataSystem.Instance.achievementsData.scoreAchievements.ForEach((AchievementData data) => InitAchievement(data, game));

        DataSystem.Instance.achievementsData.heightAchievements.ForEach((AchievementData data) => InitAchievement(data, game));

        DataSystem.Instance.achievementsData.eventAchievements.ForEach((AchievementData data) => InitAchievement(data, game));

        // Stopping first means a repeated Init leaves a single polling loop running, not two.
        this.StopAllCoroutines();
        this.StartCoroutine(UpdateRoutine());
    }

    private void InitAchievement(AchievementData data, Game game) {

        // A type with no case here gets no achievement object, so it can never be raised.
        switch (data.type) {

            case AchievementType.Score:
                achievements.Add(new ScoreAchievement(data, game));
                break;

            case AchievementType.Height:
                achievements.Add(new HeightAchievement(data, game));
                break;

            case AchievementType.GoldenHelmet:
                achievements.Add(new GoldenHelmetAchievement(data, game));
                break;

            case AchievementType.SpeedBonus:
                achievements.Add(new SpeedBonusAchievement(data, game));
                break;

            case AchievementType.RowJump:
                achievements.Add(new RowJumpAchievement(data, game));
                break;

            case AchievementType.OffTheWall:
                achievements.Add(new OffTheWallAchievement(data, game));
                break;

            case AchievementType.Key:
                achievements.Add(new KeyAchievement(data, game));
                break;

            case AchievementType.Chest:
                achievements.Add(new ChestAchievement(data, game));
                break;
        }
    }

    private IEnumerator UpdateRoutine() {

        // Once IsActive is false the loop ends, and only another Init starts a new one.
        while (IsActive) {

            yield return new WaitForSeconds(0.1f);

            // Each mention of LockedAchievements builds a fresh list, so this check and the
            // ForEach below query the player data separately.
            if (LockedAchievements != null && LockedAchievements.Any()) {

                LockedAchievements.ForEach((Achievement achievement) => {

                    if (achievement.condition()) {
                        // Only the id is passed, and the sender is null.
                        AchievementUnlockedEvent(null, new AchievementUnlockedEventArgs(achievement.id));
                    }
                });
            }
        }
    }
}
