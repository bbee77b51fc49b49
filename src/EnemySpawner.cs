/*
 * Places enemies from the "Enemies" pool at its own position and hands them a path when a trigger
 * area reaches it. OnSpawn must run first: it fetches the pool, picks prefabs from EnemyManager by
 * enemyToSpawn and records each spawned enemy in EnemySpawned. Activate, called from
 * OnTriggerEnter2D or directly in the blocker case, then activates every recorded enemy and gives
 * each the spawner's own DOTweenPath with a staggered delay. The finished flag limits activation
 * to one pass per spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

/// <summary>
/// EnemySpawner: Spawns enemies on trigger. Options about enemy type and path are availible by edit.
/// </summary>

public class EnemySpawner : MonoBehaviour
{
    private EnemyManager enemyManager;
    private PathologicalGames.SpawnPool pool;
    public LayoutClass thisLayout;

    /// <summary>
    /// spawnOnCollider selects the trigger tag: 0 screenArea, 1 middleArea, 2 lowerArea; any other
    /// value never activates the spawner.
    /// </summary>
    [Header("Spawn On")]
    public int spawnOnCollider;

    [Header("Enemy Prefabs")]
    public EnemyType enemyToSpawn;
    /// <summary>
    /// Base start delay for the first enemy's path; each later enemy adds another step.
    /// </summary>
    public float delay;
    /// <summary>
    /// Filled by SpawnEnemy and walked by Activate.
    /// </summary>
    public List<EnemyClass> EnemySpawned = new List<EnemyClass>();

    /// <summary>
    /// Only the arrow types use this count; zero or less spawns no arrows.
    /// </summary>
    public int enemiesToSpawns = 1;
    /// <summary>
    /// Set by Activate so later triggers leave the enemies and their paths untouched.
    /// </summary>
    public bool finished;

    [Header("Path")]
    public List<DOTweenPath> Paths = new List<DOTweenPath>();
    /// <summary>
    /// Seconds added per enemy so path starts are spread out.
    /// </summary>
    public float step = 0.5f;

    //--------------------------------------------------------------
    void Awake()
    {
        // Removes the spawner's own sprite at startup so it is not drawn during play.
        Destroy(GetComponent<SpriteRenderer>());
        enemyManager = EnemyManager.instance;

    }

    //--------------------------------------------------------------
    public void OnTriggerEnter2D(Collider2D hit)
    {

        // Example: with 1, only a collider tagged middleArea activates; screenArea and lowerArea
        // are ignored.
        if (spawnOnCollider == 0)
        {
            if (hit.gameObject.tag == "screenArea")
            {
                Activate();
            }
        }
        else if (spawnOnCollider == 1)
        {
            if (hit.gameObject.tag == "middleArea")
            {
                Activate();
            }
        }
        else if (spawnOnCollider == 2)
        {
            if (hit.gameObject.tag == "lowerArea")
            {
                Activate();
            }
        }
    }

    //--------------------------------------------------------------
    public void OnSpawn()
    {
        // Fetched here because SpawnEnemy spawns from this pool; any enemy type not listed in the
        // switch spawns nothing.
        pool = PoolManager.Pools["Enemies"];

        switch (enemyToSpawn)
        {
            case EnemyType.Arrow1:
                ArrowSpawner(0);
                break;
            case EnemyType.Arrow2:
                ArrowSpawner(1);
                break;
            case EnemyType.Arrow3:
                ArrowSpawner(2);
                break;
            case EnemyType.Blocker1:
                BlockerSpawner(0);
                break;
            case EnemyType.Blocker2:
                BlockerSpawner(1);
                break;
            case EnemyType.Torret1_r:
                TorretSpawner(0);
                break;
            case EnemyType.Torret1_l:
                TorretSpawner(1);
                break;
            case EnemyType.Torret2_r:
                TorretSpawner(2);
                break;
            case EnemyType.Torret2_l:
                TorretSpawner(3);
                break;
            case EnemyType.Ice:
                IceSpawner();
                break;
            case EnemyType.DoubleIce:
                DoubleIceSpawner();
                break;
            case EnemyType.Quad:
                QuadSpawner();
                break;
            case EnemyType.Ghost1:
                GhostSpawner(0);
                break;
            case EnemyType.Ghost2:
                GhostSpawner(1);
                break;
            case EnemyType.Rotator:
                RotatorSpawner();
                break;
            case EnemyType.Stack:
                StackSpawner();
                break;
            case EnemyType.IceBoss:
                IceBossSpawner();
                break;
            case EnemyType.ArrowBoss:
                ArrowBossSpawner();
                break;
            case EnemyType.WhaleBoss:
                WhaleBossSpawner();
                break;
            case EnemyType.Endboss:
                EndBossSpawner();
                break;
        }
    }

    //--------------------------------------------------------------
    public void Activate()
    {
        if (finished)
        {
            return;
        }

        // May be null if the spawner has no DOTweenPath; the rotator and turret GetPath overrides
        // then create no path.
        DOTweenPath p = GetComponent<DOTweenPath>();

        int i = 0;
        // Activates and sends the path to all spawned enemies
        foreach (EnemyClass e in EnemySpawned)
        {
            if (e != null)
            {
                e.Activate();
                // Stagger example: delay 1 and step 0.5 give three enemies delays of 1, 1.5 and 2;
                // null entries don't advance i.
                e.GetPath(p, delay + (step * i));
                i++;
            }
        }
        finished = true;
    }
    //--------------------------------------------------------------
    #region Spawner

    void SpawnEnemy(Transform e)
    {
        // Spawned at the spawner's position with the prefab's rotation; Spawn runs before the
        // enemy is added to the list Activate walks.
        Transform newOne = pool.Spawn(e, this.gameObject.transform.position, e.rotation);
        EnemyClass curEnemy = newOne.GetComponent<EnemyClass>();
        curEnemy.Spawn();
        EnemySpawned.Add(curEnemy); // Add to list
    }

    //--------------------------------------------------------------
    void ArrowSpawner(int arrowLevel)
    {
        // Example: enemiesToSpawns 3 spawns three copies of the chosen arrow at the same point;
        // Activate's stagger then separates them along the path.
        for (int i = enemiesToSpawns; i > 0; i--)
        {
            SpawnEnemy(enemyManager.Arrows[arrowLevel].transform);
        }
    }

    //--------------------------------------------------------------
    void ArrowBossSpawner()
    {
        SpawnEnemy(enemyManager.ArrowBoss.transform);
    }

    //--------------------------------------------------------------
    void BlockerSpawner(int blockerLevel)
    {
        SpawnEnemy(enemyManager.Blockers[blockerLevel].transform);

        // Blockers skip the trigger: they are activated as soon as they spawn, and finished then
        // blocks any later trigger activation.
        Activate(); // Automatic activatio of this enemy
    }

    //--------------------------------------------------------------
    void TorretSpawner(int torretLevel)
    {
        SpawnEnemy(enemyManager.Torrets[torretLevel].transform);
    }

    //--------------------------------------------------------------
    void IceSpawner()
    {
        // Integer Random.Range excludes the upper bound, so any Ice variant can be chosen, each
        // with equal chance.
        SpawnEnemy(enemyManager.Ice[UnityEngine.Random.Range(0, enemyManager.Ice.Length)].transform);
    }

    //--------------------------------------------------------------
    void DoubleIceSpawner()
    {
        SpawnEnemy(enemyManager.DoubleIce[UnityEngine.Random.Range(0, enemyManager.DoubleIce.Length)].transform);
    }

    //--------------------------------------------------------------
    void IceBossSpawner()
    {
        SpawnEnemy(enemyManager.IceBoss.transform);
    }

    //--------------------------------------------------------------
    void WhaleBossSpawner()
    {
        SpawnEnemy(enemyManager.WhaleBoss.transform);
    }

    //--------------------------------------------------------------
    void QuadSpawner()
    {
        SpawnEnemy(enemyManager.Quad[0].transform);
    }

    //--------------------------------------------------------------
    void RotatorSpawner()
    {
        SpawnEnemy(enemyManager.Rotator[0].transform);
    }

    //--------------------------------------------------------------
    void StackSpawner()
    {
        SpawnEnemy(enemyManager.Stack[0].transform);
    }

    //--------------------------------------------------------------
    void GhostSpawner(int i)
    {
        SpawnEnemy(enemyManager.Ghosts[i].transform);
    }

    //--------------------------------------------------------------
    void EndBossSpawner()
    {
        // The end boss is three prefabs spawned at the same spot and listed in order, so Activate
        // gives them delays of delay, delay + step and delay + 2 * step.
        SpawnEnemy(enemyManager.EndBoss[0].transform);
        SpawnEnemy(enemyManager.EndBoss[1].transform);
        SpawnEnemy(enemyManager.EndBoss[2].transform);
    }

    //--------------------------------------------------------------

    #endregion
}
