/*
 * Damage-dealing projectile that checks for deletion every frame and deletes itself on every
 * impact. Enemies and code tiles take Damage and get a hit explosion, the player takes a
 * projectile hit, and hitting nothing still explodes.
 */
using UnityEngine;

public class Bullet : ProjectileClass
{
    [Header("Damage")]
    public float Damage;

    [Header("Trail")]
    public TrailRenderer trail;

    public void Update()
    {
        CheckDelete();
    }
    
    public override void HitEnemy(EnemyClass enemy)
    {
        if (!enemy.active) return;
        enemy.GetHit(Damage);

        SpawnManager.instance.DoBulletHitExplosion(transform.position);

        Delete();
    }

    public override void HitPlayer(Player player)
    {
        player.GetHitByProjectile();
        Delete();
    }

    public override void HitCode(CodeTile code, bool asEnemy)
    {
        if (!code.active) return;

        SpawnManager.instance.DoBulletHitExplosion(transform.position);

        code.GetHit(Damage, id, 0f, true);
        // The impulse points from the bullet to the tile and grows with their distance: 0.5 units
        // apart gives magnitude 5.
        code.GetComponent<Rigidbody2D>().AddForce((code.transform.position - transform.position)*10, ForceMode2D.Impulse);

        Delete();
    }

    public override void HitNothing()
    {
        SpawnManager.instance.DoBulletHitExplosion(transform.position);
        Delete();
    }

    public override void OnSpawn()
    {
        // Clearing the trail drops any points recorded before this spawn, so no streak is drawn
        // from an earlier position.
        if (trail)
        {
            trail.sortingLayerName = "ProjectilesTrail";
            trail.Clear();
        }
    }
}
