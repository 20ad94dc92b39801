/*
 * Persists the state of registered managers, one save per manager id, through a chain of IO
 * providers. A manager registers load, save and reset callbacks; registration reads its data at
 * once, and a missing or unreadable save makes it reset and write fresh data. Writing puts a
 * header of manager id, file version and a version string, followed by the manager's own bytes,
 * into a memory stream and hands it to every provider. Reading asks providers in priority order
 * and uses the first stream returned. The built-in provider keeps files under the persistent data
 * path, passed through DataTransform, and everything is written again when the application quits.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Description: Helper to call from any game file to register assets to save
/// </summary>
public class SaveGameManager : Singleton<SaveGameManager>
{

    /// <summary>
    /// Providers form one static list sorted by ascending priority, filled by the constructor of
    /// each subclass instance.
    /// </summary>
    public class IO_Provider
    {
        /** Static data **/
        private static List<IO_Provider> ms_ProviderList = null;

        /** Internal data **/
        private string m_Name = null;
        private int m_Priority = -1;

        /** Constructor **/
        protected IO_Provider(string ao_Name, int ai_Priority)
        {
            if (ms_ProviderList == null)
            {
                ms_ProviderList = new List<IO_Provider>();
            }

            m_Name = ao_Name;
            m_Priority = ai_Priority;

            bool lb_Inserted = false;
            for (int i = 0; i < ms_ProviderList.Count; ++i)
            {
                // Insertion before the first strictly higher priority keeps equal priorities in
                // creation order: with [50, 100], a new 100 goes after the existing 100 and a new
                // 75 between them.
                if (ms_ProviderList[i].m_Priority > ai_Priority)
                {
                    ms_ProviderList.Insert(i, this);
                    lb_Inserted = true;
                    break;
                }
            }
            if (!lb_Inserted)
            {
                ms_ProviderList.Add(this);
            }
        }

        /** Overrideable functions **/
        protected virtual MemoryStream Read(string ao_ID)
        {
            // Null means this provider has no data for the id, and GetStream moves on to the next
            // one.
            return null;
        }

        protected virtual void Write(string ao_ID, MemoryStream ao_Output)
        {

        }

        protected virtual void Write_Start()
        {

        }

        protected virtual void Write_End()
        {

        }

        /** Statics functions (must be called) **/
        public static MemoryStream GetStream(string ao_ID)
        {
            MemoryStream lo_Memory = null;

            if (ms_ProviderList != null)
            {
                // The first provider, in priority order, that returns a stream wins; null comes
                // back when none does or no provider exists.
                for (int i = 0; i < ms_ProviderList.Count; ++i)
                {
                    lo_Memory = ms_ProviderList[i].Read(ao_ID);
                    if (lo_Memory != null)
                    {
                        Debug.Log("IO Provider '" + ms_ProviderList[i].m_Name + "' was used to load data");
                        break;
                    }
                }
            }
            return lo_Memory;
        }

        public static void WriteStream(string ao_ID, MemoryStream ao_Output)
        {
            if (ms_ProviderList != null)
            {
                for (int i = 0; i < ms_ProviderList.Count; ++i)
                {
                    // Every provider receives the same stream object, so each one must seek to the
                    // start before reading it, as the default provider does.
                    ms_ProviderList[i].Write(ao_ID, ao_Output);
                }
            }
        }

        /// <summary>
        /// Called with true before and false after WriteAllData writes every manager.
        /// </summary>
        public static void SignalMassWrite(bool ab_Start)
        {
            if (ms_ProviderList != null)
            {
                for (int i = 0; i < ms_ProviderList.Count; ++i)
                {
                    if (ab_Start)
                    {
                        ms_ProviderList[i].Write_Start();
                    }
                    else
                    {
                        ms_ProviderList[i].Write_End();
                    }
                }
            }
        }
    }

    private class DefaultIOProvider : IO_Provider
    {
        public DefaultIOProvider()
            : base("default", 100)
        {
        }

        protected override MemoryStream Read(string ao_ID)
        {
            MemoryStream lo_Memory = null;
            Stream lo_SaveGameFile = null;
            Debug.Log("Application.persistentDataPath : " + Application.persistentDataPath);
            // For id "ResourcesManager" and the default fields this is
            // persistentDataPath/savegame/ResourcesManager.svg.
            string ls_Savefile = Application.persistentDataPath + "/" + Singleton<SaveGameManager>.Instance.m_SaveGameFolder + "/" + ao_ID + Singleton<SaveGameManager>.Instance.m_SaveFileExtension;
            try
            {
                // Any failure to open, a missing file included, returns null so ReadData resets
                // the manager.
                lo_SaveGameFile = new FileStream(ls_Savefile, FileMode.Open);
            }
            catch
            {
                Debug.LogWarning("WARNING : SaveGameManager_ReadData : " + ls_Savefile + " doesn't exist! or first time save");
                return lo_Memory;
            }

            try
            {
                lo_Memory = new MemoryStream();
                // A file that fails to decrypt is treated as absent too: null goes back and the
                // manager is reset and rewritten.
                DataTransform.Decrypt(lo_SaveGameFile, lo_Memory);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                lo_SaveGameFile.Close();
                return null;
            }

            if (lo_SaveGameFile != null)
            {
                lo_SaveGameFile.Close();
            }
            return lo_Memory;
        }

        protected override void Write(string ao_ID, MemoryStream ao_Output)
        {
            string ls_Savefile = Application.persistentDataPath + "/" + Singleton<SaveGameManager>.Instance.m_SaveGameFolder + "/" + ao_ID + Singleton<SaveGameManager>.Instance.m_SaveFileExtension;
            FileStream lo_SaveGameFile = null;
            try
            {
                // Data goes to a .tmp file first; if that file cannot be created the existing save
                // is left untouched.
                lo_SaveGameFile = new FileStream(ls_Savefile + ".tmp", FileMode.Create);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                return;
            }

            try
            {
                ao_Output.Seek(0, SeekOrigin.Begin);
                DataTransform.Encrypt(ao_Output, lo_SaveGameFile);
                lo_SaveGameFile.Close();
                // The previous save is replaced only once the new one is whole.
                File.Move(ls_Savefile + ".tmp", ls_Savefile, true);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            finally
            {
                lo_SaveGameFile.Close();
            }
        }

        protected override void Write_Start()
        {

        }

        protected override void Write_End()
        {

        }
    }

    /// <summary>
    /// public fields
    /// </summary>
    public string m_SaveFileExtension = ".svg";
    /// <summary>
    /// Folder under Application.persistentDataPath that holds one file per manager id.
    /// </summary>
    public string m_SaveGameFolder = "savegame";
    public string m_SaveGameFileExtension = ".svg";

    /// <summary>
    /// Written into each file header.
    /// </summary>
    public int m_FileVersion = 1;
    /// <summary>
    /// Set from the header of the most recently read file, overwritten on each read.
    /// </summary>
    [HideInInspector]
    public int m_CurrentFileVersion = 1;

    /// <summary>
    /// private fields
    /// </summary>
    private Dictionary<string, RegisteredGameData> m_GameDataCallbackList;

    private DefaultIOProvider m_DefaultIOProvider;

    // Use this for initialization
    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();

        m_GameDataCallbackList = new Dictionary<string, RegisteredGameData>();
        // Creating the provider adds it to the static provider list; this is the provider that
        // reads and writes the save files.
        m_DefaultIOProvider = new DefaultIOProvider();

        CreateDirectory();
    }

    public void Start()
	{
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
        m_GameDataCallbackList = null;
    }

    /// <summary>
    /// Called by Unity before the apsplication quit
    /// </summary>
    public void OnApplicationQuit()
    {
        // Every registered manager is written when the application quits.
        WriteAllData();
    }

    #region public methods
    public void Register(string i_id, RegisteredGameData.Load i_load, RegisteredGameData.Save i_save, RegisteredGameData.Reset i_reset)
    {
        // Dictionary.Add below throws for an id already registered.
        DRAVATRODebug.AssertFail(!m_GameDataCallbackList.ContainsKey(i_id), "ASSERTFAIL : GameManager_Register : " + i_id + "already register");

        m_GameDataCallbackList.Add(i_id, new RegisteredGameData(i_id, i_load, i_save, i_reset));

        // The read happens immediately, so the manager's load or reset callback runs inside
        // Register and its state must be ready for that.
        ReadData(m_GameDataCallbackList[i_id]);
    }

    public void WriteSaveGame(string i_id)
    {
        // Unknown ids are ignored.
        if (m_GameDataCallbackList.ContainsKey(i_id))
        {
            WriteData(m_GameDataCallbackList[i_id]);
        }
    }

    public void ReadSaveGame(string i_id)
    {
        if (m_GameDataCallbackList.ContainsKey(i_id))
        {
            ReadData(m_GameDataCallbackList[i_id]);
        }
    }

    public void ResetAllSaveGames()
    {
        foreach (KeyValuePair<string, RegisteredGameData> l_KVP in m_GameDataCallbackList)
        {
            InternalResetSaveGame(l_KVP.Value);
        }
    }

    public void ResetSaveGame(string i_id)
    {
        if (m_GameDataCallbackList.ContainsKey(i_id))
        {
            InternalResetSaveGame(m_GameDataCallbackList[i_id]);
        }
    }

    public void SaveAllSaveGame()
    {
        WriteAllData();
    }

    public void ReadAllSaveGame()
    {
        ReadAllData();
    }

    /// <summary>
    /// The manager's save file is left on disk.
    /// </summary>
    public void Unregister(string i_id)
    {
        if (m_GameDataCallbackList.ContainsKey(i_id))
        {
            m_GameDataCallbackList.Remove(i_id);
        }
    }
    #endregion

    private void InternalResetSaveGame(RegisteredGameData i_GameData)
    {
        // Reset comes before the write, so the file afterwards holds the reset state.
        i_GameData.m_Reset();
        WriteData(i_GameData);
    }

    #region private methods
    /// <summary>
    /// Read all save files
    /// </summary>
    private void ReadAllData()
    {
        // Check for savegame exists
        string ls_SaveGameFolder = Application.persistentDataPath + "/" + m_SaveGameFolder;
        // Without the folder nothing is read and the managers keep their current state.
        if (!Directory.Exists(ls_SaveGameFolder))
        {
            Debug.Log("WARNING : SaveGameManager_ReadAllData : folder " + ls_SaveGameFolder + "Missing");
            return;
        }
        
        foreach (KeyValuePair<string, RegisteredGameData> l_KVP in m_GameDataCallbackList)
        {
            ReadData(l_KVP.Value);
        }
    }

    /// <summary>
    /// Checks the system files mirroring the current game savegame files.
    /// </summary>
    private void CreateDirectory()
    {
        string ls_SaveGameFolder = Application.persistentDataPath + "/" + m_SaveGameFolder;
        if (!Directory.Exists(ls_SaveGameFolder))
        {
            Directory.CreateDirectory(ls_SaveGameFolder);
        }
    }

    private void WriteAllData()
    {
        // The folder is recreated first because FileStream cannot create a file in a missing
        // directory.
        CreateDirectory();
        IO_Provider.SignalMassWrite(true);		// signal start
        foreach (KeyValuePair<string, RegisteredGameData> l_KVP in m_GameDataCallbackList)
        {
            WriteData(l_KVP.Value);
        }
        IO_Provider.SignalMassWrite(false);		// signal end
    }

    private void WriteData(RegisteredGameData i_GameData)
    {
        MemoryStream lo_Output = new MemoryStream();
        try
        {
            BinaryWriter lo_Writer = new BinaryWriter(lo_Output);

            // Header order, manager id, file version, version string, must match what ReadData
            // reads back.
            DravatroSerialization.DravatroSerializer<string>.Write(lo_Writer, i_GameData.managerId);
            DravatroSerialization.DravatroSerializer<int>.Write(lo_Writer, m_FileVersion);
            // ReadData reads this string back but does not use it.
            DravatroSerialization.DravatroSerializer<string>.Write(lo_Writer, "0" /* Version number*/);

            i_GameData.m_Save(lo_Writer);

            // Rewinds so providers read from the first byte.
            lo_Output.Seek(0, SeekOrigin.Begin);

            IO_Provider.WriteStream(i_GameData.managerId, lo_Output);
        }
        catch (Exception ex)
        {
            // An exception from the manager's save callback lands here, and nothing is written for
            // that id.
            Debug.Log(ex.Message);
        }
        finally
        {
            // The stream is closed once WriteStream returns, so providers must finish with it
            // inside Write.
            lo_Output.Close();
        }
    }

    private void ReadData(RegisteredGameData i_GameData)
    {
        MemoryStream lo_Memory = IO_Provider.GetStream(i_GameData.managerId);

        if (lo_Memory == null)
        {
            // No stored data: the manager is reset, which also writes a fresh save.
            InternalResetSaveGame(i_GameData);
            return;
        }

        try
        {
            using (BinaryReader lo_Reader = new BinaryReader(lo_Memory))
            {
                string lo_ManagerId = string.Empty;
                string lo_Version = string.Empty;
                DravatroSerialization.DravatroSerializer<string>.Read(lo_Reader, ref lo_ManagerId);
                // The stored manager id is read but not compared with the registered one.
                DravatroSerialization.DravatroSerializer<int>.Read(lo_Reader, ref m_CurrentFileVersion);
                DravatroSerialization.DravatroSerializer<string>.Read(lo_Reader, ref lo_Version);

                // The load callback gets the reader positioned just past the header.
                i_GameData.m_Load(lo_Reader);
            }
        }
        catch (Exception ex)
        {
            // Any exception, from the header or the load callback, resets the manager and writes
            // its save again; the reset runs over whatever a partial load already applied.
            Debug.LogWarning("ERROR : Savegame corrupted : " + i_GameData.managerId + " : " + ex.Message + ".\nSave game will be resetted");
            InternalResetSaveGame(i_GameData);
            return;
        }
        finally
        {
            lo_Memory.Close();
        }
    }
    #endregion
}
