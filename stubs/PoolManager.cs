// Stand-in for the PathologicalGames PoolManager plug-in: named pools that reuse despawned clones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The scene's pools by name; a pool missing (or gone with its scene) is made on first request.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string poolName]
        {
            get
            {
                if (pools.TryGetValue(poolName, out var p) && p != null) return p;
                p = new GameObject(poolName).AddComponent<SpawnPool>();
                return pools[poolName] = p;
            }
        }
    }

    /// <summary>
    /// A pool in the scene. Its own transform is the group: spawned and despawned instances sit under it
    /// (at the origin, no rotation, as Spawn(prefab) places them) until a script moves or reparents them.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>How long a blank placeholder (a name with no prefab: an effect) stays out before it returns itself.</summary>
        public const float BlankLifetime = 1f;
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<string, List<Transform>> instances = new Dictionary<string, List<Transform>>();
        readonly HashSet<Transform> despawned = new HashSet<Transform>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Transform, float> blanks = new Dictionary<Transform, float>(ReferenceEqualityComparer.Instance);

        /// <summary>For the host: registers a prefab (usually an asset) that Spawn finds by its name.</summary>
        public void Add(GameObject prefab) => prefabs[prefab.name] = prefab;

        /// <summary>Reuses a despawned instance of that prefab or makes a new one, then activates it.</summary>
        public Transform Spawn(string prefabName)
        {
            if (!instances.TryGetValue(prefabName, out var list)) instances[prefabName] = list = new List<Transform>();
            bool blank = !prefabs.TryGetValue(prefabName, out var prefab);
            Transform inst = list.Find(t => t != null && despawned.Contains(t));
            if (inst != null) despawned.Remove(inst);
            else
            {
                inst = blank ? new GameObject(prefabName).transform
                    : Engine.GetGameObject(Engine.Clone(prefab, transform, Vector3.zero)).transform;
                list.Add(inst);
            }
            inst.SetParent(transform);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            if (blank) blanks[inst] = Time.time + BlankLifetime;
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates the instance and keeps it under the pool for reuse.</summary>
        public void Despawn(Transform instance)
        {
            blanks.Remove(instance);
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        void Update()
        {
            foreach (var b in new List<KeyValuePair<Transform, float>>(blanks))
                if (b.Key == null) blanks.Remove(b.Key);
                else if (b.Value <= Time.time) Despawn(b.Key);
        }
    }
}
