/*
 * Holds one cannon's placement and swing range within a row. Init copies another cannon's layout,
 * including its angles and start angle, and marks the copy active. SetAngle picks the swing range
 * from the cannon's x position, matched exactly against the configured column positions. The row
 * type can then override that choice, and the 360-degree rotation type overrides it last. It
 * stores the range and draws a random start angle within it.
 */
using JetBrains.Annotations;
using System;

[Serializable]
public class Cannon
{
    #region Fields

    public int index;

    public CannonType cannonType;

    public RowType rowType;

    public float yPosition;

    public float xPosition;

    public float[] angles;

    public bool isActive;

    public int sign;

    public float currentAngle;

    #endregion // Fields

    #region Builts

    public Cannon()
    {
    }

    public void Init(Cannon cannon)
    {
        index = cannon.index;

        cannonType = cannon.cannonType;

        rowType = cannon.rowType;

        yPosition = cannon.yPosition;

        xPosition = cannon.xPosition;

        // The array is shared with the source cannon rather than duplicated, so changing its
        // elements affects both cannons.
        angles = cannon.angles;

        isActive = true;

        sign = cannon.sign;

        // Keeps the start angle that SetAngle picked for the source cannon.
        currentAngle = cannon.currentAngle;
    }

    #endregion // Builts

    #region Methods

    #region Non Static

    public void SetAngle()
    {
        // If the x position matches no configured column and the cannon is not a 360-degree type,
        // the array stays empty and the overload's index access throws.
        float[] angles = new float[0];

        if (xPosition == Config.Instance.cannonXPositions[0])
        {
            angles = new float[] { 0, 90f };
        }

        if (xPosition == Config.Instance.cannonXPositions[1])
        {
            if (rowType == RowType.X3RandomCannons || rowType == RowType.X2RandomCannons)
            {
                angles = new float[] { 90f, 90f };
            }
            else
            {
                angles = new float[] { 45f, 45f };
            }
        }

        if (xPosition == Config.Instance.cannonXPositions[2])
        {
            angles = new float[] { 90f, 0 };
        }

        // Checked last so that a 360-degree cannon overrides whatever its column chose.
        if (cannonType == CannonType.Rotation360)
        {
            angles = new float[] { 0, 360f };
        }

        SetAngle(angles);
    }

    /// <summary>
    /// The second element is negated, as the states swing between -angles[1] and angles[0]. For
    /// example, {0, 90} gives a start angle from -90 to 0, and {45, 45} gives one from -45 to 45.
    /// </summary>
    public void SetAngle(float[] angles)
    {
        this.angles = angles;

        currentAngle = UnityEngine.Random.Range(-angles[1], angles[0]);
    }

    #endregion // Non Static

    #endregion // Methods
}
