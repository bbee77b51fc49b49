/*
 * Forwards trigger hits on a separate collider to the Player among its parents, choosing the kind
 * of hit by tag. Objects tagged hitable find their EnemyClass among the hit object's parents.
 */
using UnityEngine;

public class PlayerHitCollider : MonoBehaviour
{
    Player player;

    public void Awake()
    {
        player = GetComponentInParent<Player>();
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "enemy")
        {
            player.GetHitByEnemy(hit.gameObject.GetComponent<EnemyClass>());
        }else
        if (hit.gameObject.tag == "codeObject")
        {
            player.GetHitByCode(hit.gameObject.GetComponent<CodeTile>());
        }else
        if (hit.gameObject.tag == "hitable")
        {
            player.GetHitByEnemy(hit.gameObject.GetComponentInParent<EnemyClass>());
        }
    }
}
