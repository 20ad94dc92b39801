/*
 * Holds the saved progression in one GameInfo, SaveGameInfo, and lets SaveGameManager load, save
 * and reset it through the three methods registered in Awake. ResetData builds the defaults: one
 * FurnitureInfo per ItemsManager.TYPE value, one ColorInfo per ColorManager.COLORS value, and
 * CHARACTER_COUNT characters. SaveGame writes that state field by field through
 * DravatroSerializer, and LoadGame reads the same sequence back into the objects already there.
 * The Coins and FurnitureAdded setters call their callbacks so listeners can refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using DravatroSerialization;

/// <summary>
/// The player's progression: coins, furniture added, the safe's upgrade, and for each furniture
/// and character what was unlocked, bought and chosen. It is saved through SaveGameManager and
/// loaded as soon as it wakes, before any Start reads it. A new game starts with the scene's
/// start coins and start furniture, and the two main characters unlocked.
/// </summary>
public class ProgressionManager : Singleton<ProgressionManager>
{
    /// <summary>
    /// This sets the size of the character array; the first MAIN_CHARACTER_COUNT of them, indexes 0
    /// and 1, start unlocked.
    /// </summary>
    public const int CHARACTER_COUNT = 6;
    public const int MAIN_CHARACTER_COUNT = 2;

    [Serializable]
    public class ColorInfo
    {
        public bool m_Owned;
        public bool m_Equipped;
    }

    [Serializable]
    public class FurnitureInfo
    {
        public bool m_Unlock;
        public bool m_Upgrade;
        public bool m_InBox;
        /// <summary>
        /// The colour is white unless it is loaded or set otherwise, and it is saved as four
        /// floats: r, g, b, a.
        /// </summary>
        public Color m_Color = Color.white;
        public ColorInfo[] m_ColorInfos;
    }

    [Serializable]
    public class CharacterInfo
    {
        public bool m_Unlock;
        public int m_Hair;
        public int m_Head;
        public int m_Top;
        public int m_Bottom;
        public int m_Shoes;
    }

    /// <summary>
    /// GameInfo is saved by hand, not by attribute: SaveGame and LoadGame list each field, so a new
    /// field must be added to both, in the same place.
    /// </summary>
    public class GameInfo
    {
        public int m_Coins;
        public int m_FurnitureAdded;
        public int m_UpgradeSafe;
        public FurnitureInfo[] m_FurnitureInfo;
        public CharacterInfo[] m_CharacterInfo;
    }

    public delegate void CallbackProgression();
    public CallbackProgression m_CallbackCoinsChange;
    public CallbackProgression m_CallbackFurnitureAddChange;

    public int m_StartCoins = 0;
    public List<ItemsManager.TYPE> m_StartFurniture = new List<ItemsManager.TYPE>();

    [HideInInspector]
    public GameInfo SaveGameInfo;

    /// <summary>
    /// Setting the value calls m_CallbackCoinsChange, even when the value is unchanged.
    /// </summary>
    public int Coins
    {
        get { return SaveGameInfo.m_Coins; }
        set
        {
            SaveGameInfo.m_Coins = value;
            if (m_CallbackCoinsChange != null)
                m_CallbackCoinsChange();
        }
    }

    public int FurnitureAdded
    {
        get { return SaveGameInfo.m_FurnitureAdded; }
        set
        {
            SaveGameInfo.m_FurnitureAdded = value;
            if (m_CallbackFurnitureAddChange != null)
                m_CallbackFurnitureAddChange();
        }
    }

    /// <summary>
    /// Unlike Coins and FurnitureAdded, this setter notifies nobody.
    /// </summary>
    public int UpgradeSafe
    {
        get { return SaveGameInfo.m_UpgradeSafe; }
        set { SaveGameInfo.m_UpgradeSafe = value; }
    }

    /// <summary>
    /// Valid indexes are 0 to CHARACTER_COUNT - 1, as ResetData sizes the array.
    /// </summary>
    public CharacterInfo GetCharacterInfo(int ai_Index)
    {
        return SaveGameInfo.m_CharacterInfo[ai_Index];
    }

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();

        // ResetData runs before Register, so SaveGameInfo is built before any load, save or reset
        // reaches it. A load then only overwrites what the file holds.
        ResetData();
        Singleton<SaveGameManager>.Instance.Register(GetType().ToString(), new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));
    }

    public void ResetData()
    {
        SaveGameInfo = new GameInfo();
        SaveGameInfo.m_Coins = m_StartCoins;
        // Entry i belongs to the TYPE whose value is i, which holds only if the enum's values run
        // 0, 1, 2 without gaps. For example, a TYPE of value 3 listed in m_StartFurniture unlocks
        // entry 3.
        SaveGameInfo.m_FurnitureInfo = new FurnitureInfo[Enum.GetValues(typeof(ItemsManager.TYPE)).Length];
        for (int i = 0; i < SaveGameInfo.m_FurnitureInfo.Length; ++i)
        {
            SaveGameInfo.m_FurnitureInfo[i] = new FurnitureInfo();
            SaveGameInfo.m_FurnitureInfo[i].m_Unlock = m_StartFurniture.Contains((ItemsManager.TYPE)i);
            // Every furniture gets one ColorInfo per ColorManager.COLORS value, with m_Owned and
            // m_Equipped both false.
            SaveGameInfo.m_FurnitureInfo[i].m_ColorInfos = new ColorInfo[Enum.GetValues(typeof(ColorManager.COLORS)).Length];
            for (int c = 0; c < SaveGameInfo.m_FurnitureInfo[i].m_ColorInfos.Length; ++c)
            {
                SaveGameInfo.m_FurnitureInfo[i].m_ColorInfos[c] = new ColorInfo();
            }
        }
        SaveGameInfo.m_CharacterInfo = new CharacterInfo[CHARACTER_COUNT];
        for (int i = 0; i < CHARACTER_COUNT; ++i)
        {
            SaveGameInfo.m_CharacterInfo[i] = new CharacterInfo();
            SaveGameInfo.m_CharacterInfo[i].m_Unlock = i < MAIN_CHARACTER_COUNT;
        }
    }

    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        // The order here is the file format: three ints; then a count and, for each furniture,
        // three bools, four colour floats, a count and two bools per colour; then a count and, for
        // each character, a bool and five ints.
        DravatroSerializer<int>.Write(ao_OutputStream, SaveGameInfo.m_Coins);
        DravatroSerializer<int>.Write(ao_OutputStream, SaveGameInfo.m_FurnitureAdded);
        DravatroSerializer<int>.Write(ao_OutputStream, SaveGameInfo.m_UpgradeSafe);

        DravatroSerializer<int>.Write(ao_OutputStream, SaveGameInfo.m_FurnitureInfo.Length);
        foreach (FurnitureInfo lo_Furniture in SaveGameInfo.m_FurnitureInfo)
        {
            // A furniture with c colours takes 3 + 16 + 4 + 2c bytes, so with 5 colours it takes
            // 33.
            DravatroSerializer<bool>.Write(ao_OutputStream, lo_Furniture.m_Unlock);
            DravatroSerializer<bool>.Write(ao_OutputStream, lo_Furniture.m_Upgrade);
            DravatroSerializer<bool>.Write(ao_OutputStream, lo_Furniture.m_InBox);
            DravatroSerializer<float>.Write(ao_OutputStream, lo_Furniture.m_Color.r);
            DravatroSerializer<float>.Write(ao_OutputStream, lo_Furniture.m_Color.g);
            DravatroSerializer<float>.Write(ao_OutputStream, lo_Furniture.m_Color.b);
            DravatroSerializer<float>.Write(ao_OutputStream, lo_Furniture.m_Color.a);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Furniture.m_ColorInfos.Length);
            foreach (ColorInfo lo_Color in lo_Furniture.m_ColorInfos)
            {
                DravatroSerializer<bool>.Write(ao_OutputStream, lo_Color.m_Owned);
                DravatroSerializer<bool>.Write(ao_OutputStream, lo_Color.m_Equipped);
            }
        }

        DravatroSerializer<int>.Write(ao_OutputStream, SaveGameInfo.m_CharacterInfo.Length);
        foreach (CharacterInfo lo_Character in SaveGameInfo.m_CharacterInfo)
        {
            // Each character takes 21 bytes: a one-byte bool and five four-byte ints.
            DravatroSerializer<bool>.Write(ao_OutputStream, lo_Character.m_Unlock);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Character.m_Hair);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Character.m_Head);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Character.m_Top);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Character.m_Bottom);
            DravatroSerializer<int>.Write(ao_OutputStream, lo_Character.m_Shoes);
        }
    }

    /// <summary>
    /// Values are read back in exactly SaveGame's order, with no markers between them, so adding or
    /// moving one value on either side shifts every value after it.
    /// </summary>
    public void LoadGame(BinaryReader ao_InputStream)
    {
        // Entries are read by position; a file with more entries than the game knows is corrupt.
        DravatroSerializer<int>.Read(ao_InputStream, ref SaveGameInfo.m_Coins);
        // Fields are read by ref straight into SaveGameInfo, bypassing the Coins and
        // FurnitureAdded setters, so no callback runs during a load.
        DravatroSerializer<int>.Read(ao_InputStream, ref SaveGameInfo.m_FurnitureAdded);
        DravatroSerializer<int>.Read(ao_InputStream, ref SaveGameInfo.m_UpgradeSafe);

        int li_Count = 0;
        DravatroSerializer<int>.Read(ao_InputStream, ref li_Count);
        // Values go into the FurnitureInfo objects that already exist. If the file holds fewer
        // entries than the array, the rest keep the values they had before the load, such as
        // ResetData's defaults.
        for (int i = 0; i < li_Count; ++i)
        {
            FurnitureInfo lo_Furniture = SaveGameInfo.m_FurnitureInfo[i];
            DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Furniture.m_Unlock);
            DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Furniture.m_Upgrade);
            DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Furniture.m_InBox);
            // FurnitureInfo is a class, so a ref to one channel of its Color field writes into the
            // stored colour in place.
            DravatroSerializer<float>.Read(ao_InputStream, ref lo_Furniture.m_Color.r);
            DravatroSerializer<float>.Read(ao_InputStream, ref lo_Furniture.m_Color.g);
            DravatroSerializer<float>.Read(ao_InputStream, ref lo_Furniture.m_Color.b);
            DravatroSerializer<float>.Read(ao_InputStream, ref lo_Furniture.m_Color.a);
            int li_Colors = 0;
            DravatroSerializer<int>.Read(ao_InputStream, ref li_Colors);
            // In the same way, a file with fewer colours than COLORS leaves the remaining
            // ColorInfos as they were.
            for (int c = 0; c < li_Colors; ++c)
            {
                DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Furniture.m_ColorInfos[c].m_Owned);
                DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Furniture.m_ColorInfos[c].m_Equipped);
            }
        }

        DravatroSerializer<int>.Read(ao_InputStream, ref li_Count);
        for (int i = 0; i < li_Count; ++i)
        {
            CharacterInfo lo_Character = SaveGameInfo.m_CharacterInfo[i];
            DravatroSerializer<bool>.Read(ao_InputStream, ref lo_Character.m_Unlock);
            DravatroSerializer<int>.Read(ao_InputStream, ref lo_Character.m_Hair);
            DravatroSerializer<int>.Read(ao_InputStream, ref lo_Character.m_Head);
            DravatroSerializer<int>.Read(ao_InputStream, ref lo_Character.m_Top);
            DravatroSerializer<int>.Read(ao_InputStream, ref lo_Character.m_Bottom);
            DravatroSerializer<int>.Read(ao_InputStream, ref lo_Character.m_Shoes);
        }
    }
}
