/*
 * Event argument carrying the direction chosen by a skin select button.
 */
using System;

public class SkinSelectButtonClickEventArgs : EventArgs
{
    #region Fields

    public Direction direction;

    #endregion // Fields

    #region Builts

    public SkinSelectButtonClickEventArgs() { }

    #endregion // Builts
}
