using UnityEngine;

/// <summary>
/// Double-click quits the application. Application.Quit has no effect in the editor.
/// </summary>
public class ExitIcon : IconClass
{
    public override void OnDoubleClick()
    {
        // Dragged copies never trigger the action; only the original icon does.
        if (isCopy)
            return;

        Application.Quit();
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The copy is destroyed in every branch. The original moves only when dropped over a window,
	/// and it keeps its own z so its layering is unchanged.
	/// </summary>
	public override void OnRelease(IconClass org)
	{
        if (isOverIcon) //when the icon is over an icon of higher order (like ikunpi on the disk)
        {
            Debug.Log("was over icon");
            Destroy(gameObject);
        }
        else if (isOverWindow) //when the icon is over a window
        {
            org.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, org.gameObject.transform.position.z);
            Debug.Log("asdf");
            Destroy(gameObject);
        }
        else
        {
            Debug.Log("else");
            Destroy(gameObject);
        }
    }
}
