/*
 * Standard layout. At spawn it links every child EnemySpawner back to itself and spawns them. The
 * first time the "screenArea" trigger touches it, it asks LevelManager to chain the next layout,
 * unless it is a boss layout.
 */
using UnityEngine;

public class NormalLayout : LayoutClass
{
    EnemyManager enemyManager;

    public bool isBoss;
    bool spawnedNew = false;

    public EnemySpawner[] enemySpawner; //Spawns enemies

    void Awake()
    {
        Destroy(GetComponent<SpriteRenderer>());
    }

    void Start()
    {
        enemyManager = EnemyManager.instance;
    }

    public override void OnSpawn()
    {
        enemySpawner = gameObject.GetComponentsInChildren<EnemySpawner>();

        foreach (var item in enemySpawner)
        {
            item.thisLayout = this;
            item.OnSpawn();
        }
    }
    
    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "screenArea" && !spawnedNew && !isBoss) //The screen behind the player-> Next Layout
        {
            active = true;
            LevelManager.instance.SpawnLayout(false);
            spawnedNew = true;
        }
    }
}
