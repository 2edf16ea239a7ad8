/*
 * Describes a drag gesture by its press and current screen positions, and derives from them the
 * offset between them, that offset clamped to half the screen size, a signed angle and the
 * dominant direction.
 */
using UnityEngine;

[System.Serializable]
public class DragData
{
    /// <summary>
    /// Screen.width is an int, so the halving truncates: a width of 1081 gives 540. The value is
    /// read once, when the class is first used.
    /// </summary>
    public static float MAX_X_DRAG = Screen.width / 2;
    public static float MAX_Y_DRAG = Screen.height / 2;

    public DragData(Vector2 initialPosition, Vector2 currentPosition)
    {
        this.initialPosition = initialPosition;
        this.currentPosition = currentPosition;
    }

    public Vector2 Distance
    {
        get
        {
            // Press minus current, so moving the pointer right or up yields negative components.
            return this.initialPosition - this.currentPosition;
        }
    }
    public float ClampedXDistance
    {
        get
        {
            return this.Distance.x.Clamp(-MAX_X_DRAG, MAX_X_DRAG);
        }
    }
    public float ClampedYDistance
    {
        get
        {
            return this.Distance.y.Clamp(-MAX_Y_DRAG, MAX_Y_DRAG);
        }
    }

    public float Angle
    {
        get
        {
            // Angle between the two positions taken as vectors from the screen origin, not the
            // angle of the drag path itself.
            return Vector2.SignedAngle(this.initialPosition, this.currentPosition);
        }
    }
    public Direction Direction
    {
        get
        {
            // A zero offset normalizes to zero, so an unmoved drag falls through to Down.
            Vector3 normalizedDistance = this.Distance.normalized;

            if (Mathf.Abs(normalizedDistance.x) > Mathf.Abs(normalizedDistance.y))
            {
                // The sign follows Distance: a pointer moved 100 right and 20 up gives (-100,
                // -20), hence Left.
                return normalizedDistance.x > 0 ? Direction.Right : Direction.Left;
            }
            return normalizedDistance.y > 0 ? Direction.Up : Direction.Down;
        }
    }


    Vector2 initialPosition;
    Vector2 currentPosition;
}
