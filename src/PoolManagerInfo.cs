/*
 * Registers prefabs with PoolManager from a serialized list of entries, each giving a prefab
 * folder, a prefab name and an object count. On Start, entries marked persistent go to the static
 * pool and the others to the regular pool. On destroy only the non-persistent ones are removed
 * again, by prefab name, so persistent pools outlive this component.
 */
using UnityEngine;
using System;

public class PoolManagerInfo : MonoBehaviour
{

    [Serializable]
    public class PoolInfo
    {
        public GameObject m_GameObject;
        public string m_PrefabFolder;
        public string m_PrefabName;
        /// <summary>
        /// Passed as the pool size; defaults to 1.
        /// </summary>
        public int m_Nb;											// objects in pool
        public bool m_Selected;										// is selected ?
        public bool m_Persistent;									// Persistent ?
        // Use this for initialization
        public PoolInfo()
        {
            m_PrefabFolder = string.Empty;
            m_PrefabName = string.Empty;
            m_GameObject = null;
            m_Nb = 1;
            m_Selected = false;
            m_Persistent = false;
        }
    }
    public System.Collections.Generic.List<PoolInfo> m_ObjectPoolInfo;
    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        foreach (PoolInfo l_Pool in m_ObjectPoolInfo)
        {
            if (l_Pool.m_Persistent)
            {
                PoolManager.Instance.AddPrefabToStaticPool(l_Pool.m_PrefabFolder, l_Pool.m_PrefabName, null, l_Pool.m_Nb);
            }
            else
            {
                PoolManager.Instance.AddPrefabToPool(l_Pool.m_PrefabFolder, l_Pool.m_PrefabName, null, l_Pool.m_Nb);
            }
        }
    }

    private void OnDestroy()
    {
        foreach (PoolInfo l_Pool in m_ObjectPoolInfo)
        {
            // The Instance check skips removal when the pool manager itself no longer exists.
            if (!l_Pool.m_Persistent && PoolManager.Instance != null)
            {
                PoolManager.Instance.RemovePrefabFromPool(l_Pool.m_PrefabName);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
