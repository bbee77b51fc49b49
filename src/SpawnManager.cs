using UnityEngine;
using PathologicalGames;

/// <summary>
/// Spawns the game's effects through the "Explosions" pool. Plain effects go back to the pool
/// after effectTime; effects with their own script (ExplosionClass, GlitchPoint) return
/// themselves.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance;

    [Header("Tiles")]
    public Sprite[] blockTiles;

    [Header("Effect Prefabs")]
    public GameObject bulletHitExplosion;
    public GameObject codeExplosion;
    public GameObject dropPoint;
    public GameObject[] enemyExplosions; // indexed by ExplosionSize
    public GameObject glitchError;
    public GameObject pickupEffect;
    public GameObject playerHitExplosion;
    public GameObject powerupEffect;
    public GameObject powerupFileEffect;
    public GameObject scoreDisplay;
    public GameObject scorePoint;
    public GameObject shieldExplosion;
    public GameObject squareExplosion;

    [Header("Options")]
    public float effectTime = 0.5f;

    void Awake()
    {
        instance = this;
    }

    Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        SpawnPool pool = PoolManager.Pools["Explosions"];
        Transform t = pool.Spawn(prefab.transform, pos, rot);

        if (t.GetComponent<ExplosionClass>() == null && t.GetComponent<GlitchPoint>() == null)
            pool.Despawn(t, effectTime);

        return t;
    }

    public void DoBulletHitExplosion(Vector3 pos)
    {
        Spawn(bulletHitExplosion, pos, Quaternion.identity);
    }

    public void DoCodeExplosion(Transform t, Color color)
    {
        SpriteRenderer sr = Spawn(codeExplosion, t.position, t.rotation).GetComponent<SpriteRenderer>();
        // Keeps the alpha, which the explosion fades in by itself.
        sr.color = new Color(color.r, color.g, color.b, sr.color.a);
    }

    /// <summary>
    /// Drops a GlitchPoint.
    /// </summary>
    public void DoDropPoint(Vector3 pos)
    {
        Spawn(dropPoint, pos, Quaternion.identity);
    }

    public void DoEnemyExplosion(Vector3 pos, ExplosionSize size)
    {
        Spawn(enemyExplosions[(int)size], pos, Quaternion.identity);
    }

    public void DoGlitchError(Vector3 pos)
    {
        Spawn(glitchError, pos, Quaternion.identity);
    }

    public void DoPickupEffect(Vector3 pos)
    {
        Spawn(pickupEffect, pos, Quaternion.identity);
    }

    public void DoPlayerHitExplosion(Vector3 pos)
    {
        Spawn(playerHitExplosion, pos, Quaternion.identity);
    }

    public void DoPowerupEffect(Vector3 pos, Quaternion rot)
    {
        Spawn(powerupEffect, pos, rot);
    }

    public void DoPowerupFileEffect(Vector3 pos)
    {
        Spawn(powerupFileEffect, pos, Quaternion.identity);
    }

    /// <summary>
    /// Floating score text showing value.
    /// </summary>
    public void DoScoreDisplay(Vector3 pos, int value)
    {
        Spawn(scoreDisplay, pos, Quaternion.identity).GetComponent<ScoreDisplay>().Do(value.ToString());
    }

    /// <summary>
    /// A point that flies to the score box and adds value there.
    /// </summary>
    public void DoScorePointSpawn(Vector3 pos, int value)
    {
        Spawn(scorePoint, pos, Quaternion.identity).GetComponent<ScorePointSpawn>().value = value;
    }

    public void DoShieldExplosion(Vector3 pos)
    {
        Spawn(shieldExplosion, pos, Quaternion.identity);
    }

    public void DoSquareExplosion(Vector3 pos)
    {
        Spawn(squareExplosion, pos, Quaternion.identity);
    }
}
