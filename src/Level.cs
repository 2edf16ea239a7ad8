/*
 * Owns the current play and the list of rows the level is made of. Init resets the play and then
 * rebuilds the rows. It first copies the configured initial rows, then fills the rest up to the
 * minimum active row count with random rows from the factory. Rows and cannons are found by linear
 * search.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Level
{
    #region Fields

    public Play play = new Play();

    // lists
    public List<Row> rows = new List<Row>();

    #endregion // Fields

    #region Properties

    #region Non Static

    public Row HighestRow => rows.OrderByDescending(row => (row.yPosition)).FirstOrDefault();

    public Row LowestRow => rows.OrderBy(row => (row.yPosition)).FirstOrDefault();

    public List<Row> ActiveRows => rows.Where(row => row.isActive).ToList();

    /// <summary>
    /// Takes the last two rows in list order, not by height. The list needs at least two rows, or
    /// the indexing throws.
    /// </summary>
    public List<Row> PreviousRows => new List<Row>()
        {
            rows[rows.Count - 1],
            rows[rows.Count - 2]
        };

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static
    public void Init(Game game)
    {
        play.Init(game);

        InitRows(game);
    }

    [CanBeNull]
    public Row GetRowByCannonIndex(int index)
    {
        // Searches the Cannons property, which leaves out obstacles and chests, so their indices
        // are never found here.
        return rows.FirstOrDefault(row => row.Cannons.Any(c => (c.index == index)));
    }

    [CanBeNull]
    public Cannon GetCannonByIndex(int index)
    {
        Row row = GetRowByCannonIndex(index);

        if (row == null)
        {
            return null;
        }

        // Searches all cannons of the matched row; this is reached only for an index that belongs
        // to a non-obstacle cannon.
        return row.cannons.FirstOrDefault(c => (c.index == index));
    }

    #endregion // Non Static

    #region Helpers

    private void InitRows(Game game)
    {
        rows.Clear();

        for (int i = 0; i < Config.Instance.minActiveRows; i++)
        {
            if (DataSystem.Instance.initialRows.Count > i)
            {
                Row row = new Row();
                // Row.Init builds new Cannon objects, so play works on copies rather than on the
                // configured rows' cannons.
                row.Init(DataSystem.Instance.initialRows[i]);

                rows.Add(row);
            }
            else
            {
                Row newRow = RowFactory.GetRandomRow(game);

                rows.Add(newRow); 
            }
        }
    }

    #endregion // Helpers

    #endregion // Methods
}
