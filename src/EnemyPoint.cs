/*
 * Pooled effect that, each time it is spawned, starts at minScale on x and y, tweens up to
 * maxScale over time with easeType, then despawns itself.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class EnemyPoint : ExplosionClass
{
    public float time;
    public float minScale;
    public float maxScale;
    public Ease easeType;

    void OnSpawned()
    {
        transform.SetLocalScale(minScale, minScale, 1);

        DoExplosion();
    }

    void DoExplosion()
    {
        transform.DOScale(maxScale, time).SetEase(easeType)
            .OnComplete(Delete);
    }

    void Delete()
    {
        Despawn();
    }
}
