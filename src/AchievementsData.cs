/*
 * Holds designer-edited achievement definitions in a Unity asset, split into score, height and
 * event lists, and looks them up by id. Single lookups search the lists in that fixed order, and
 * batch lookups call the single lookup once per id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class AchievementData
{
    public string id;
    public AchievementType type;
    public string displayName;
    public string value;
    /// <summary>
    /// The Inspector slider limits priority to 0 through 9, and new entries start at 1.
    /// </summary>
    [Range(0, 9)]public int priority = 1;
}

[CreateAssetMenu(fileName = "AchievementsData", menuName = "ScriptableObject/AchievementsData", order = 1)]
public class AchievementsData : ScriptableObject 
{
    public List<AchievementData> scoreAchievements;
    public List<AchievementData> heightAchievements;
    public List<AchievementData> eventAchievements;

    /// <summary>
    /// If the same id appears in more than one list, the score entry wins, then the height entry;
    /// an id found in no list returns null.
    /// </summary>
    public AchievementData GetAchievementDataByID(string id)
    {
        AchievementData data = null;
        data = scoreAchievements.FirstOrDefault(d => d.id == id);

        if(data != null)
            return data;

        data = heightAchievements.FirstOrDefault(d => d.id == id);

        if(data != null)
            return data;

        data = eventAchievements.FirstOrDefault(d => d.id == id);

        if(data != null)
            return data;

        return data;
    }

    /// <summary>
    /// An unknown id adds a null, so the result keeps the input's count and order.
    /// </summary>
    public List<AchievementData> GetAchievementsData(List<string> achievementsIDs)
    {
        List<AchievementData> achievementsData = new List<AchievementData>();

        achievementsIDs.ForEach(id => 
        {
            achievementsData.Add(GetAchievementDataByID(id));
        });

        return achievementsData;
    }

    public List<AchievementData> GetAchievementsData(List<Achievement> achievements)
    {
        List<AchievementData> achievementsData = new List<AchievementData>();

        achievements.ForEach(a => 
        {
            achievementsData.Add(GetAchievementDataByID(a.id));
        });

        return achievementsData;
    }
}
