/*
 * Base for projectiles whose hit reactions and spawn setup come from subclasses. Each time it is
 * enabled it resets a countdown and calls OnSpawn. CheckDelete lowers the countdown and removes
 * the projectile once it is off screen or time has run out. The base class has no Update, so a
 * subclass must call CheckDelete every frame. Trigger contacts go to a CodeTile first, then an
 * EnemyClass, then any object tagged "hitable".
 */
using UnityEngine;

public abstract class ProjectileClass : MonoBehaviour
{
    public bool destory;
    public bool doSound;
    public int weaponNr;
    public int id;

    public SpriteRenderer SR;
    private Rigidbody2D rb;

    [Header("Damage")]
    public float timeTillDespawn;
    private float t;

    [Header("Explosions")]
    public GameObject OnShootExplosion;
    public GameObject OnHitExplosion;

    public abstract void HitCode(CodeTile code, bool asEnemy);
    public abstract void HitPlayer(Player player);
    public abstract void HitEnemy(EnemyClass enemy);
    public abstract void HitNothing();

    public abstract void OnSpawn();

    private void Awake()
    {
        id = Random.Range(0, 9999);
        this.gameObject.tag = "projectile";
        SR = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        SR.sortingLayerName = "Projectiles";
    }

    private void OnEnable()
    {
        id = Random.Range(0, 9999);
        // The countdown starts from timeTillDespawn on every activation. For example, 2 at 60 fps
        // runs out after about 120 frames.
        t = timeTillDespawn;
        OnSpawn();
    }

    public void CheckDelete()
    {
        t -= Time.deltaTime;
        if (!SR.isVisible || t < 0)
        {
            Delete();
        }
    }

    public void instantiateExplosion(GameObject explosion, Vector3 position)
    {
        Instantiate(explosion, transform.position + position, Quaternion.identity);
    }

    public void Delete()
    {
        // The destory flag decides whether the object is destroyed or only switched off for reuse.
        if (destory)
        {
            Destroy(this.gameObject);
        }

        this.gameObject.SetActive(false);
    }

    public void OnTriggerEnter2D(Collider2D hit)
    {
        // The order of checks matters: an object with both a CodeTile and an EnemyClass is treated
        // as code.
        if (hit.gameObject.GetComponent<CodeTile>())
        {
            HitCode(hit.gameObject.GetComponent<CodeTile>(), false);
        }
        else if (hit.gameObject.GetComponent<EnemyClass>())
        {
            HitEnemy(hit.gameObject.GetComponent<EnemyClass>());
            SoundScript.instance.PlayBlockHitSound();
        }
        else if (hit.gameObject.tag == "hitable")
        {
            HitNothing();
        }
    }
}
