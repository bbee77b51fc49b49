/*
 * When this background reaches a "layoutBGSpawn" trigger, LevelManager spawns a random next
 * background at endPos.
 */
using UnityEngine;

public class LayoutBackground : MonoBehaviour
{
    public Transform endPos;
    
    void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "layoutBGSpawn")
        {
            LevelManager.instance.SpawnBackground(endPos);
        }
    }
}
