using UnityEngine;

/// <summary>
/// Double-click shows the readme window, which is assigned in the inspector.
/// </summary>
public class ReadmeIcon : IconClass
{
	public GameObject readmeWindow;

    public override void OnDoubleClick()
    {
        // Drag copies do nothing on double-click.
        if (isCopy)
            return;

        readmeWindow.SetActive(true);
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The copy is destroyed in all three branches. Only a drop over a window moves the original,
	/// and its z is kept.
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
