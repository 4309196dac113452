using System.Collections.Generic;
using System.Linq;
using Lean.Pool;
using UnityEngine;

public enum OBJECTPOOL
{
    CHARACTER
}

/// <summary>
/// A pool of one prefab. Spawned objects come back on Despawn, at once or after a delay, and each
/// spawn and despawn fires the object's LeanPoolable events. A pool stays reachable through Get
/// until the next scene's pool of that kind replaces it, so Get still answers while its scene
/// unloads.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    static readonly Dictionary<OBJECTPOOL, ObjectPooler> m_Pools = new Dictionary<OBJECTPOOL, ObjectPooler>();

    public OBJECTPOOL m_Type;
    public GameObject m_Prefab;

    readonly List<GameObject> m_Spawned = new List<GameObject>();
    readonly Stack<GameObject> m_Free = new Stack<GameObject>();
    readonly Dictionary<GameObject, float> m_Delayed = new Dictionary<GameObject, float>();

    void Awake()
    {
        m_Pools[m_Type] = this;
    }

    void Update()
    {
        foreach (KeyValuePair<GameObject, float> delayed in m_Delayed.Where(pair => pair.Value <= Time.time).ToArray())
            Despawn(delayed.Key);
    }

    public static ObjectPooler Get(OBJECTPOOL type)
    {
        return m_Pools[type];
    }

    /// <summary>
    /// Finishes every pool's delayed despawns now.
    /// </summary>
    public static void AllDelayDespawn()
    {
        foreach (ObjectPooler pool in m_Pools.Values)
        {
            foreach (GameObject go in pool.m_Delayed.Keys.ToArray())
                pool.Despawn(go);
        }
    }

    public GameObject Spawn(Vector3 pos, Transform parent)
    {
        GameObject go = m_Free.Count > 0 ? m_Free.Pop() : Instantiate(m_Prefab, pos, Quaternion.identity, parent);
        go.transform.position = pos;
        go.transform.SetParent(parent);
        go.SetActive(true);
        m_Spawned.Add(go);
        LeanPoolable poolable = go.GetComponent<LeanPoolable>();
        if (poolable != null)
            poolable.OnSpawn.Invoke();
        return go;
    }

    public void Despawn(GameObject go, float delay = 0f)
    {
        if (delay > 0f)
        {
            m_Delayed[go] = Time.time + delay;
            return;
        }
        if (!m_Spawned.Remove(go))
            return;
        m_Delayed.Remove(go);
        go.SetActive(false);
        m_Free.Push(go);
        LeanPoolable poolable = go.GetComponent<LeanPoolable>();
        if (poolable != null)
            poolable.OnDespawn.Invoke();
    }

    public void DespawnAll()
    {
        foreach (GameObject go in m_Spawned.ToArray())
            Despawn(go);
    }
}
