// Working replacement for the PoolManager pooling library: a pool that reuses copies of prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Spawns copies of prefabs as its children, deactivates them on Despawn and hands despawned
    /// copies out again. Copies destroyed meanwhile are dropped from its lists.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && ReferenceEquals(p, this))
                PoolManager.Pools.Remove(poolName);
        }

        /// <summary>Reuses a despawned copy of the prefab or makes one, places and activates it, then sends it OnSpawned.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            DropDestroyed();
            Transform inst = despawned.Find(t => prefabOf[t] == prefab);
            if (inst != null)
            {
                despawned.Remove(inst);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Instantiate(prefab, pos, rot, transform);
                inst.gameObject.SetActive(true);
                prefabOf[inst] = prefab;
            }
            spawned.Add(inst);
            inst.gameObject.BroadcastMessage("OnSpawned");
            return inst;
        }

        /// <summary>Deactivates a spawned copy so it can be reused; does nothing for anything else.</summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnLater(instance, seconds));

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public bool IsSpawned(Transform instance) => spawned.Contains(instance);

        void DropDestroyed()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
            foreach (Transform t in new List<Transform>(prefabOf.Keys))
                if (t == null) prefabOf.Remove(t);
        }
    }
}
