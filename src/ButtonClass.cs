using UnityEngine;

/// <summary>
/// Base of the clickable buttons: a click (press and release over the button) runs DoButton.
/// </summary>
public abstract class ButtonClass : MonoBehaviour
{
    public abstract void DoButton();

    void OnMouseUpAsButton()
    {
        DoButton();
    }
}
