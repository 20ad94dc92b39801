using UnityEngine;

public class PoolManager : Singleton<PoolManager>
{
    public void AddPrefabToPool(string as_Folder, string as_Name, Transform ao_Parent, int ai_Count)
    {
    }

    public void AddPrefabToStaticPool(string as_Folder, string as_Name, Transform ao_Parent, int ai_Count)
    {
    }

    public void RemovePrefabFromPool(string as_Name)
    {
    }
}
