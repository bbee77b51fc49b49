/*
 * Drives a pooled enemy. Spawn adds it to EnemyManager's current-enemy list, restores its colour
 * and HP, and starts every child UbhShotCtrl, while Update moves it only while the active flag is
 * set. GetPath attaches a DOTween path whose completion calls Despawn, and CheckPause freezes or
 * resumes the path, the movement and the shooting together. Damage arrives through GetHit, either
 * directly or every 0.2 s from the shield coroutine, and reaching zero HP calls Die, which plays
 * its effects and then either destroys the object or returns it to the Enemies pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BasicEnemy : EnemyClass
{
    [Header("Health & Death")]

    bool inShield;
    /// <summary>
    /// Handle of the running GetHitByShield coroutine, kept so HitByShield can stop it when contact
    /// ends.
    /// </summary>
    Coroutine shieldRoutine;
    public ExplosionSize explosionSize;

    SpriteRenderer SR;
    Color orgColor;

    /// <summary>
    /// When true, Die destroys the object outright instead of returning it to the Enemies pool.
    /// </summary>
    public bool destroyOnDeath = false;

    void Awake()
    {
        SR = GetComponent<SpriteRenderer>();
        SR.sortingLayerName = "EnemiesBase";
        // The starting colour is captured once so Spawn can restore it each time the pooled enemy
        // is reused.
        orgColor = SR.color;
        gameObject.tag = "enemy";
    }

    void Update()
    {
        if (active)
            Move();
    }

    public override void Reset()
    {
        if(path != null)
            path.Kill();
        inShield = false;
    }

    public override void GetPath(DG.Tweening.DOTweenPath newPath, float delay)
    {
        if(newPath != null)
        {
            // The path is speed based, so speed is units per second, and it plays after its delay.
            // Yoyo loops go back and forth; Despawn runs at the end.
            path = transform.DOPath(GetWaypoints(newPath.wps), speed, newPath.pathType, PathMode.Ignore, newPath.pathResolution, newPath.pathColor).SetLookAt(0.01f).SetEase(newPath.easeType).OnComplete(Despawn).SetSpeedBased(true).SetLoops(newPath.loops, LoopType.Yoyo).SetDelay(delay);
        }
    }

    public override void Spawn()
    {
        EnemyManager.instance.curEnemiesInGame.Add(this);
        gameObject.tag = "enemy";
        SR.color = orgColor;
        shotControl = GetComponentsInChildren<UbhShotCtrl>();
        DoWeapon();
        HP = maxHP;
    }

    public override void Activate()
    {
        active = true;
    }

    public override void Move()
    {
        MoveBehaviours();
    }

    public override void CheckPause(bool pause)
    {
        if (pause)
        {
            active = false;

            if(path != null)
                path.Pause();

            foreach (UbhShotCtrl shotCtrl in shotControl)
            {
                shotCtrl.StopShotRoutine();
            }
        }
        else
        {
            active = true;

            if(path != null)
                path.Play();

            foreach (UbhShotCtrl shotCtrl in shotControl)
            {
                shotCtrl.StartShotRoutine();
            }
        }
    }

    public override void DoWeapon()
    {
        foreach (UbhShotCtrl shotCtrl in shotControl)
        {
            shotCtrl.StartShotRoutine();
        }
    }

    public override void StopWeapon()
    {
        foreach (UbhShotCtrl shotCtrl in shotControl)
        {
            shotCtrl.StopShotRoutine();
        }
    }

    public override void GetHit(float damage)
    {
        // Die clears active, so any hit arriving after the killing blow returns here, and Die
        // cannot run twice from overlapping damage.
        if (!active)
            return;

        HP -= damage;
        StartCoroutine(GetHitAnimation());

        if (HP <= 0)
        {
            Die();
        }
    }

    public override void HitByShield(bool isInShield)
    {
        if (!isInShield)
        {
            inShield = false;
            StopCoroutine(shieldRoutine);
            return;
        }

        // A repeated true call while the coroutine already runs is ignored, so shield damage never
        // exceeds one tick per 0.2 s.
        if (inShield)
            return;

        inShield = true;
        shieldRoutine = StartCoroutine(GetHitByShield());
    }

    IEnumerator GetHitByShield()
    {
        // At 1 damage every 0.2 s this drains 5 HP per second. An enemy with maxHP 10 takes its
        // first tick at once and dies on the tenth, about 1.8 s in.
        while (inShield)
        {
            GetHit(1);
            SpawnManager.instance.DoShieldExplosion(transform.position);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator GetHitAnimation()
    {
        ChangeColor(true);
        yield return new WaitForSeconds(0.1f);
        ChangeColor(false);
    }

    public override void Die()
    {
        active = false;
        StopWeapon();

        Screenshakes.instance.EnemyDestroyed();
        SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);
        SpawnManager.instance.DoScorePointSpawn(transform.position, value);
        SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0 , 1,0), value);
        SoundScript.instance.PlayEnemyExplodeSound();
        DropPoint();

        if (destroyOnDeath)
        {
            Reset();
            EnemyManager.instance.curEnemiesInGame.Remove(this);
            Destroy(gameObject);
        }
        else
            Despawn();
    }

    void DropPoint()
    {
        // The roll spans 0 to 1.01, so a point drops on a little under half of deaths (0.5 / 1.01,
        // about 49.5%).
        float rng = Random.Range(0f, 1.01f);

        if(rng < 0.5f)
            SpawnManager.instance.DoDropPoint(transform.position);
    }

    public override void Despawn()
    {
        // Returns early when the Enemies pool no longer counts this transform as spawned, so
        // repeated calls from Die and the path's OnComplete do not despawn it twice.
        if (!PathologicalGames.PoolManager.Pools["Enemies"].IsSpawned(this.transform))
        {
            return;
        }

        Reset();
        EnemyManager.instance.curEnemiesInGame.Remove(this);
        PathologicalGames.PoolManager.Pools["Enemies"].Despawn(this.transform);
    }
}
