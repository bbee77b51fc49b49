using UnityEngine;

/// <summary>
/// Double-click shows targetWindow, which must be assigned in the inspector.
/// </summary>
public class OpenWindowIcon : IconClass
{
    public GameObject targetWindow;

    public override void OnDoubleClick()
    {
        // Only the original icon opens the window, never its drag copy.
        if (isCopy)
            return;

        targetWindow.SetActive(true);
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The original moves only when dropped over a window, keeping its z. The copy is destroyed in
	/// every branch.
	/// </summary>
	public override void OnRelease(IconClass org)
	{
        if (isOverIcon) //when the icon is over an icon of higher order (like ikunpi on the disk)
        {
            Destroy(gameObject);
        }
        else if (isOverWindow) //when the icon is over a window
        {
            org.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, org.gameObject.transform.position.z);
            Destroy(gameObject);
        }
        else{
            Destroy(gameObject);
        }
    }
}
