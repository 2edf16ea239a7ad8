/*
 * Fills in a Cannon that its row already holds: its index, x slot, y, type, row type, an optional
 * angle and a random sign. Every choice reads the config's x slots and DataSystem spawning data
 * for the height. Each choice is compared against the current row and previousRows, whose first
 * element is treated as the row directly below. Position is chosen before type, because the type
 * checks read the cannon's x position. Types are drawn at random and drawn again while a rule
 * rejects them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CannonFactory : BaseFactory
{
    public static Cannon GetRandomCannon(int height, Play play, Row currentRow, List<Row> previousRows, Cannon cannon)
    {
        // Indices continue from the last cannon of the latest row, offset by position in this row:
        // with a last index of 7, the second cannon here gets 7 + 1 + 1 = 9.
        cannon.index = previousRows.First().cannons.Last().index + 1 + currentRow.cannons.IndexOf(cannon);
        cannon.xPosition = GetXPosition(height, play, currentRow, previousRows, cannon);
        cannon.yPosition = currentRow.yPosition;
        cannon.cannonType = GetCannonType(height, play, currentRow, previousRows, cannon);
        cannon.rowType = currentRow.type;
        if (DataSystem.Instance.IsRotationCannon(cannon))
        {
            cannon.SetAngle();
        }
        // Random.Range with ints excludes the upper bound, so this picks -1 or 1.
        cannon.sign = (new[] { -1, 1 })[Random.Range(0, 2)];
        return cannon;
    }

    static float GetXPosition(int height, Play play, Row currentRow, List<Row> previousRows, Cannon currentCannon)
    {
        List<float> possibleCannonXPositions = SingletonScriptableObject<Config>.Instance.cannonXPositions;
        Row previousRow = previousRows.First();
        float xPosition = possibleCannonXPositions[1];
        // A single cannon sits on slot 1. In an XTranslationCannon row it takes slot 0 or slot 1
        // at random.
        if (currentRow.cannons.Count == 1)
        {
            xPosition = SingletonScriptableObject<Config>.Instance.cannonXPositions[1];
            if(currentRow.type == RowType.XTranslationCannon)
            {
                xPosition = (new[] { SingletonScriptableObject<Config>.Instance.cannonXPositions[0], SingletonScriptableObject<Config>.Instance.cannonXPositions[1] })[Random.Range(0, 2)];
            }
        }
        if (currentRow.cannons.Count == 2)
        {
            xPosition = possibleCannonXPositions[Random.Range(0, possibleCannonXPositions.Count)];
            // Above a row with a single cannon, both cannons start on that cannon's x. The loop
            // below then redraws while another cannon in this row already holds the same x.
            if (previousRow.cannons.Count == 1)
            {
                xPosition = previousRow.cannons[0].xPosition;
            }
            while (currentRow.cannons.Any(cannon => cannon.xPosition == xPosition && cannon != currentCannon))
            {
                List<float> optionsWithNonRepeatedValues = possibleCannonXPositions
                                                    .Where(pos => currentRow.cannons
                                                        .Any(cannon => cannon.xPosition != pos && cannon != currentCannon))
                                                    .ToList();
                xPosition = optionsWithNonRepeatedValues[Random.Range(0, optionsWithNonRepeatedValues.Count)];
            }
        }
        if (currentRow.cannons.Count == 3)
        {
            // With three cannons, each takes the slot matching its position in the row: position 0
            // gets slot 0, and so on.
            xPosition = possibleCannonXPositions[currentRow.cannons.IndexOf(currentCannon)];
        }
        WaveSpawningData waveSpawningData = DataSystem.Instance.GetWaveSpawningDataByHeight(height);
        // When the wave for this height defines exactly one row kind and that kind has at most one
        // cannon, the chosen slot is replaced by a random one.
        if (waveSpawningData.rowsSpawningData.Count() == 1)
        {
            if (!waveSpawningData.rowsSpawningData.Any(row => row.cannons > 1))
            {
                xPosition = SingletonScriptableObject<Config>.Instance.cannonXPositions[Random.Range(0, SingletonScriptableObject<Config>.Instance.cannonXPositions.Count())];
            }
        }
        return xPosition;
    }

    static CannonType GetCannonType(int height, Play play, Row currentRow, List<Row> previousRows, Cannon currentCannon)
    {
        CannonType cannonType = GetRowRandomCannonType(height, currentRow.type);
        // An obstacle is redrawn when no previous row has a rotation cannon at this cannon's x
        // position.
        while (cannonType == CannonType.Obstacle && PreviousRowsHaveNoRotationCannonInXPosition(previousRows, currentCannon))
        {
            cannonType = GetRowRandomCannonType(height, currentRow.type);
        }
        // An obstacle is also redrawn while the row counts as full of obstacles.
        while (cannonType == CannonType.Obstacle && CurrentRowIsFullOfObstacles(currentRow))
        {
            cannonType = GetRowRandomCannonType(height, currentRow.type);
        }
        // An obstacle is also redrawn when this row already has one and the row below has more
        // than one.
        while (cannonType == CannonType.Obstacle && currentRow.Obstacles.Any() && previousRows.FirstOrDefault().Obstacles.Count > 1)
        {
            cannonType = GetRowRandomCannonType(height, currentRow.type);   
        }
        // In a two-cannon row that already has an obstacle, the cannon is redrawn until it is a
        // rotation type.
        while (DataSystem.Instance.GetRowDataByRowType(currentRow.type).IsTwoCannonRow && currentRow.Obstacles.Any() && !DataSystem.Instance.IsRotationCannon(cannonType))
        {
            cannonType = GetRowRandomCannonType(height, currentRow.type);
        }
        return cannonType;
    }

    static CannonType GetRowRandomCannonType(int height, RowType rowType)
    {
        // Priorities act as cumulative thresholds. With entries at 30 and 100, a roll of 45 skips
        // the first entry and returns the second type.
        int priority = Utility.GetRandomPercentage();
        return DataSystem.Instance.GetRowSpawningDataByType(height, rowType).cannonSpawningData
                                  .FirstOrDefault(data => data.priority >= priority).type;
    }

    static bool PreviousRowsHaveNoRotationCannonInXPosition(List<Row> previousRows, Cannon currentCannon)
    {
        bool result = true;
        previousRows.ToList().ForEach(row =>
        {
            row.cannons.ForEach(cannon =>
            {
                if(currentCannon.xPosition == cannon.xPosition && DataSystem.Instance.IsRotationCannon(cannon.cannonType))
                {
                    result = false;
                }
            });
        });
        return result;
    }

    static bool CurrentRowIsFullOfObstacles(Row currentRow)
    {
        // Compares the obstacle count with the cannon count minus one. Three cannons with two
        // obstacles gives true. A one-cannon row with no obstacle gives 0 == 0, which is also
        // true.
        return currentRow.cannons.Where(cannon => cannon.cannonType == CannonType.Obstacle).Count() == currentRow.cannons.Count() - 1;
    }
}
