// Stand-in for the PoolManager library (not its code): a SpawnPool registers under its object's
// name when it wakes; Spawn reuses a despawned copy or instantiates one, Despawn hides it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[gameObject.name] = this;
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Transform item = null;
            foreach (var t in despawned)
            {
                // Copies are matched to the prefab by name alone, so prefabs sharing a name share
                // copies; PoolManager keeps a separate pool for each prefab.
                if (t != null && t.gameObject.name == prefab.name)
                {
                    item = t;
                    break;
                }
            }
            if (item != null)
            {
                despawned.Remove(item);
            }
            else
            {
                item = Instantiate(prefab, transform).transform;
            }
            item.position = pos;
            item.rotation = rot;
            PoolManagerUtils.SetActive(item.gameObject, true);
            return item;
        }

        public void Despawn(Transform instance)
        {
            PoolManagerUtils.SetActive(instance.gameObject, false);
            despawned.Add(instance);
        }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get { return pools[key]; }
            set { pools[key] = value; }
        }

        internal void Clear()
        {
            pools.Clear();
        }
    }
}
