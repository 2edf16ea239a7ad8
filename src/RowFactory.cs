/*
 * Builds the next Row above the latest one, which is the first element of previousRows. It sets
 * the index and height and picks a row type under rules about the rows below. It may then add a
 * collectable, and finally it creates the row's cannons and fills them through CannonFactory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RowFactory : BaseFactory
{
    public static Row GetRandomRow(Game game)
    {
        Row result = new Row();
        List<Row> previousRows = game.level.PreviousRows;
        result.index = previousRows.First().index + 1;
        result.yPosition = GetYPosition(previousRows);
        result.type = GetRowType(result.yPosition, previousRows);
        WaveSpawningData waveSpawningData = DataSystem.Instance.GetWaveSpawningDataByHeight(result.yPosition);
        // The first row of a wave, one spacing above the wave's initial height, gets no
        // collectable. With an initial height of 100 and a spacing of 5, the row at 105 is
        // skipped.
        if (result.yPosition != waveSpawningData.initialHeight + SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons)
        {
            SetCollectables(result, waveSpawningData, previousRows);
        }
        InitRowCannons(result.yPosition, game.level.play, previousRows, result);
        return result;
    }

    static RowType GetRowType(int yPosition, List<Row> previousRows)
    {
        RowType result = DataSystem.Instance.GetRandomRowType(yPosition);
        // In waves that mix row kinds, a one-cannon type is replaced when the row below is also
        // one-cannon or no previous row has rotation cannons. After a two-cannon row, a one-cannon
        // or X2RandomCannons type is replaced as well.
        if (!DataSystem.Instance.GetWaveSpawningDataByHeight(yPosition).HasOnlyOneCannonRows)
        {
            if (DataSystem.Instance.IsOneCannonRowType(result))
            {
                if (previousRows.First().IsOneCannonRow || !PreviousRowsHaveRotationCannons(previousRows))
                {
                    result = DataSystem.Instance.GetRandomNoOneCannonRowType(yPosition);
                }
            }
            if (result == RowType.X2RandomCannons || DataSystem.Instance.IsOneCannonRowType(result))
            {
                if (previousRows.First().IsTwoCannonRow)
                {
                    result = DataSystem.Instance.GetRandomNoOneOrTwoCannonRowType(yPosition);
                }
            }
        }
        return result;
    }

    static int GetYPosition(List<Row> previousRows)
    {
        // Height is the row below plus the spacing, truncated to an int: 20 plus 5.5 gives 25.
        return (int)(previousRows.First().yPosition + SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons);
    }

    static void SetCollectables(Row current, WaveSpawningData waveSpawningData, List<Row> previousRows)
    {
        if (!waveSpawningData.collectablesSpawningData.Any())
        {
            return;
        }
        int random = Utility.GetRandomPercentage();
        // The roll picks the entry with the smallest ratio at or above it. With ratios 10 and 30,
        // a roll of 20 gives the second type, and a roll above TotalCollectablesRatio gives none.
        if (random <= waveSpawningData.TotalCollectablesRatio)
        {
            CollectableType collectableType = waveSpawningData.collectablesSpawningData.Where(data => data.ratio >= random)
                                                                                        .OrderBy(data => data.ratio)
                                                                                        .FirstOrDefault().collectableType;
            // The same collectable type is not placed on two consecutive rows, and bombs are
            // removed from one-cannon rows.
            if (previousRows.FirstOrDefault().collectableType != collectableType)
            {
                current.collectableType = collectableType;
            }
            if (current.collectableType == CollectableType.Bomb && current.IsOneCannonRow)
            {
                current.collectableType = CollectableType.None;
            }
        }
    }

    static void InitRowCannons(int height, Play play, List<Row> previousRows, Row currentRow)
    {
        int count = DataSystem.Instance.GetRowSpawningDataByType(height, currentRow.type).cannons;
        // Every cannon is added before any is filled, because CannonFactory reads the row's cannon
        // count and each cannon's index within it.
        for (int i = 0; i < count; i++)
        {
            currentRow.cannons.Add(new Cannon());
        }
        currentRow.cannons.ToList().ForEach(cannon =>
        {
            cannon.Init(CannonFactory.GetRandomCannon(height, play, currentRow, previousRows, cannon));
        });
    }

    static bool PreviousRowsHaveRotationCannons(List<Row> previousRows)
    {
        return previousRows.Any(row => row.HasRotationCannons);
    }
}
