/*
 * Pairs a manager id with the load, save and reset callbacks that SaveGameManager stores under
 * that id and calls with a binary reader, a binary writer or nothing; the constructor asserts a
 * non-empty id and non-null callbacks.
 */
using System.IO;

/// <summary>
/// Description: Registered game data 
/// </summary>
public class RegisteredGameData
{
    // Id of the manager to register
    public string managerId;

    // func ptr
    public Load m_Load;
    public Save m_Save;
    public Reset m_Reset;

    // delegates
    public delegate void Load(BinaryReader i_Reader);
    public delegate void Save(BinaryWriter i_Writer);
    public delegate void Reset();

    public RegisteredGameData(string i_id, Load i_load, Save i_save, Reset i_reset)
    {
        DRAVATRODebug.AssertFail(i_id != null && i_id != string.Empty && i_load != null && i_save != null && i_reset != null, "ASSERTFAIL : RegisteredGameData : Some arguments not setted properly");

        managerId = i_id;
        m_Load = i_load;
        m_Save = i_save;
        m_Reset = i_reset;
    }
}
