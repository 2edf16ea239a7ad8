/*
 * Small random helpers built on Unity's Random.
 */
using UnityEngine;

public static class Utility
    {
    #region Methods

    #region Static

    public static int GetRandomPercentage()
    {
        // The integer range excludes 100, so results run from 0 to 99.
        return Random.Range(0, 100);
    }

    public static int GetRandomSign()
    {
        // Maps 0 or 1 to -1 or 1.
        return Random.Range(0, 2) * 2 - 1;
    }

    public static Vector3 GetRandomVector3(float value)
    {
        return new Vector3(Random.Range(-value, value), Random.Range(-value, value), Random.Range(-value, value));
    }
    #endregion // Static
    #endregion // Methods
}
