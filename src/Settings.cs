using System;
using UnityEngine;

/// <summary>
/// Game settings class
/// </summary>
[Serializable]
public class Settings
{
    #region Fields

    public bool sfxAreActive = true;

    public bool musicIsActive = true;

    #endregion // Fields
}
