/*
 * Describes a message shown for a given time, with an optional icon and audio clip. Each instance
 * gets a fresh GUID id.
 */
using System;

[Serializable]
public class Notification : IEquatable<Notification>
{
    #region Fields

    public const float ActiveTime = 2f;

    public string id;

    public string content;

    public NotificationIconID iconID;

    public string audioClipID;

    public float activeTime;

    #endregion // Fields

    #region Builts

    public Notification(string content, float activeTime, NotificationIconID iconID = NotificationIconID.None)
    {
        id = System.Guid.NewGuid().ToString();

        this.content = content;

        this.activeTime = activeTime;

        this.iconID = iconID;
    }

    public Notification(string content, float activeTime, NotificationIconID iconID = NotificationIconID.None, string audioClipID = "")
        : this(content, activeTime, iconID)
    {
        this.audioClipID = audioClipID;
    }

    public bool HasAudioClip => !String.IsNullOrEmpty(audioClipID);

    #endregion // Builts

    public bool Equals(Notification other)
    {
        // Two notifications with the same text are still unequal, because each constructor call
        // draws a new GUID.
        return id.Equals(other.id);
    }
}
