/*
 * Base for explosions that return themselves to the "Explosions" pool.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class ExplosionClass : MonoBehaviour
{
    public void Despawn() {
        PoolManager.Pools["Explosions"].Despawn(gameObject.transform);
    }

}
