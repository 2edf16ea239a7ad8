/// <summary>
/// Shifts the camera offset in proportion to how far each new row sits above the last row passed
/// in; the first call only records a baseline.
/// </summary>
public static class CameraOffsetSystem
{
    static Row previousRow;

    public static void Apply(Row row)
    {
        if (IsValidRow(row))
        {
            // A rise of two cannon spacings gives twice the configured decrement, truncated to an
            // int.
            int decrement = (int)((row.yPosition - previousRow.yPosition) * SingletonScriptableObject<Config>.Instance.cannonCameraOffsetDecrement / SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons);
            CameraController.Instance.DecreaseCurrentOffsetPosition(decrement);
        }

        previousRow = row;
    }

    public static bool IsValidRow(Row row) { return previousRow != null && row.yPosition > previousRow.yPosition; }
}
