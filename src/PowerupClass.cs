/*
 * Base for pickups. On Start each pickup bobs 1 unit up and down over 3 seconds, then runs
 * OnSpawn, which runs again when it enters the screen area. Player contact triggers DoPowerup; a
 * bullet deleter removes the pickup silently, while Destroy plays the effect first.
 */
using UnityEngine;
using DG.Tweening;

public abstract class PowerupClass : MonoBehaviour
{
    public abstract void DoPowerup();
    public abstract void OnSpawn();

    public void Start()
    {
        transform.DOMoveY(1f, 3f).SetRelative().SetLoops(99, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        OnSpawn();
    }

    public void SetToMover()
    {

    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        if(hit.gameObject.tag == "coinPickupPlayer")
        {
            DoPowerup();
        }
        else
        if(hit.gameObject.tag == "player")
        {
            DoPowerup();
        }
        else
        if(hit.gameObject.tag == "lowerArea")
        {
        }
        else
        if (hit.gameObject.tag == "bulletDeleter")
        {
            Destroy(gameObject);
        }
        else
        if(hit.gameObject.tag == "screenArea")
        {
            OnSpawn();
        }
    }

    public void Destroy()
    {
        SpawnManager.instance.DoPowerupEffect(transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
