using UnityEngine;

/// <summary>
/// Double-click shows the settings window, which is assigned in the inspector.
/// </summary>
public class SettingsIcon : IconClass
{
	public GameObject settingsWindow;

    public override void OnDoubleClick()
    {
        // Only the original icon opens settings; its drag copy does not.
        if (isCopy)
            return;

        settingsWindow.SetActive(true);
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The original moves only over a window and keeps its z. The copy is always destroyed.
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
