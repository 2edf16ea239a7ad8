using System;
using System.Collections.Generic;

/// <summary>
/// Class representing player account with account id, display name, create date and account state;
/// similar to PlayFab user class.
/// </summary>
[Serializable]
public class User
{
    #region Fields

    public UserState state;

    public string playFabId;

    public DateTime created;

    public string displayName;

    #endregion // Fields

    #region Builts

    public User() { }

    public User(string playFabId, DateTime created, string displayName)
    {
        this.playFabId = playFabId;

        this.created = created;

        this.displayName = displayName;
    }

    #endregion

    #region Properties

    #region Non Static

    public string DisplayName
    {
        get 
        {
            // Falls back to the guest name when no name is set. Otherwise it drops the suffix, and
            // a name shorter than the suffix throws.
            return string.IsNullOrEmpty(displayName) ? Config.Instance.guestDisplayName : displayName.Remove(displayName.Length - Config.Instance.displayNameRandomSuffixLength);
        }
    }

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static

    public void SetDisplayName(string displayName, bool addSuffix = true)
    {
        // An emptied name becomes the guest name, which then gets its suffix like any other.
        this.displayName = string.IsNullOrEmpty(displayName) ? Config.Instance.guestDisplayName : displayName;

        if (addSuffix)
        {
            for (int i = 0; i < Config.Instance.displayNameRandomSuffixLength; i++)
            {
                // The digits are 0 to 8, because the int Range excludes 9.
                this.displayName += UnityEngine.Random.Range(0, 9);
            }
        }
    }

    #endregion // Non Static

    #endregion // Methods
}
