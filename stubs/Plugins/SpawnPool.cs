// Stand-in for the PoolManager plug-in: SpawnPool (a group of reusable instances) and PrefabPool (one prefab's instances).
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool
{
    public Transform prefab;
    // Instances made inactive when the pool is created.
    public int preloadAmount = 1;
    public bool _logMessages;

    internal SpawnPool spawnPool;
    internal readonly List<Transform> spawned = new List<Transform>();
    internal readonly List<Transform> despawned = new List<Transform>();
    int made;

    public PrefabPool(Transform prefab) { this.prefab = prefab; }

    public PrefabPool() { }

    internal Transform MakeInstance()
    {
        GameObject go = (GameObject)Object.Instantiate(prefab.gameObject);
        Transform t = go.transform;
        t.name = prefab.name + (++made).ToString("000");
        t.parent = spawnPool.transform;
        return t;
    }

    internal void Preload()
    {
        while (spawned.Count + despawned.Count < preloadAmount)
        {
            Transform t = MakeInstance();
            t.gameObject.SetActive(false);
            despawned.Add(t);
        }
        if (_logMessages) Debug.Log("SpawnPool " + spawnPool.name + " (" + prefab.name + "): preloaded " + preloadAmount);
    }
}

public class SpawnPool : MonoBehaviour
{
    /// <summary>
    /// Nothing in this stub reads poolName, and the pool is not added to any registry; in the
    /// plug-in, a SpawnPool registers itself under this name when it wakes, so other code can look
    /// it up by name.
    /// </summary>
    public string poolName = "";

    readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
    // Pending Despawn(instance, seconds): instance -> time due.
    readonly Dictionary<Transform, float> delayed = new Dictionary<Transform, float>();

    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        if (prefabPool == null || prefabPool.prefab == null || FindPool(prefabPool.prefab) != null) return;
        prefabPool.spawnPool = this;
        prefabPools.Add(prefabPool);
        prefabPool.Preload();
    }

    PrefabPool FindPool(Transform prefab)
    {
        foreach (PrefabPool pp in prefabPools) if (pp.prefab == prefab) return pp;
        return null;
    }

    // An inactive pooled instance is reused, else a new one is made under the pool; it comes back active.
    public Transform Spawn(Transform prefab)
    {
        if (prefab == null) return null;
        PrefabPool pp = FindPool(prefab);
        if (pp == null)
        {
            pp = new PrefabPool(prefab) { preloadAmount = 0 };
            CreatePrefabPool(pp);
        }
        pp.despawned.RemoveAll(t => t == null);
        Transform inst;
        if (pp.despawned.Count > 0)
        {
            inst = pp.despawned[0];
            pp.despawned.RemoveAt(0);
        }
        else
        {
            inst = pp.MakeInstance();
        }
        pp.spawned.Add(inst);
        delayed.Remove(inst);
        inst.parent = transform;
        inst.position = Vector3.zero;
        inst.rotation = Quaternion.identity;
        inst.gameObject.SetActive(true);
        return inst;
    }

    public void Despawn(Transform instance)
    {
        if (instance == null) return;
        delayed.Remove(instance);
        foreach (PrefabPool pp in prefabPools)
        {
            if (!pp.spawned.Remove(instance)) continue;
            pp.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            return;
        }
        Debug.LogError("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
    }

    // Despawns the instance after the given seconds, unless it is despawned before.
    public void Despawn(Transform instance, float seconds)
    {
        if (instance == null) return;
        if (seconds <= 0f) Despawn(instance);
        else delayed[instance] = Time.time + seconds;
    }

    void Update()
    {
        if (delayed.Count == 0) return;
        float now = Time.time;
        foreach (KeyValuePair<Transform, float> kv in new List<KeyValuePair<Transform, float>>(delayed))
        {
            if (kv.Key == null) delayed.Remove(kv.Key);
            else if (kv.Value <= now) Despawn(kv.Key);
        }
    }
}
