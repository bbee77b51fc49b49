/*
 * Destroys the whole parent background once this child touches a "layoutBGDelete" trigger.
 */
using UnityEngine;

public class LayoutBackgroundDelete : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "layoutBGDelete")
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
