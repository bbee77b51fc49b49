/*
 * Pooled score point from the "Explosions" pool that scatters, can be drawn to the player, and
 * awards value on contact. OnSpawned resets all per-use state because instances are reused. For
 * its first 2 seconds the point drifts along a random direction. A hit on the "coinPickupPlayer"
 * trigger switches it to homing on the player. Touching the player scores and despawns it; if
 * still uncollected after 3 seconds, it blinks for 0.85 seconds and despawns itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;

public class GlitchPoint : MonoBehaviour
{
    [Header("Sprites")]
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Set once the blink-out coroutine starts, so CheckDelete starts it only once per spawn.
    /// </summary>
    bool willDisappear = false;
    bool touchedPlayer;

    [Header("Rigidbody Movement")]
    Rigidbody2D rb;
    BoxCollider2D bc;
    float rotation;
    Vector2 direction;
    Transform player;
    public SpriteRenderer bgSprite;

    [Header("Value")]
    public int value = 1;
    [Header("Other")]
    public float timeTillDespawn = 3f;
    /// <summary>
    /// Seconds left in which FixedUpdate keeps pushing along direction; reset to 2 on each spawn.
    /// </summary>
    float time = 2f;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        bc = GetComponent<BoxCollider2D>();
    }

    void OnSpawned()
    {
        // A homing point switches to trigger, so restore a solid collider when the instance is
        // reused.
        bc.isTrigger = false;

        time = 2f;
        timeTillDespawn = 3f;
        willDisappear = false;
        // Zero-duration fades snap both sprites back to full alpha, undoing the fade-out of the
        // previous use.
        spriteRenderer.DOFade(1f, 0f);
        bgSprite.DOFade(1f, 0f);

        // Clear leftover velocity from the previous use before the new launch.
        rb.velocity = Vector2.zero;
        rotation = Random.Range(-60, -30);
        // Spins the body toward 1200 degrees over 10 seconds through the rigidbody.
        rb.DORotate(1200, 10);
        // x lies in [-1, 1] and y in [-0.3, 1], so the launch leans upward; e.g. (0.5, 0.8) goes
        // up and to the right.
        direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-0.3f, 1f));
        rb.AddForce(direction);
        touchedPlayer = false;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so both timers count down in
        // seconds.
        time -= Time.deltaTime;
        timeTillDespawn -= Time.deltaTime;

        // Homing takes priority; once touchedPlayer is set, the drift force stops for good.
        if (touchedPlayer)
            MoveToPlayer();
        else if (time > 0)
            AddRotationAndDirection();
    }

    void Update()
    {
        CheckDelete();
    }

    void AddRotationAndDirection()
    {
        // Small continuous push along the launch direction, scaled by the step length.
        rb.AddForce(direction * Time.deltaTime);
    }

    void MoveToPlayer()
    {
        // Unity's null check also catches a player transform that has been destroyed.
        if (player == null)
            return;

        // As a trigger the point passes through other colliders, and contact with the player then
        // arrives through OnTriggerEnter2D.
        bc.isTrigger = true;
        // Each axis moves up to 20 units per second toward the player; at a 0.02 s step that is
        // 0.4 units per axis.
        rb.MovePosition(new Vector2(Mathf.MoveTowards(transform.position.x, player.position.x, 20 * Time.deltaTime),
            Mathf.MoveTowards(transform.position.y, player.position.y, 20 * Time.deltaTime)));
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        // Entering the wider pickup zone starts homing; touching the player itself collects the
        // point.
        if (hit.gameObject.tag == "coinPickupPlayer")
        {
            player = GameConfig.instance.player.transform;
            touchedPlayer = true;
        }
        else if (hit.gameObject.tag == "player")
        {
            Pickup();
        }
        else if (hit.gameObject.tag == "bulletDeleter")
        {
            // Returned to the pool without scoring.
            PoolManager.Pools["Explosions"].Despawn(gameObject.transform);
        }
    }

    /// <summary>
    /// Collects while the collider is still solid, before homing has started.
    /// </summary>
    void OnCollisionEnter2D(Collision2D hit)
    {
        if (hit.gameObject.tag == "player")
        {
            Pickup();
        }
    }

    void Pickup()
    {
        GameConfig.instance.GetPoint(value);
        SpawnManager.instance.DoPickupEffect(transform.position);
        // Stops a running blink-out coroutine before the point goes back to the pool.
        StopAllCoroutines();
        // The score popup appears one unit above the point.
        SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);
        PoolManager.Pools["Explosions"].Despawn(gameObject.transform);
        SoundScript.instance.PlayGlitchpointPickupSound();
    }

    public void CheckDelete()
    {
        // Runs every frame but starts the blink-out only once, after 3 seconds with the default
        // timeTillDespawn.
        if (timeTillDespawn < 0 && !willDisappear)
        {
            willDisappear = true;
            StartCoroutine(Despawn());
        }
    }

    IEnumerator Despawn()
    {
        // Alternating instant fades make the point blink. The waits total 0.85 seconds, and the
        // last step is a 0.1 second fade to invisible.
        yield return new WaitForSeconds(.1f);
        spriteRenderer.DOFade(0, 0);
        bgSprite.DOFade(0, 0);
        yield return new WaitForSeconds(.1f);
        spriteRenderer.DOFade(1, 0);
        bgSprite.DOFade(1, 0);
        yield return new WaitForSeconds(.2f);
        spriteRenderer.DOFade(0, 0);
        bgSprite.DOFade(0, 0);
        yield return new WaitForSeconds(.1f);
        spriteRenderer.DOFade(1, 0);
        bgSprite.DOFade(1, 0);
        yield return new WaitForSeconds(.1f);
        spriteRenderer.DOFade(0, 0);
        bgSprite.DOFade(0, 0);
        yield return new WaitForSeconds(.1f);
        spriteRenderer.DOFade(1, 0);
        bgSprite.DOFade(1, 0);
        yield return new WaitForSeconds(.05f);
        spriteRenderer.DOFade(0, .1f);
        bgSprite.DOFade(0, .1f);
        yield return new WaitForSeconds(.1f);

        // Pickup or a bulletDeleter may already have despawned it, so only despawn while still
        // active.
        if(gameObject.activeInHierarchy)
        {
            PoolManager.Pools["Explosions"].Despawn(gameObject.transform);
        }
    }
}
