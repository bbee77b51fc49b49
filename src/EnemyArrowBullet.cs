using UnityEngine;

/// <summary>
/// Marks the arrow boss's bullet enemies, which are cleared when the boss dies.
/// </summary>
public class EnemyArrowBullet : MonoBehaviour
{
    public void Disappear()
    {
        Destroy(gameObject);
    }
}
