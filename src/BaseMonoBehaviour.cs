/*
 * Base for components whose showing and hiding is switching their own GameObject on and off; Init
 * hides by default, and IsActive is false whenever any parent is inactive.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour
{
    public virtual bool IsActive
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    public virtual void Init()
    {
        this.Hide();
    }
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
