using UnityEngine;

/// <summary>
/// Double-click switches directly to palette number paletteNr. The number is passed through as is,
/// so its valid range is whatever ColorManager accepts.
/// </summary>
public class PalletteIcon : IconClass
{
	public int paletteNr;

    public override void OnDoubleClick()
    {
        if (isCopy)
            return;

        ColorManager.instance.ChangePalette(paletteNr);
    }

    public override void OnDrag()
    {
    }

	/// <summary>
	/// The original relocates only over a window, and its z is preserved. The drag copy is always
	/// destroyed.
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
