/*
 * Base type for menu pages: the menu handler calls Open/Close on switches and OnOpened/OnClosed
 * from page events.
 */
using UnityEngine;

public abstract class Panel : MonoBehaviour
{
    public PanelType PanelType;

    public abstract void Open();

    public abstract void Close();

    public virtual void OnOpened()
    {
    }

    public virtual void OnClosed()
    {
    }
}
