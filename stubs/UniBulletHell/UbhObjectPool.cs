// Working replacement for the UniBulletHell bullet pattern library: the pool that holds all bullets as its children.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Hands out bullets: an inactive one made from the same prefab, or a new child copy.</summary>
public class UbhObjectPool : MonoBehaviour
{
    public static UbhObjectPool Instance;

    readonly List<KeyValuePair<GameObject, GameObject>> bullets = new List<KeyValuePair<GameObject, GameObject>>(); // copy, prefab

    void Awake() => Instance = this;

    /// <summary>Places the bullet at position and activates it.</summary>
    public GameObject GetBullet(GameObject prefab, Vector3 position)
    {
        bullets.RemoveAll(b => b.Key == null);
        foreach (KeyValuePair<GameObject, GameObject> b in bullets)
        {
            if (b.Value == prefab && !b.Key.activeSelf)
            {
                b.Key.transform.position = position;
                b.Key.SetActive(true);
                return b.Key;
            }
        }
        GameObject bullet = Instantiate(prefab, position, prefab.transform.rotation, transform);
        bullet.SetActive(true);
        bullets.Add(new KeyValuePair<GameObject, GameObject>(bullet, prefab));
        return bullet;
    }
}
