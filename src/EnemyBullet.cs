/*
 * Runs an enemy projectile that is reused by switching it on and off. Each time it is enabled it
 * resets its flags, grows its sprite in with a bounce and clears its trail. Every frame it checks
 * whether it is off screen and, if so, switches itself off after a delay. Trigger contacts end it
 * in one of three ways: a player hit calls the player and switches it off at once, while a shield
 * or code tile shrinks it out first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// Makes sure the delayed switch-off starts only once per activation. OnEnable clears it so a
    /// reused bullet can be removed again.
    /// </summary>
    bool deleting = false;
    public int id;

    public SpriteRenderer SR;

    public float delayTillDestroy;

    [Header("Explosions")]
    public GameObject OnShootExplosion;
    public GameObject OnHitExplosion;

    [Header("Trail")]
    public TrailRenderer trail;

    private void Awake()
    {
        id = Random.Range(0, 9999);
        this.gameObject.tag = "projectile";
        SR = GetComponent<SpriteRenderer>();
        SR.sortingLayerName = "Projectiles";
        trail.sortingLayerName = "ProjectilesTrail";
    }

    private void Update()
    {
        CheckDelete();
    }

    private void OnEnable()
    {
        deleting = false;
        id = Random.Range(0, 9999);

        // Starting at zero scale lets the 0.2 s tween grow the sprite from nothing to full size.
        SR.transform.SetLocalScale(0, 0, 0);
        SR.transform.DOScale(1, 0.2f).SetEase(Ease.OutBounce);

        // Clearing stops the trail from drawing a streak back to where the bullet was last
        // switched off.
        trail.Clear();
    }

    public void CheckDelete()
    {
        if (!SR.isVisible && !deleting)
        {
            deleting = true;
            // Stopping running coroutines first means only one delayed switch-off is pending.
            StopAllCoroutines();
            StartCoroutine(DeleteCoroutine());
        }
    }

    public void instantiateExplosion(GameObject explosion, Vector3 position)
    {
        // The position is an offset from the bullet: the hit effect appears 0.5 below it and at z
        // -5.
        Instantiate(explosion, transform.position + position, Quaternion.identity);
    }

    public void DoOnShootExplosion()
    {
        if (OnShootExplosion != null)
        {
            instantiateExplosion(OnShootExplosion, new Vector3(0, 0, -5));
        }
    }

    public void DoOnHitExplosion()
    {
        if (OnHitExplosion != null)
        {
            instantiateExplosion(OnHitExplosion, new Vector3(0, -0.5f, -5));
        }
    }

    public void DeleteAnimated()
    {
        // The bullet stays active while it shrinks for 0.2 s, then Delete switches it off.
        SR.transform.DOScale(0, 0.2f).OnComplete(Delete);
    }

    public IEnumerator DeleteCoroutine()
    {
        yield return new WaitForSeconds(delayTillDestroy);
        this.gameObject.SetActive(false);
    }

    public void Delete()
    {
        this.gameObject.SetActive(false);
    }

    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "playerCollider")
        {
            // The Player component is taken from the parent of the touched collider's object.
            HitPlayer(hit.gameObject.transform.parent.gameObject.GetComponent<Player>());
        }
        else if (hit.gameObject.tag == "shield")
        {
            HitShield();
        }
        else if (hit.gameObject.GetComponent<CodeTile>())
        {
            DeleteAnimated();
        }

    }

    public void HitShield()
    {
        SpawnManager.instance.DoShieldExplosion(this.transform.position);
        DeleteAnimated();
    }

    public void HitPlayer(Player player)
    {
        player.GetHitByProjectile();
        Delete();
    }
}
