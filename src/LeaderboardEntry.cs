/*
 * One leaderboard row: a rank, an account id, a stored display name and a score value.
 */
using System;

[Serializable]
public class LeaderboardEntry
{
    #region Fields

    public int position;

    public string playFabID;

    public string displayName;

    public float value;

    #endregion // Fields

    #region Builts

    public LeaderboardEntry(int position, string playFabID, string displayName, float value)
    {
        this.position = position;

        this.playFabID = playFabID;

        this.displayName = displayName;

        this.value = value;
    }

    #endregion

    #region Properties

    #region Non Static

    /// <summary>
    /// Strips the random digit suffix that SetDisplayName appends. With a suffix length of 4,
    /// "Ace1234" shows as "Ace". A stored name shorter than the suffix length makes Remove throw.
    /// </summary>
    public string DisplayName => displayName.Remove(displayName.Length - Config.Instance.displayNameRandomSuffixLength);

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static
    public void SetDisplayName(string displayName, bool addSuffix = true)
    {
        this.displayName = displayName;

        if (addSuffix)
        {
            for (int i = 0; i < Config.Instance.displayNameRandomSuffixLength; i++)
            {
                // The integer overload of Range excludes its upper bound, so each appended digit
                // is 0 to 8.
                this.displayName += UnityEngine.Random.Range(0, 9);
            }
        }
    }
    #endregion // Non Static

    #endregion // Methods
}
