/*
 * Resolves a category and name to an asset, either from an asset bundle registered for that pair
 * or from Unity's Resources folder, and keeps the bundle registrations in the save game. The
 * lookup key is category, underscore, name. A key added through Add makes GetResource open the
 * bundle in a coroutine and load the asset of that key name from it, while any other key loads
 * through Resources.Load and calls back at once. Opened bundles are shared and counted per
 * request; each request keeps a bundle open ten more seconds, and a cleanup coroutine disposes
 * bundles whose time is up and that have no pending request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DravatroSerialization;

public class ResourcesManager : Singleton<ResourcesManager>
{
    /// <summary>
    /// Maps a category_name key to the bundle name and version that hold the asset; saved and
    /// loaded with the save game.
    /// </summary>
    private Dictionary<string, BundleInfos> m_Dictionary;
    private Dictionary<System.Type, string> m_DefaultResource;

    /// <summary>
    /// When true, ResetData keeps the registered bundles instead of clearing them.
    /// </summary>
    private bool m_FromServer = false;
    /// <summary>
    /// Bundles currently downloading or open, keyed by bundle name; entries are removed only by
    /// CleanOpenedBundle.
    /// </summary>
    private Dictionary<string, OpenedBundle> m_OpenedBundle = new Dictionary<string, OpenedBundle>();
    /// <summary>
    /// Seconds of real time a bundle stays open after it was last requested.
    /// </summary>
    static float BaseOpenedBundleTime = 10.0f;

    #region public delegate
    public delegate void PreLoadBundleCallback(string i_BundleName, bool i_Succes);
    public delegate void GetResourceCallback(string i_LoadID, Object i_Ressource);
    #endregion

    #region private class
    /// <summary>
    /// opened bundle struct
    /// </summary>
    private class OpenedBundle
    {
        public WWW m_Bundle;                            // the opened bundle
        public float m_TimeToClose;                     // the clock when the bundle will close
        private bool m_ForcedToClose;                   // has been forced to close
        /// <summary>
        /// Requests still waiting on this bundle; the cleanup coroutine never disposes a bundle
        /// while this is above zero.
        /// </summary>
        private int inscriptionQty;                     // the number of subscription

        public OpenedBundle(string i_Name, int i_Version)
        {
            m_Bundle = WWW.LoadFromCacheOrDownload(i_Name, i_Version);
            m_TimeToClose = Time.realtimeSinceStartup + BaseOpenedBundleTime;
            inscriptionQty = 0;
            m_ForcedToClose = false;
        }

        public int m_InscriptionQty
        {
            get { return inscriptionQty; }
            set
            {
                // A close forced while requests were pending is applied once the last request
                // releases the bundle: ForceClose runs again and now finds the count at zero.
                inscriptionQty = value;
                if (inscriptionQty == 0 && m_ForcedToClose)
                {
                    ForceClose();
                }
            }
        }

        /// <summary>
        /// force the bundle to be close on the next update
        /// </summary>
        public void ForceClose()
        {
            // With no pending request the close time becomes now, so the next cleanup pass
            // disposes the bundle; otherwise the flag defers the close to the count setter.
            if (m_InscriptionQty == 0)
            {
                m_TimeToClose = Time.realtimeSinceStartup;
            }
            else
            {
                m_ForcedToClose = true;
            }
        }
    }

    private class BundleInfos
    {
        public string m_BundleName;                         // the bundle name
        public int m_BundleVersion;                         // the bundle version

        public BundleInfos(string i_Name, int i_Version)
        {
            m_BundleName = i_Name;
            m_BundleVersion = i_Version;
        }

        /// <summary>
        /// Load the data from the save game
        /// </summary>
        public void LoadData(BinaryReader ao_InputStream)
        {
            // Reads in the same order SaveData writes: name, then version.
            DravatroSerializer<string>.Read(ao_InputStream, ref m_BundleName);
            DravatroSerializer<int>.Read(ao_InputStream, ref m_BundleVersion);
        }

        /// <summary>
        /// Save the SaveGame data
        /// </summary>
        public void SaveData(BinaryWriter ao_OutputStream)
        {
            DravatroSerializer<string>.Write(ao_OutputStream, m_BundleName);
            DravatroSerializer<int>.Write(ao_OutputStream, m_BundleVersion);
        }
    }
    #endregion

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;

        base.Awake();
        // Created in Awake so that Add and LoadGame have a dictionary even before Start runs.
        m_Dictionary = new Dictionary<string, BundleInfos>();
        m_DefaultResource = new Dictionary<System.Type, string>();
    }

    void Start()
    {
        SetDefaultResources();
        FetchDataFromServer();
        Register();
    }

    /// <summary>
    /// Set default resources list
    /// </summary>
    private void SetDefaultResources()
    {
        m_DefaultResource = new Dictionary<System.Type, string>();
        m_DefaultResource.Add(typeof(Texture2D), "DefaultResources/Texture");
    }

    private void FetchDataFromServer()
    {
    }

    #region SaveGameManager
    public void Register()
    {
        // SaveGameManager reads this manager's save inside Register, so LoadGame, or ResetData
        // when no usable save exists, runs during this call; the id is the type name.
        Singleton<SaveGameManager>.Instance.Register(GetType().ToString(), new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));
    }

    public void UnRegister()
    {
        Singleton<SaveGameManager>.Instance.Unregister(GetType().ToString());
    }

    /// <summary>
    /// reset all save game data for this manager
    /// </summary>
    public void ResetData()
    {
        if (!m_FromServer)
        {
            m_Dictionary = new Dictionary<string, BundleInfos>();
        }
    }

    /// <summary>
    ///  Save SaveGame data
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        // Layout: entry count, then for each entry its key, bundle name and version; LoadGame
        // reads the same order.
        DravatroSerializer<int>.Write(ao_OutputStream, m_Dictionary.Count);

        foreach (KeyValuePair<string, BundleInfos> kvp in m_Dictionary)
        {
            DravatroSerializer<string>.Write(ao_OutputStream, kvp.Key);
            kvp.Value.SaveData(ao_OutputStream);
        }
    }

    /// <summary>
    /// Load SaveGame data
    /// </summary>
    public void LoadGame(BinaryReader ao_InputStream)
    {
        int count = 0;
        string name = string.Empty;
        DravatroSerializer<int>.Read(ao_InputStream, ref count);

        // Entries are added to the current dictionary without clearing it; Dictionary.Add throws
        // on a key already present, and SaveGameManager.ReadData catches that and resets this
        // manager.
        for (int i = 0; i < count; ++i)
        {
            DravatroSerializer<string>.Read(ao_InputStream, ref name);
            BundleInfos bundleInfos = new BundleInfos(string.Empty, 0);
            bundleInfos.LoadData(ao_InputStream);

            m_Dictionary.Add(name, bundleInfos);
        }
    }
    #endregion

    #region public
    /// <summary>
    /// Add a resources to the list
    /// </summary>
    public bool Add(string i_Id, string i_Name, int i_Version)
    {
        // Only a strictly newer version replaces a known key: with version 2 stored, Add(id, name,
        // 3) replaces it and returns true, while Add(id, name, 2) returns false; an unknown key is
        // always added.
        if (m_Dictionary.ContainsKey(i_Id))
        {
            if (m_Dictionary[i_Id].m_BundleVersion < i_Version)
            {
                m_Dictionary[i_Id] = new BundleInfos(i_Name, i_Version);
            }
            else
            {
                return false;
            }
        }
        else
        {
            m_Dictionary.Add(i_Id, new BundleInfos(i_Name, i_Version));
        }

        return true;
    }

    public void PreLoadBundle(string i_BundleName, int i_BundleVersion, PreLoadBundleCallback i_Success)
    {
        // Opens the bundle without loading an asset, so a later GetResource within the keep-alive
        // reuses it.
        StartCoroutine(OpenBundle(i_BundleName, i_BundleVersion, i_Success));
    }

    public void GetResource(string i_Category, string i_Name, System.Type i_Type, GetResourceCallback i_Callback, string i_LoadID, bool i_ForceCloseBundle)
    {
        // Category "UI" and name "Icon" give the key "UI_Icon", which is also the asset name
        // looked up inside the bundle.
        if (m_Dictionary.ContainsKey(i_Category + "_" + i_Name))
        {
            StartCoroutine(GetResourceFromBundle(i_Category + "_" + i_Name, i_Type, i_Callback, i_LoadID, i_ForceCloseBundle));
        }
        else
        {
            Object resources;
            // An empty category loads by name alone; otherwise the path is "UI/Icon" for the
            // example above.
            if (i_Category == string.Empty)
            {
                resources = Resources.Load(i_Name, i_Type);
            }
            else
            {
                resources = Resources.Load(i_Category + "/" + i_Name, i_Type);
            }

            // This branch calls back synchronously, with null when Resources.Load finds nothing.
            i_Callback.Invoke(i_LoadID, resources);
        }
    }

    private IEnumerator GetResourceFromBundle(string i_Key, System.Type i_Type, GetResourceCallback i_Callback, string i_LoadID, bool i_ForceCloseBundle)
    {
        // GetBundle takes a reference on the bundle that this coroutine releases below.
        WWW bundle = GetBundle(m_Dictionary[i_Key].m_BundleName, m_Dictionary[i_Key].m_BundleVersion);

        yield return bundle;

        if (bundle.error == null && bundle.assetBundle != null)
        {
            i_Callback.Invoke(i_LoadID, bundle.assetBundle.LoadAsset(i_Key, i_Type));
        }
		else
        {
			Debug.LogError("Unable to open bundle : " + m_Dictionary[i_Key].m_BundleName);
            i_Callback.Invoke(i_LoadID, null);
        }

        // Releases the reference on both success and failure; a missed release would keep the
        // bundle from ever being disposed.
        --m_OpenedBundle[m_Dictionary[i_Key].m_BundleName].m_InscriptionQty;
        if (i_ForceCloseBundle)
        {
            // Runs after the release, so the bundle closes on the next cleanup pass unless other
            // requests still hold it.
            m_OpenedBundle[m_Dictionary[i_Key].m_BundleName].ForceClose();
        }
    }

    private IEnumerator OpenBundle(string i_BundleName, int i_BundleVersion, PreLoadBundleCallback i_Success)
    {
        WWW bundle = GetBundle(i_BundleName, i_BundleVersion);

        yield return bundle;

        // The reference is dropped as soon as the download finishes, so a preloaded bundle stays
        // open only until its keep-alive runs out.
        --m_OpenedBundle[i_BundleName].m_InscriptionQty;
        if (i_Success != null)
        {
            if (bundle.error == null && bundle.assetBundle != null)
            {
                i_Success.Invoke(i_BundleName, true);
            }
            else
            {
                Debug.LogError("Unable to open bundle : " + i_BundleName);
                i_Success.Invoke(i_BundleName, false);
            }
        }
    }

    /// <summary>
    /// Load a default resource. For replacing the asked resource if it doesnt exist.
    /// </summary>
    /// <param name="i_Type"></param>
    /// <param name="i_Callback"></param>
    private void LoadDefaultResource(System.Type i_Type, GetResourceCallback i_Callback, string i_LoadID)
    {
        // The path is "Default/" plus the mapped entry; a type missing from the map throws
        // KeyNotFoundException.
        i_Callback.Invoke(i_LoadID, Resources.Load("Default/" + m_DefaultResource[i_Type], i_Type));
    }

    private WWW GetBundle(string i_Name, int i_Version)
    {
        // An already open bundle is reused whatever version is asked for; its keep-alive is pushed
        // back and its count raised.
        if (m_OpenedBundle.ContainsKey(i_Name))
        {
            m_OpenedBundle[i_Name].m_TimeToClose = Time.realtimeSinceStartup + BaseOpenedBundleTime;
            m_OpenedBundle[i_Name].m_InscriptionQty++;
            return m_OpenedBundle[i_Name].m_Bundle;
        }
        else
        {
            OpenedBundle bundle = new OpenedBundle(i_Name, i_Version);
            bundle.m_InscriptionQty++;
            m_OpenedBundle.Add(i_Name, bundle);

            // The cleanup coroutine is started only when the map goes from empty to one entry,
            // since it stops once the map is empty.
            if (m_OpenedBundle.Count == 1)
            {
                StartCoroutine(CleanOpenedBundle());
            }

            return bundle.m_Bundle;
        }
    }

    private IEnumerator CleanOpenedBundle()
    {
        while (m_OpenedBundle.Count > 0)
        {
            yield return 0;

            foreach (KeyValuePair<string, OpenedBundle> kvp in m_OpenedBundle)
            {
                if (kvp.Value.m_TimeToClose <= Time.realtimeSinceStartup && kvp.Value.m_InscriptionQty == 0)
                {
                    kvp.Value.m_Bundle.Dispose();
                    // The loop breaks right after a removal, so at most one bundle closes per
                    // frame and enumeration does not continue over a changed dictionary.
                    m_OpenedBundle.Remove(kvp.Key);
                    break;
                }
            }
        }
    }
    #endregion
}
