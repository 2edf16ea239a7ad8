/*
 * Drives a pop-up with a close button and a yes button. Init wires both buttons once: each runs
 * its stored callback, if any, and then hides the pop-up. Show fills the text and callbacks
 * according to the pop-up type. Hide clears both callbacks, so each showing must supply its own,
 * and a callback does not carry over into the next showing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopUpController : BaseMonoBehaviour
{
    #region Fields

    #region Inspector

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private TextMeshProUGUI contentText;

    [SerializeField]
    private Button yesButton;

    #endregion // Inspector

    #region Non Inspector

    private Action onYesButtonClick;

    private Action onNoButtonClick;

    #endregion // Non Inspector

    #endregion // Fields

    #region Methods

    #region Non Static

    public override void Init()
    {
        base.Init();

        // The close button serves as the "no" answer.
        closeButton.onClick.AddListener(() =>
        {
            if (onNoButtonClick != null)
            {
                onNoButtonClick();
            }

            Hide();
        });

        yesButton.onClick.AddListener(() =>
        {
            if (onYesButtonClick != null)
            {
                onYesButtonClick();
            }

            Hide();
        });
    }

    public void Show(PopUpData popUpData)
    {
        base.Show();

        switch (popUpData.type)
        {
            case PopUpType.Info:
                // Info sets only the yes callback and label; the content text and close button
                // keep whatever the previous showing left.
                onYesButtonClick = popUpData.yesButtonData.onClick;

                // The label is looked up as a legacy UI Text under the button. The pop-up data
                // must carry yes button data here, or this line throws.
                yesButton.GetComponentInChildren<Text>().text = popUpData.yesButtonData.text;
                break;

            case PopUpType.Yes:
                contentText.text = popUpData.content;
                onYesButtonClick = popUpData.yesButtonData.onClick;

                yesButton.GetComponentInChildren<Text>().text = popUpData.yesButtonData.text;

                // The no-callback is taken over only when the pop-up data carries one.
                if (popUpData.noButtonData != null && popUpData.noButtonData.onClick != null)
                {
                    onNoButtonClick = popUpData.noButtonData.onClick;
                }

                closeButton.SetActive(true);
                break;

            // YesNo changes nothing beyond showing the pop-up.
            case PopUpType.YesNo:
                break;

            case PopUpType.YesOrYes:
                contentText.text = popUpData.content;

                onYesButtonClick = popUpData.yesButtonData.onClick;

                yesButton.GetComponentInChildren<Text>().text = popUpData.yesButtonData.text;

                // Hiding the close button leaves "yes" as the only way out.
                closeButton.SetActive(false);
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Cleared on every hide so that a later showing never fires a stale callback.
        onYesButtonClick = null;

        onNoButtonClick = null;
    }

    #endregion // Non Static

    #endregion // Methods
}

[Serializable]
public class PopUpData
{
    #region Fields

    public PopUpType type;

    public string content;

    public PopUpButtonData yesButtonData;

    public PopUpButtonData noButtonData;

    #endregion // Fields

    #region Builts

    public PopUpData(PopUpType type, string content)
    {
        this.type = type;

        this.content = content;
    }

    public PopUpData(PopUpType type, string content, PopUpButtonData yesButtonData)
        : this(type, content)
    {
        this.yesButtonData = yesButtonData;
    }

    public PopUpData(PopUpType type, string content, PopUpButtonData yesButtonData, PopUpButtonData noButtonData)
        : this(type, content, yesButtonData)
    {
        this.noButtonData = noButtonData;
    }

    /// <summary>
    /// This form leaves the content null, which suits Info, since Show does not read the content
    /// for that type.
    /// </summary>
    public PopUpData(PopUpType type, PopUpButtonData yesButtonData)
    {
        this.type = type;

        this.yesButtonData = yesButtonData;
    }

    #endregion // Builts
}
