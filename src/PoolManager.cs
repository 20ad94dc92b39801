using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of prefabs loaded from Resources, under the given parent or else under
/// itself. The copies of the static pool are kept across scenes and RemovePrefabFromPool leaves
/// them alone; the others are destroyed when their scene's PoolManagerInfo removes them.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    private Dictionary<string, List<GameObject>> m_Pool = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, List<GameObject>> m_StaticPool = new Dictionary<string, List<GameObject>>();

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    public void AddPrefabToPool(string as_Folder, string as_Name, Transform ao_Parent, int ai_Count)
    {
        AddPrefab(m_Pool, as_Folder, as_Name, ao_Parent, ai_Count, false);
    }

    public void AddPrefabToStaticPool(string as_Folder, string as_Name, Transform ao_Parent, int ai_Count)
    {
        AddPrefab(m_StaticPool, as_Folder, as_Name, ao_Parent, ai_Count, true);
    }

    public void RemovePrefabFromPool(string as_Name)
    {
        if (m_Pool.ContainsKey(as_Name))
        {
            foreach (GameObject lo_Copy in m_Pool[as_Name])
            {
                Destroy(lo_Copy);
            }
            m_Pool.Remove(as_Name);
        }
    }

    private void AddPrefab(Dictionary<string, List<GameObject>> ao_Pool, string as_Folder, string as_Name, Transform ao_Parent, int ai_Count, bool ab_Static)
    {
        GameObject lo_Prefab = Resources.Load(as_Folder + "/" + as_Name, typeof(GameObject)) as GameObject;
        if (lo_Prefab == null)
        {
            Debug.LogError("PoolManager: no prefab " + as_Folder + "/" + as_Name);
            return;
        }
        if (!ao_Pool.ContainsKey(as_Name))
        {
            ao_Pool.Add(as_Name, new List<GameObject>());
        }
        for (int i = 0; i < ai_Count; i++)
        {
            GameObject lo_Copy = Instantiate(lo_Prefab);
            lo_Copy.SetActive(false);
            lo_Copy.transform.parent = (ao_Parent != null) ? ao_Parent : transform;
            if (ab_Static)
            {
                DontDestroyOnLoad(lo_Copy);
            }
            ao_Pool[as_Name].Add(lo_Copy);
        }
    }
}
