/// <summary>
/// Ties a row type to its cannon count; XTranslationCannon rows never count as one-cannon rows.
/// </summary>
[System.Serializable]
public class RowData {

    public RowType type;
    public int cannonsAmount;

    public bool IsOneCannonRow {
        get { return cannonsAmount == 1 && type != RowType.XTranslationCannon; }
    }

    public bool IsTwoCannonRow {
        get { return cannonsAmount == 2; }
    }
}
