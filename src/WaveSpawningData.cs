/*
 * Spawning settings for one wave: start height, display name, row and collectable spawn data, and
 * chest ratio. Lookups by row or collectable type return null when no entry matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "WaveSpawningData", menuName = "ScriptableObject/WaveSpawningData", order = 1)]
public class WaveSpawningData : ScriptableObject, IEquatable<WaveSpawningData>
{
    /// <summary>
    /// True when no row entry has more than one cannon, including when the list is empty.
    /// </summary>
    public bool HasOnlyOneCannonRows { get { return !rowsSpawningData.Any(data => data.cannons > 1); } }
    /// <summary>
    /// Takes the largest single ratio, not the sum of all ratios.
    /// </summary>
    public int TotalCollectablesRatio { get { return collectablesSpawningData.OrderByDescending(data => data.ratio).FirstOrDefault().ratio; } }
    public int initialHeight;
    public string displayName;
    public List<RowSpawningData> rowsSpawningData;
    public List<CollectableSpawningData> collectablesSpawningData;
    public int chestSpawningRatio;

    public RowSpawningData GetRowSpawningDataByRowType(RowType rowType)
    {
        return rowsSpawningData.FirstOrDefault(data => data.type == rowType);
    }

    public CollectableSpawningData GetCollectableSpawningDataByCollectableType(CollectableType collectableType)
    {
        return collectablesSpawningData.FirstOrDefault(data => data.collectableType == collectableType);
    }

    public bool Equals(WaveSpawningData other)
    {
        // Two waves count as equal when their initial heights match, whatever their other
        // settings.
        return initialHeight == other.initialHeight;
    }
}
