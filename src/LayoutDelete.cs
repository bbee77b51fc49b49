/*
 * Child marker that removes its own SpriteRenderer at Awake and destroys its parent layout when it
 * touches a "layoutDeleter" trigger.
 */
using UnityEngine;

public class LayoutDelete : MonoBehaviour
{
    void Awake()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            Destroy(GetComponent<SpriteRenderer>());
        }
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "layoutDeleter")
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
