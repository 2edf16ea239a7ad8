using System;
using UnityEngine;

public class BaseFactory
{
    protected const int TOTAL_COUNT = 10;

    /// <summary>
    /// Runs action until condition holds, at most TOTAL_COUNT (10) times, and logs an exception if
    /// it still does not hold after that.
    /// </summary>
    protected static void DoWhile(Action action, Func<bool> condition)
    {
        int count = 0;
        while (!condition() && count < TOTAL_COUNT)
        {
            action();
            count++;
        }
        if (count >= TOTAL_COUNT && !condition())
        {
            Debug.LogException(new Exception("TryTo Fail!"));
        }
    }
}
