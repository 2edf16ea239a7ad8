/*
 * A group of buttons that all call one handler when clicked; Show marks one of them as the current
 * choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroupController : BaseMonoBehaviour
{
    #region Fields

    #region Inspector

    [SerializeField]
    private List<Button> buttons;

    #endregion // Inspector

    #endregion // Fields

    #region Methods

    #region Non Static

    public void Init(Action OnClickEventHandler)
    {
        base.Init();

        buttons.ForEach(button =>
        {
            // Every button gets the same handler, which is not told which button was pressed.
            button.onClick.AddListener(() =>
            {
                OnClickEventHandler();
            });
        });
    }

    public void Show(int index)
    {
        if (gameObject.activeInHierarchy == false)
        {
            Show();
        }

        buttons.ForEach(btn => btn.interactable = true);

        // Only the chosen button is disabled, so the current choice cannot be picked again. The
        // index must lie within the button list.
        buttons[index].interactable = false;
    }

    #endregion // Non Static

    #endregion // Methods
}
