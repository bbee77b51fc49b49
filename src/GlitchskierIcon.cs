using UnityEngine;

/// <summary>
/// Double-click starts the game, in endless or normal mode depending on the flag.
/// </summary>
public class GlitchskierIcon : IconClass
{
	public bool endless = false;

    public override void OnDoubleClick()
    {
        // A drag copy must not launch the game.
        if (isCopy)
            return;

        GlobalConfig.instance.DoSwitchToGameModule(endless);
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The original moves only on a drop over a window. The copy is always removed, and the
	/// original keeps its own z.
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
