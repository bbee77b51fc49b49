/*
 * Runs a boss that follows a looping path. Spawn registers it and flags the level as having a
 * boss. Activate parents it under the game's mover, starts its UbhShotCtrl shot routines, switches
 * the game to this boss and shows the boss health counter, then accepts damage one second later.
 * GetPath builds a DOTween local path moved to start at the boss's current position, and
 * CheckPause freezes or resumes both that path and the shots. GetHit and the shield loop drain HP
 * and update the counter; at zero HP arrow bullets are cleared and Die plays the death effects,
 * hands spawning back to LevelManager and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossArrow : EnemyClass
{
    /// <summary>
    /// Index passed to SwitchToBoss and used to pick this boss's sound from GameConfig.BossSFX on
    /// death.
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
    /// Handle of the running shield loop, kept so that leaving the shield can stop it.
    /// </summary>
    Coroutine shieldRoutine;
    public ExplosionSize explosionSize;

    void Update()
    {

    }
    /// <summary>
    /// Kills the movement tween, if one was built, so it no longer drives this transform.
    /// </summary>
    public override void Reset()
    {
        if (path != null) 
        { 
            path.Kill();
        }
    }

    public override void Spawn()
    {
        LevelManager.instance.hasBoss = true;
        EnemyManager.instance.curEnemiesInGame.Add(this);
        ChangeColor(false);
        HP = maxHP;
        gc = GameConfig.instance;
    }
    public override void Activate()
    {
        // Shots start at once, but active stays false for the first second, so GetHit ignores
        // damage until activateLater sets it.
        StartCoroutine(activateLater());
        // Relies on gc, which Spawn assigns, so Spawn has to run first.
        transform.SetParent(gc.Mover.transform);
        DoWeapon();
        gc.SwitchToBoss(bossNumber);
        gc.curGUI.ShowBossCounter();
    }

    IEnumerator activateLater()
    {
        yield return new WaitForSeconds(1);
        active = true;
    }
    public override void GetPath(DOTweenPath newPath, float delay)
    {
        if (newPath != null)
        {
            // A 0.01 lookahead keeps the boss turned along its direction of travel, speed-based
            // timing makes speed a rate rather than a duration, and the path repeats 99 times
            // after the given delay.
            path = transform.DOLocalPath(GetWaypointsBoss(newPath.wps), speed, newPath.pathType, PathMode.TopDown2D, newPath.pathResolution, newPath.pathColor)
                .SetLookAt(0.01f, transform.forward, -Vector3.right).SetEase(newPath.easeType).SetSpeedBased(true).SetLoops(99).SetDelay(delay);
        }
    }

    public Vector3[] GetWaypointsBoss(List<Vector3> wps)
    {
        // Moves every waypoint by the same offset so the path starts where the boss stands: at
        // local (5,3,0) with waypoints (0,0,0) and (2,0,0) it returns (5,3,0) and (7,3,0). The
        // list passed in is changed in place, and an empty list throws on wps[0].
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
        // Pausing also clears active, so hits during a pause do nothing; resuming re-enables
        // damage, the path and every shot routine.
        if (pause)
        {
            active = false;
            if (path != null)
            {
                path.Pause();

            }
            foreach (UbhShotCtrl ubh in shotControl)
            {
                ubh.StopShotRoutine();
            }
        }
        else
        {
            active = true;
            if (path != null)
            {
                path.Play();
            }
            foreach (UbhShotCtrl ubh in shotControl)
            {
                ubh.StartShotRoutine();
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
        // Hits are ignored before activation finishes, while paused, after Die, or while
        // isInvincible is set.
        if (!active || isInvincible)
        {
            return;
        }

        HP -= damage;
        // HP is a float, so the counter gets a fraction: 25 damage against 100 max HP passes 0.75,
        // and an overkill makes it negative.
        gc.curGUI.AdjustBossCounter(HP / maxHP);
        StartCoroutine(GetHitAnimation());

        if (HP <= 0)
        {
            // On the killing blow each live EnemyArrowBullet in the enemy list is told to
            // Disappear before Die runs; the implicit bool check skips destroyed entries.
            for (int i = 0; i < EnemyManager.instance.curEnemiesInGame.Count; i++)
            {
                
                if (EnemyManager.instance.curEnemiesInGame[i])
                {
                    EnemyArrowBullet enemyBullet = EnemyManager.instance.curEnemiesInGame[i].gameObject.GetComponent<EnemyArrowBullet>();
                    if (enemyBullet != null)
                    {
                        enemyBullet.Disappear();
                    }
                }
            }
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

        // Repeated enter calls while already inside are ignored, so only one damage loop runs at a
        // time.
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
        // tick even when GetHit ignores the hit.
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
        Debug.Log("die again");
        // Clearing active first makes any further hit return early, so Die does not run again
        // before Destroy takes effect.
        active = false;
        StopWeapon();
        Screenshakes.instance.EnemyDestroyed();

        SpawnManager.instance.DoEnemyExplosion(transform.position, explosionSize);

        SpawnManager.instance.DoScorePointSpawn(transform.position, value);
        SpawnManager.instance.DoScoreDisplay(transform.position + new Vector3(0, 1, 0), value);

        SoundScript.instance.PlayEnemyExplodeSound();
        SoundScript.instance.PlayOneTimeSound(GameConfig.instance.BossSFX[bossNumber]);

        // Clears the boss flag set in Spawn, then asks LevelManager for the next layout.
        LevelManager.instance.hasBoss = false;

        LevelManager.instance.SpawnLayout(true);
        gc.curGUI.DisableBossCounter();

        EffectsCamera.instance.glitch(0.5f, 0.7f);

        // Integer Random.Range returns -10 to 9, so each extra explosion and glitch lands within
        // that offset on x and y.
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);
        SpawnManager.instance.DoEnemyExplosion(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0), explosionSize);

        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
        SpawnManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));


        Despawn();
    }

    IEnumerator OutlineFade(SpriteRenderer spriteRenderer)
    {
        // Flickers the sprite after a random wait of up to 0.5 seconds, switching alpha between 0
        // and 0.75 or 0.5 over 0.4 seconds and ending fully transparent; zero-length fades set the
        // alpha at once.
        yield return new WaitForSeconds(Random.Range(0, 0.5f));
        spriteRenderer.DOFade(0, 0);
        yield return new WaitForSeconds(0.05f);
        spriteRenderer.DOFade(0.75f, 0);
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.DOFade(0, 0);
        yield return new WaitForSeconds(0.05f);
        spriteRenderer.DOFade(0.5f, 0);
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.DOFade(0, 0);
        yield return new WaitForSeconds(0.05f);
        spriteRenderer.DOFade(0.5f, 0);
        yield return new WaitForSeconds(0.05f);
        spriteRenderer.DOFade(0, 0);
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
        // The range runs to 1.01, so the test below 0.5 passes about 0.5/1.01 of the time, roughly
        // 49.5%.
        float dropChance = Random.Range(0f, 1.01f);

        if (dropChance < 0.5)
        {
            SpawnManager.instance.DoDropPoint(transform.position);
        }
    }
}
