// Stand-in for PoolManager (PathologicalGames), which no registry serves: named pools of reusable
// instances. A SpawnPool registers itself when awake; Spawn reuses an idle instance or makes one
// under the pool; Despawn deactivates it and keeps it for the next Spawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        /// <summary>The prefabs this pool can spawn, set by the scene.</summary>
        public List<Transform> prefabs = new List<Transform>();
        readonly List<Transform> m_Idle = new List<Transform>();
        readonly Dictionary<Transform, string> m_Kind = new Dictionary<Transform, string>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            var inst = m_Idle.Find(t => t != null && m_Kind[t] == prefabName);
            if (inst != null)
                m_Idle.Remove(inst);
            else
            {
                var prefab = prefabs.Find(p => p.gameObject.name == prefabName);
                bool active = prefab.gameObject.m_ActiveSelf;
                prefab.gameObject.m_ActiveSelf = false;
                inst = ((GameObject)Instantiate(prefab.gameObject, Vector3.zero, Quaternion.identity, transform)).transform;
                prefab.gameObject.m_ActiveSelf = active;
                m_Kind[inst] = prefabName;
            }
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (!m_Idle.Contains(instance)) m_Idle.Add(instance);
        }
    }
}
