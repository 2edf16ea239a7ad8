/*
 * Per-session state: a play counter and whether the skin notification has been shown.
 */
using System;

[Serializable]
public class Session
{
    #region Fields

    public bool hasShownSkinNotification;
    
    public int playCount;

    #endregion // Fields
}
