/*
 * Event argument carrying a display name, set after construction through its public field.
 */
using System;

public class ConfirmButtonClickEventArgs : EventArgs
{
    #region Fields

    public string displayName;

    #endregion // Fields

    #region Builts

    public ConfirmButtonClickEventArgs() { }

    #endregion // Builts
}
