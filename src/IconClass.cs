using UnityEngine;

/// <summary>
/// Base of the desktop icons: two presses within doubleClickTime give OnDoubleClick; dragging
/// makes a copy that follows the mouse and gets OnRelease(original) when the button is let go.
/// </summary>
public abstract class IconClass : MonoBehaviour
{
    [Header("Drag")]
    public bool isCopy;
    public bool isOverIcon;
    public bool isOverWindow;

    const float doubleClickTime = 0.4f;
    const float dragDistance = 0.2f;

    float lastPressTime = -10f;
    Vector3 pressPoint;
    IconClass copy;

    // Only set on a copy.
    IconClass original;
    int iconCount;
    int windowCount;

    public abstract void OnDoubleClick();
    public abstract void OnDrag();
    public abstract void OnRelease(IconClass org);

    void OnMouseDown()
    {
        // A copy never handles the mouse itself; the original drives it.
        if (isCopy) return;

        if (Time.unscaledTime - lastPressTime < doubleClickTime)
        {
            // Forget the press so a third quick press starts a new pair.
            lastPressTime = -10f;
            OnDoubleClick();
        }
        else
        {
            lastPressTime = Time.unscaledTime;
            pressPoint = MouseWorldPoint();
        }
    }

    void OnMouseDrag()
    {
        if (isCopy) return;

        Vector3 mouse = MouseWorldPoint();

        if (copy == null)
        {
            float dx = mouse.x - pressPoint.x;
            float dy = mouse.y - pressPoint.y;
            if (dx * dx + dy * dy <= dragDistance * dragDistance) return;

            copy = Instantiate(this, transform.position, transform.rotation, transform.parent);
            copy.isCopy = true;
            copy.original = this;
            // A drag is no click, so it does not count toward a double-click.
            lastPressTime = -10f;
        }

        // Slightly in front of the original.
        copy.transform.position = new Vector3(mouse.x, mouse.y, transform.position.z - 1);
        copy.OnDrag();
    }

    void OnMouseUp()
    {
        if (isCopy) return;

        if (copy != null)
        {
            copy.OnRelease(this);
            copy = null;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isCopy)
            CountOverlap(other, 1);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (isCopy)
            CountOverlap(other, -1);
    }

    void CountOverlap(Collider2D other, int step)
    {
        if (other.gameObject.tag == "icon")
        {
            if (other.gameObject != original.gameObject)
                iconCount += step;
        }
        else if (other.gameObject.tag == "window")
        {
            windowCount += step;
        }

        isOverIcon = iconCount > 0;
        isOverWindow = windowCount > 0;
    }

    Vector3 MouseWorldPoint()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
