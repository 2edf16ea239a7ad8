/*
 * Describes a pop-up button's label and click action; onHide is not set by the constructor and
 * stays null unless assigned.
 */
using System;

[Serializable]
public class PopUpButtonData
{
    public PopUpButtonData(string text, Action onClick)
    {
        this.text = text;
        this.onClick = onClick;
    }

    public string text;
    public Action onClick;
    public Action onHide;
}
