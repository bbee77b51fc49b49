/*
 * Holds the player's health and weapon state. Hits arrive from triggers, collisions and
 * PlayerHitCollider; each removes one weapon, slows time and starts an invincibility window that
 * Update counts down before restoring time and the warning. Weapons live in two slots that work as
 * a queue, and the base weapon fires alongside them. CheckWeapons must run after any slot change,
 * because it picks the base bullet prefab and the red warning pulse from how many slots are
 * filled.
 */
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    [Header("Player")]
    public int playerNumber = 1;

    public GameConfig gameConfig;
    public LevelManager levelManager;

    private PlayerControls playerMovement;

    [Header("Start")]

    [Header("Collider")]
    public GameObject hitCollider;
    Collider2D colliderBody;

    [Header("Health")]
    bool isHit;
    public float invincibilityTime;
    float curInvincibilityTime;
    public bool doingWarning;

    [Header("Sprite")]
    public SpriteRenderer spriteRenderer;
    public Sprite normalSprite;
    public Sprite hitSprite;
    public SpriteRenderer redSprite;

    [Header("Weapon")]
    public Transform weaponPlace;

    public WeaponClass[] curWeapons;
    public WeaponClass baseWeapon;
    bool useBaseWeapon;
    public bool fireIsPressed;
    public ParticleSystem particles;

    public UbhBaseShot baseWeaponShot;
    public GameObject baseBullet;
    public GameObject baseBulletSpecial;

    private void Awake()
    {
        gameConfig = GameConfig.instance;
        levelManager = LevelManager.instance;
    }

    public void Spawn()
    {
        // Moves weaponPlace up to the player's parent, so rotations applied to this object by Tilt
        // no longer turn it.
        weaponPlace.SetParent(transform.parent.transform);
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingLayerName = "Game";

        CheckWeapons();

        colliderBody = gameObject.AddComponent<PolygonCollider2D>();
        spriteRenderer.sprite = normalSprite;
    }

    void Update()
    {
        if(isHit)
        {
            ResetInvincibility();
        }
    }

    public void EquipWeapon(WeaponClass weapon)
    {
        if(weapon != null)
        {
            WeaponClass newWeapon = Instantiate(weapon, weaponPlace.position, Quaternion.identity);
            newWeapon.transform.SetParent(weaponPlace);

            // The slots act as a two-item queue: holding A and B, picking up C destroys A and
            // leaves B, C. When slot 0 is empty, the new weapon goes there even if slot 1 is
            // filled.
            if(curWeapons[0] && curWeapons[1])
            {
                Destroy(curWeapons[0].gameObject);
                curWeapons[0] = curWeapons[1];
                curWeapons[1] = newWeapon;
            }
            else
            if(curWeapons[0] && !curWeapons[1])
            {
                curWeapons[1] = newWeapon;
            }
            else
            if (!curWeapons[0])
            {
                curWeapons[0] = newWeapon;
            }
        }
        CheckWeapons();
    }

    public void DeleteWeapon()
    {
        // Removes the newest weapon first. When slot 0 is empty nothing is removed; CheckWeapons
        // has then set useBaseWeapon, so the player dies.
        if(curWeapons[0]&& curWeapons[1])
        {
            curWeapons[1].Delete();
            curWeapons[1] = null;
        }
        else
        if (curWeapons[0] && !curWeapons[1])
        {
            curWeapons[0].Delete();
            curWeapons[0] = null;
        }
        else
        if(useBaseWeapon)
        {
            gameConfig.PlayerDied();
        }
        CheckWeapons();
    }

    public void CheckWeapons()
    {
        // Both slots full gives the normal base bullet and no warning. Both empty gives the
        // special bullet and the fast critical pulse. One filled gives the normal bullet and the
        // slow pulse. useBaseWeapon is true whenever any slot is empty.
        if (curWeapons[0] && curWeapons[1])
        {
            baseWeaponShot._BulletPrefab = baseBullet;
            useBaseWeapon = false;
            stopWarning();
        }
        else
        if (!curWeapons[0] && !curWeapons[1])
        {
            baseWeaponShot._BulletPrefab = baseBulletSpecial;
            useBaseWeapon = true;
            startWarning(true);
        }
        else
        {
            baseWeaponShot._BulletPrefab = baseBullet;
            useBaseWeapon = true;
            startWarning(false);
        }
    }

    public void DoWeapon(int state)
    {
        //state = 0 - nothing to do
        //      = 1 - button down
        //      = 2 - button is pressed
        //      = 3 - button released / touch ended

        
        baseWeapon.DoWeapon(state);
        // The base weapon receives every state before the slot weapons, and empty slots are
        // skipped.
        foreach(WeaponClass w in curWeapons)
        {
            if(w != null)
            {
               w.DoWeapon(state);
            }
        }
    }

    public void startWarning(bool critical)
    {
        // Killing running tweens first keeps repeated calls from stacking fades. The pulse then
        // starts from alpha 0 and loops forever, taking 1 second per fade when critical and 3
        // otherwise.
        redSprite.DOKill();
        redSprite.gameObject.SetActive(true);

        redSprite.color = new Color(1, 1, 1, 0);
        if (critical)
        {
            redSprite.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutExpo);
        }
        else
        {
            redSprite.DOFade(1, 3).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InCirc);
        }
    }

    public void stopWarning()
    {
        redSprite.DOKill();
        redSprite.color = new Color(1, 1, 1, 0);
        redSprite.gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        // Objects tagged playerDeath count as a projectile hit, so they also respect the
        // invincibility window.
        if (hit.gameObject.tag == "playerDeath")
        {
            GetHitByProjectile();
        }
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        // Touching a non-white code tile removes it without hurting the player; the coroutine runs
        // on the tile itself.
        if (hit.gameObject.GetComponent<CodeTile>())
        {
            CodeTile code = hit.gameObject.GetComponent<CodeTile>();

            if (code.colorType != ColorType.White)
            {
                code.StartCoroutine(code.DeleteAsCode());
            }
        }
        
    }

    public void GetHitByCode(CodeTile code)
    {
        if (isHit) return;

        // Only tiles whose isCode is false hurt the player; other tiles are left alone.
        if(!code.isCode)
        {
            code.StartCoroutine(code.DeleteAsCode());
            GetHit();
            HitEffects();
        }
    }

    public void GetHitByProjectile()
    {
        if (isHit) return;

        GetHit();
        HitEffects();
    }

    public void GetHitByEnemy(EnemyClass enemy)
    {
        if (isHit) return;

        GetHit();
        HitEffects();

        // The enemy takes a fixed 6 damage in return.
        enemy.GetHit(6);
    }

    void GetHit()
    {
        // In cheat mode nothing is lost, but the callers still play HitEffects.
        if (GlobalConfig.instance.IsCheat()) return;
        if(!isHit)
        {
            // DeleteWeapon runs CheckWeapons, which can restart the warning. stopWarning below
            // hides it for the invincibility window, and ResetInvincibility brings it back.
            DeleteWeapon();

            isHit = true;
            curInvincibilityTime = invincibilityTime;
            spriteRenderer.sprite = hitSprite;

            gameConfig.SetTimeScale(0.5f, 0.5f);

            stopWarning();

            EffectsCamera.instance.glitch(0.3f, 0.25f);
        }
    }

    void HitEffects()
    {
        SpawnManager.instance.DoPlayerHitExplosion(transform.position + new Vector3(0, 0, -5));
        SoundScript.instance.PlayOneTimeSound(SoundScript.instance.playerHit);
        Screenshakes.instance.PlayerHit();
    }

    void ResetInvincibility()
    {
        // Counts curInvincibilityTime down by Time.deltaTime each frame. Once it reaches 0, the
        // next frame restores the normal sprite, the time scale and the weapon warning.
        if (curInvincibilityTime > 0)
        {
            curInvincibilityTime = Mathf.MoveTowards(curInvincibilityTime, 0, Time.deltaTime);
        }
        else
        {
            isHit = false;
            colliderBody.isTrigger = false;
            spriteRenderer.sprite = normalSprite;

            gameConfig.SetTimeScale(1, 1);
            CheckWeapons();
        }
    }

}
