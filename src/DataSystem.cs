/*
 * Holds the game's spawning and content data in an asset loaded lazily from Resources under
 * "DataSystem". Its queries find the wave for a given height and pick row types by weighted random
 * draw, using priorities as cumulative thresholds. The wave list is always read through Instance,
 * while row data and content are read from the asset's own fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class CollectableSpawningData {

    public CollectableType collectableType;
    public int ratio;
}

[System.Serializable]
public class Content {

    public ContentID id;
    public string title, body;
}

[CreateAssetMenu(fileName = "DataSystem", menuName = "ScriptableObject/DataSystem", order = 1)]
public class DataSystem : ScriptableObject {

    /// <summary>
    /// A public static field that caches the first successful load made by Instance.
    /// </summary>
    public static DataSystem instance;

    public List<Row> initialRows;

    public List<RowData> rowsData;

    public List<WaveSpawningData> wavesSpawningData;

    public List<Content> content;

    public AchievementsData achievementsData;

    public static DataSystem Instance {
        get {
            if (instance == null) {
                // When the load yields no DataSystem, instance stays null and every later access
                // tries loading again.
                instance = Resources.Load("DataSystem") as DataSystem;
            }

            return instance;
        }
    }

    public WaveSpawningData GetWaveSpawningDataByHeight(int height) {

        // Takes the last wave in list order whose initialHeight is strictly below height. With
        // start heights 0, 50 and 100, height 50 gives the wave starting at 0, and height 0 gives
        // null.
        WaveSpawningData waveData = (from data in Instance.wavesSpawningData where height > data.initialHeight select data).LastOrDefault();
        return waveData;
    }

    public WaveSpawningData GetPreviousWaveSpawningDataByHeight(int height) {

        // Same filter, but it picks the highest initialHeight whatever the list order.
        WaveSpawningData waveData = (from data in Instance.wavesSpawningData where height > data.initialHeight orderby data.initialHeight descending select data).FirstOrDefault();
        return waveData;
    }

    public WaveSpawningData GetNextWaveSpawningData(int height) {

        WaveSpawningData currentWave = GetWaveSpawningDataByHeight(height);
        // When no wave matches, IndexOf(null) is -1, so the index becomes 0 and the first wave is
        // returned.
        int currentWaveIndex = Instance.wavesSpawningData.IndexOf(currentWave) + 1;

        if (Instance.wavesSpawningData.Count > currentWaveIndex) {
            return Instance.wavesSpawningData[currentWaveIndex];
        }

        return null;
    }

    public RowType GetRandomRowType(int height) {

        var priority = Utility.GetRandomPercentage();

        // Picks the first entry whose priority exceeds the roll, so priorities act as cumulative
        // thresholds in list order. For example, with priorities 30, 70 and 100, a roll of 45
        // picks the second entry.
        RowType rowType = (from data in GetWaveSpawningDataByHeight(height).rowsSpawningData where data.priority > priority select data).FirstOrDefault().type;

        return rowType;
    }

    public RowType GetRandomNoOneCannonRowType(int height) {

        var rows = (from data in Instance.GetWaveSpawningDataByHeight(height).rowsSpawningData where !Instance.IsOneCannonRowType(data.type) select data).ToList();

        // The int overload of Random.Range excludes its maximum, so a top priority of 80 rolls
        // 0–79 and that entry can always qualify.
        var priority = Random.Range(0, (from row in rows orderby row.priority descending select row).First().priority);

        RowType rowType = (from data in rows where data.priority > priority select data).FirstOrDefault().type;

        return rowType;
    }

    public RowType GetRandomNoOneOrTwoCannonRowType(int height) {

        // Also removes X2RandomCannons, on top of the one-cannon types.
        var rows = (from data in Instance.GetWaveSpawningDataByHeight(height).rowsSpawningData where !Instance.IsOneCannonRowType(data.type) && data.type != RowType.X2RandomCannons select data).ToList();

        var priority = Random.Range(0, (from row in rows orderby row.priority descending select row).First().priority);

        RowType rowType = (from data in rows where data.priority > priority select data).FirstOrDefault().type;

        return rowType;
    }

    public RowSpawningData GetRowSpawningDataByType(int height, RowType rowType) {
        return (from data in GetWaveSpawningDataByHeight(height).rowsSpawningData where data.type == rowType select data).FirstOrDefault();
    }

    public RowData GetRowDataByRowType(RowType rowType) {
        return (from data in rowsData where data.type == rowType select data).FirstOrDefault();
    }

    public bool IsOneCannonRowType(RowType rowType) {

        if (rowType == RowType.None) {
            return false;
        }

        // None returns before any lookup; every other type needs a matching entry in rowsData.
        return GetRowDataByRowType(rowType).IsOneCannonRow;
    }

    public Content GetContentByID(ContentID contentID) {
        return (from c in content where c.id == contentID select c).FirstOrDefault();
    }

    public bool IsRotationCannon(Cannon cannon) {
        return IsRotationCannon(cannon.cannonType);
    }

    /// <summary>
    /// Fixed and XTranslation cannons also count as rotation cannons here.
    /// </summary>
    public bool IsRotationCannon(CannonType cannonType) {

        switch (cannonType) {
            case CannonType.Rotation:
            case CannonType.Rotation360:
            case CannonType.XTranslation:
            case CannonType.Fixed:
                return true;

            default:
                return false;
        }
    }
}
