/*
 * Event argument carrying the position at which a wall trigger was entered.
 */
using System;
using UnityEngine;

public class WallTriggerEnterEventArgs : EventArgs
{
    #region Fields

    public Vector3 position;

    #endregion // Fields

    #region Builts

    public WallTriggerEnterEventArgs() { }

    #endregion // Builts
}
