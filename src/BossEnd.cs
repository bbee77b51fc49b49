/*
 * Runs the final boss. Spawn registers it in the enemy list, and Activate enables it at once,
 * parents it under the game's mover, starts its shot routines, switches the game to this boss and
 * shows the boss health counter. GetPath builds a single DOTween local path moved to begin where
 * the boss stands, and CheckPause pauses or resumes that path and damage without touching the shot
 * routines. Hits and the shield loop drain HP; Die then removes ghost bullets and pooled enemy
 * bullets, plays the death effects, hands spawning back to LevelManager and calls
 * GameConfig.EndGame before destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossEnd : EnemyClass
{
    /// <summary>
    /// Index passed to SwitchToBoss and used to pick the death sound from GameConfig.BossSFX.
    /// </summary>
    public int bossNumber;
    public GameConfig gc;
    [Header("Options")]
    public bool isInvincible;
    /// <summary>
    /// True while the shield damage loop should keep ticking; it also stops a second loop from
    /// starting.
    /// </summary>
    bool inShield;
    /// <summary>
    /// Handle of the running shield loop, kept so leaving the shield can stop it.
    /// </summary>
    Coroutine shieldRoutine;
    public ExplosionSize explosionSize;
    public override void Reset()
    {
        // Kills the movement tween, if one was built, so it no longer drives this transform.
        if (path != null) 
        { 
            path.Kill();
        }
    }

    public override void Spawn()
    {
        EnemyManager.instance.curEnemiesInGame.Add(this);
        ChangeColor(false);
        HP = maxHP;
        gc = GameConfig.instance;
    }
    void Update()
    {

    }
    public override void Activate()
    {
        // Falls back to the GameConfig singleton when gc is unset, so Activate still works if
        // Spawn has not assigned it.
        if (!gc)
        {
            gc = GameConfig.instance;
        }

        // Damage is accepted from the moment of activation, with no startup delay.
        active = true;
        transform.SetParent(gc.Mover.transform);
        DoWeapon();
        gc.SwitchToBoss(bossNumber);
        gc.curGUI.ShowBossCounter();
    }
   
    public override void GetPath(DOTweenPath newPath, float delay)
    {
        if (newPath != null)
        {
            // The delay argument is not used; the path starts after a fixed 2 seconds. No
            // SetLookAt is applied, so the boss keeps its rotation while it moves.
            path = transform.DOLocalPath(GetWaypointsBoss(newPath.wps), speed, newPath.pathType, PathMode.Ignore, newPath.pathResolution, newPath.pathColor)
                .SetEase(newPath.easeType).SetSpeedBased(true).SetLoops(0).SetDelay(2);
        }
    }

    public Vector3[] GetWaypointsBoss(List<Vector3> wps)
    {
        // Moves every waypoint by one offset so the path starts at the boss: at local (5,3,0) with
        // waypoints (0,0,0) and (2,0,0) it returns (5,3,0) and (7,3,0). The caller's list is
        // changed in place, and an empty list throws on wps[0].
        Vector3 offset = transform.localPosition - wps[0];

        for (int i = 0; i < wps.Count; i++)
        {
            wps[i] += offset;
        }

        return wps.ToArray();
    }

    public override void Move()
    {
    }

    public override void CheckPause(bool pause)
    {
        // Pausing clears active so hits do nothing, and resuming enables them again; the shot
        // routines keep their state either way.
        if (pause)
        {
            active = false;
            if (path != null)
            {
                path.Pause();

            }
        }
        else
        {
            active = true;
            if (path != null)
            {
                path.Play();
            }
        }
    }

    public override void DoWeapon()
    {
        foreach (UbhShotCtrl ubh in shotControl)
        {
            ubh.StartShotRoutine();
        }
    }

    public override void StopWeapon()
    {
        foreach (UbhShotCtrl ubh in shotControl)
        {
            ubh.StopShotRoutine();
        }
    }

    public override void GetHit(float damage)
    {
        // Hits are ignored while paused, after Die, or while isInvincible is set.
        if (!active || isInvincible)
        {
            return;
        }

        HP -= damage;
        // HP is a float, so the counter gets a fraction: 25 damage against 100 max HP passes 0.75.
        gc.curGUI.AdjustBossCounter(HP / maxHP);
        StartCoroutine(GetHitAnimation());

        if (HP <= 0)
        {
            Die();
        }
    }

    public override void HitByShield(bool isInShield)
    {
        // Leaving the shield stops the running damage loop.
        if (!isInShield)
        {
            inShield = false;
            StopCoroutine(shieldRoutine);
            return;
        }

        // Repeated enter calls while already inside are ignored, so only one damage loop runs.
        if (inShield)
        {
            return;
        }

        inShield = true;
        shieldRoutine = StartCoroutine(GetHitByShield());
    }

    IEnumerator GetHitByShield()
    {
        // Deals 1 damage every 0.2 seconds, 5 HP per second, and spawns a shield explosion on each
        // tick even when the hit is ignored.
        while (inShield)
        {
            GetHit(1);
            SpawnManager.instance.DoShieldExplosion(transform.position);

            yield return new WaitForSeconds(0.2f);
        }
    }


    IEnumerator GetHitAnimation()
    {
        // Shows the hit color for 0.1 seconds; overlapping hits each start their own flash.
        ChangeColor(true);
        yield return new WaitForSeconds(0.1f);
        ChangeColor(false);
    }
    public override void Die()
    {
        // Ghost bullets in the enemy list are killed through their own Die before the pooled
        // bullets are cleared.
        for (int i = 0; i < EnemyManager.instance.curEnemiesInGame.Count; i++)
        {
            // The entry is checked first, as reading .gameObject on a destroyed one throws.
            if (EnemyManager.instance.curEnemiesInGame[i])
            {
                if (EnemyManager.instance.curEnemiesInGame[i].gameObject)
                {
                    EnemyGhostBullet enemyBullet =
                        EnemyManager.instance.curEnemiesInGame[i].gameObject.GetComponent<EnemyGhostBullet>();
                    if (enemyBullet != null)
                    {
                        enemyBullet.Die();
                    }
                }
            }
         }
        
        // GetComponentsInChildren skips inactive objects by default, so only pooled bullets that
        // are currently active are deleted.
        foreach (var enemyBullet in UbhObjectPool.Instance.GetComponentsInChildren<EnemyBullet>())
        {
            if (enemyBullet)
            {
                enemyBullet.Delete();
                Debug.Log("did it");
            }
        }
        
        // Clearing active makes further hits return early, so Die does not run again before
        // Destroy takes effect.
        active = false;
        StopWeapon();
        Screenshakes.instance.EnemyDestroyed();

        SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);

        SpawnManager.instance.DoScorePointSpawn(transform.position, value);
        SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);

        SoundScript.instance.PlayEnemyExplodeSound();
        SoundScript.instance.PlayOneTimeSound(GameConfig.instance.BossSFX[bossNumber]);

       // Clears the boss flag, then asks LevelManager for the next layout.
       LevelManager.instance.hasBoss = false;

       LevelManager.instance.SpawnLayout(true);
       gc.curGUI.DisableBossCounter();

        EffectsCamera.instance.glitch(1, 0.3f);

        // Integer Random.Range returns -10 to 9, so each extra explosion and glitch lands within
        // that offset on x and y.
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);

        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));

        // Defeating this boss ends the game; this runs before Despawn removes the boss from the
        // enemy list.
        GameConfig.instance.EndGame();

        Despawn();
    }

    public override void Despawn()
    {
        // Leaves the shared enemy list before Destroy, which Unity carries out at the end of the
        // frame.
        EnemyManager.instance.curEnemiesInGame.Remove(this);
        Destroy(gameObject);
    }

    void DropPoint()
    {
        // Scatters five drop points at integer offsets from -10 to 9 on x and y around the boss.
        SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoDropPoint(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
    }
}
