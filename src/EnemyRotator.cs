/*
 * Pooled enemy that spins without end, can follow a spawner-supplied yoyo path, fires through its
 * shot controllers and takes damage from hits and shield contact. Spawn registers it with the
 * enemy manager and starts weapons and spin; the spawner later calls Activate and GetPath. Die
 * runs the death effects and then Despawn, which resets tweens, unregisters it and returns it to
 * the "Enemies" pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class EnemyRotator : EnemyClass
{
    [Header("Options")]
    public bool isInvincible = false;
    /// <summary>
    /// True while a shield-damage coroutine is running; it stops HitByShield from starting a second
    /// one.
    /// </summary>
    bool inShield = false;
    Coroutine shieldRoutine;
    public ExplosionSize explosionSize;

    Transform player;

    /// <summary>
    /// Stops the path and spin tweens so they cannot keep moving the object once it is back in the pool.
    /// </summary>
    public override void Reset()
    {
        // Kill the path
        if (path != null)
        {
            path.Kill();
        }
        // Also stops the endless spin started in Spawn; without it a reused instance would gain a
        // second rotation tween on its next spawn.
        transform.DOKill();
        inShield = false;
    }

    public override void Spawn()
    {
        // Add to manager list
        EnemyManager.instance.curEnemiesInGame.Add(this);

        // Set color
        ChangeColor(false);

        HP = maxHP;
        
        DoWeapon();

        // Adds 360 degrees every 2 seconds; -1 loops with Incremental keeps the angle accumulating
        // until DOKill in Reset.
        transform.DORotate(new Vector3(0, 0, 360), 2f, RotateMode.LocalAxisAdd).SetRelative(true).SetLoops(-1, LoopType.Incremental);

    }

    void Update()
    {
        Move();

        if (!player)
        {
            return;
        }
    }

    public override void Activate()
    {
        active = true;
    }

    public override void GetPath(DOTweenPath newPath, float delay)
    {
        if (newPath != null)
        {
            // Speed-based, so speed is units per second rather than a duration; the path runs back
            // and forth for 99 loops after the staggered delay, with no completion callback
            // attached.
            path = transform.DOPath(
                    GetWaypoints(newPath.wps),
                    speed,
                    newPath.pathType,
                    PathMode.Ignore,
                    newPath.pathResolution,
                    newPath.pathColor)
                .SetEase(newPath.easeType)
                .SetSpeedBased()
                .SetLoops(99, LoopType.Yoyo)
                .SetDelay(delay);
        }
    }

    public override void Move()
    {
        MoveBehaviours();
    }

    public override void CheckPause(bool pause)
    {
        // Pausing also clears active, so GetHit ignores damage until the game resumes.
        if (pause)
        {
            active = false;
            if (path != null)
            {
                path.Pause();
            }
            StopWeapon();
        }
        else
        {
            active = true;
            if (path != null)
            {
                path.Play();
            }
            DoWeapon();
        }
    }

    public override void DoWeapon()
    {
        foreach(UbhShotCtrl s in shotControl)
        {
            s.StartShotRoutine();
        }
    }

    public override void StopWeapon()
    {
        foreach (UbhShotCtrl s in shotControl)
        {
            s.StopShotRoutine();
        }
    }

    #region MyImplementations
    public override void GetHit(float damage)
    {
        // Example: maxHP 3 under shield ticks of 1 takes hits at 0, 0.2 and 0.4 seconds and dies
        // on the third.
        if (active && !isInvincible)
        {
            HP -= damage;

            StartCoroutine(GetHitAnimation());

            if (HP <= 0)
            {
                Die();
            }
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

        // Repeated enter calls while already in the shield are ignored, so damage stays at one
        // tick every 0.2 seconds.
        if (inShield) return;

        inShield = true;

        shieldRoutine = StartCoroutine(GetHitByShield());
    }

    IEnumerator GetHitByShield()
    {
        // Deals 1 damage and spawns a shield explosion per tick, about 5 damage per second, until
        // HitByShield(false) or Reset clears inShield.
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
        // Cleared first so hits arriving during the death effects no longer reach the damage code
        // in GetHit.
        active = false;
        StopWeapon();

        Screenshakes.instance.EnemyDestroyed(); // Do Shake
        SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize); // Do Explosion
        SpawnManager.instance.DoScorePointSpawn(transform.position, value); // Do Points
        SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value); // Do Score
        SoundScript.instance.PlayEnemyExplodeSound();

        Despawn();
    }


    public override void Despawn()
    {
        // If it has not been already deleted
        if (!PoolManager.Pools["Enemies"].IsSpawned(transform))
        {
            // Already returned to the pool, so a second Despawn call from another path does
            // nothing.
            return;
        }

        // Reset it
        Reset();

        // Remove from manager list
        EnemyManager.instance.curEnemiesInGame.Remove(this);

        // Despawn
        PoolManager.Pools["Enemies"].Despawn(transform);
    }
    #endregion

    #region Point Droping
    void DropPoint()
    {
        float ran = UnityEngine.Random.Range(0, 1.01f);

        if (ran < 0.5f)
        {
            SpawnManager.instance.DoDropPoint(this.transform.position);
        }
    }

    #endregion
}
