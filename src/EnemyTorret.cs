/*
 * Pooled turret enemy that fires through its shot controllers, can follow a spawner-supplied yoyo
 * path and takes damage from hits and shield contact. Spawn registers it with the enemy manager,
 * resets HP and starts weapons; Activate enables damage and GetPath starts the path. It leaves the
 * game either through Die, which plays death effects first, or when its path finishes, both ending
 * in Despawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class EnemyTorret : EnemyClass
{
    [Header("Options")]
    public bool isInvincible = false;
    bool inShield = false;
    Coroutine shieldRoutine;
    public ExplosionSize explosionSize;

    /// <summary>
    /// Kills only the path tween; unlike the rotator there is no spin tween on the transform to
    /// stop.
    /// </summary>
    public override void Reset()
    {
        // Kill the path
        if (path != null)
        {
            path.Kill();
        }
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
    }

    public override void Activate()
    {
        active = true;
    }

    public override void GetPath(DOTweenPath newPath, float delay)
    {
        // Speed-based path running back and forth for 99 loops; when all loops end, OnComplete
        // despawns the turret.
        if (newPath != null)
        {
            // Integer overload: the offset is -2, -1, 0 or 1 seconds, added to the spawner's
            // staggered delay.
            float randomPathTimeOffset = UnityEngine.Random.Range(-2, 2);

            // Set path
            path = transform.DOPath(
                GetWaypoints(newPath.wps), // Turn array of vector to transforms
                speed,
                newPath.pathType,
                PathMode.Ignore,
                newPath.pathResolution,
                newPath.pathColor)
                .SetEase(newPath.easeType)
                .SetSpeedBased()
                .SetLoops(99, LoopType.Yoyo)
                .OnComplete(Despawn)
                .SetDelay(delay + randomPathTimeOffset);
        }
    }

    /// <summary>
    /// Empty: the turret has no per-frame movement of its own beyond the path tween.
    /// </summary>
    public override void Move()
    {
    }

    public override void CheckPause(bool pause)
    {
        if (pause)
        {
            // Pausing clears active so GetHit ignores damage until resume.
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
        foreach (UbhShotCtrl s in shotControl)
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
        // Example: maxHP 2 dies on the second shield tick, 0.2 seconds after entering the shield.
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
        if(!isInShield)
        {
            inShield = false;
            StopCoroutine(shieldRoutine);
            return;
        }

        // Ignores repeated enter calls so only one damage coroutine runs at a time.
        if (inShield) return;

        inShield = true;

        shieldRoutine = StartCoroutine(GetHitByShield());
    }

    IEnumerator GetHitByShield()
    {
        // One damage and one shield explosion per 0.2 seconds until inShield is cleared by
        // HitByShield(false) or Reset.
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
        // Cleared first so further hits during the death effects are ignored.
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
            // Already back in the pool, so the path completion and Die cannot both despawn it.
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
