using UnityEngine;

/// <summary>
/// Class helper to load the resources with ResourcesManager.
/// </summary>
public static class Data
{
    public static void Load(string i_Category, string i_Name, System.Type i_Type, ResourcesManager.GetResourceCallback i_Callback, string i_LoadID, bool i_ForceCloseBundle = false)
    {
        ResourcesManager.Instance.GetResource(i_Category, i_Name, i_Type, i_Callback, i_LoadID, i_ForceCloseBundle);
    }
}
