/*
 * Queues notifications and shows them one at a time in an animated panel, with a text, an optional
 * icon and an optional sound. Show only adds to the list. Update starts the first queued item
 * whenever the panel is hidden. Each shown item removes itself from the list when it hides, and
 * this lets the next one start. Reset clears the pending list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanelController : BaseMonoBehaviour {
    [SerializeField]
    private PositionPanelBehaviour contentPanelBehaviour;
    [SerializeField]
    private Text contentText;
    [SerializeField]
    private AnimationData showAnimationData;
    [SerializeField]
    private AnimationData hideAnimationData;
    [SerializeField]
    private List<GameObject> icons;
    
    private Notification currentNotification;

    public List<Notification> notifications = new List<Notification>();

    /// <summary>
    /// Active means the content panel is active in the hierarchy, not this component's own object.
    /// </summary>
    public override bool IsActive{ get { return contentPanelBehaviour.gameObject.activeInHierarchy; }}

    void Update() {
        // Runs every frame, so a new item starts as soon as the panel goes inactive and the list
        // is non-empty.
        if(!IsActive && notifications.Any()) {
            // Stops leftover show or hide routines before starting the next item.
            StopAllCoroutines();
            currentNotification = notifications.FirstOrDefault();
            StartCoroutine(ShowRoutine(currentNotification));
        }
    }

    public override void Init() {
        contentPanelBehaviour.gameObject.SetActive(false);
        HideIcons();
    }

    public void Show(Notification notification) {
        notifications.Add(notification);
    }

    public void Show(AchievementData achievementData) {
        notifications.Add(new Notification(achievementData.displayName, Config.Instance.achievementNotificationTime, NotificationIconID.Check));
    }

    public override void Hide() {
        // While the panel is visible this animates out. Otherwise it just deactivates the panel
        // and drops the current item from the list.
        if(IsActive) {
            StartCoroutine(HideRoutine());
        } else {
            contentPanelBehaviour.gameObject.SetActive(false);
            notifications.Remove(currentNotification);
        }
    }

    public void Reset() {
        notifications.Clear();
    }

    public IEnumerator ShowRoutine(Notification notification) {
        contentText.text = notification.content.ToUpper();
        contentPanelBehaviour.Show(showAnimationData);
        SetIconActive(notification.iconID);
        if(notification.HasAudioClip) {
            AudioSystem.Instance.Play(notification.audioClipID, AudioLayer.UI, false);
        }
        // Each item stays on screen for its own activeTime before it hides.
        yield return new WaitForSeconds(notification.activeTime);
        if(IsActive) {
            Hide();
        }
    }

    public IEnumerator HideRoutine() {
        notifications.Remove(currentNotification);
        contentPanelBehaviour.Hide(hideAnimationData);
        // Icons are cleared only after twice the hide animation time, so they stay visible while
        // the panel slides out.
        yield return new WaitForSeconds(hideAnimationData.time * 2f);
        HideIcons();
    }

    private void SetIconActive(NotificationIconID id) {
        HideIcons();
        if(id != NotificationIconID.None) {
            // The icon is picked by the enum's integer value, so the icons list order must match
            // NotificationIconID.
            icons[(int)id].SetActive(true);
        }
    }

    private void HideIcons() {
        icons.ForEach(i => i.SetActive(false));
    }
}
