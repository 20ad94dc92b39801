/*
 * Links a furniture piece's colour options to the save data: each ShopData reads and writes its
 * Owned and Equipped flags directly in ProgressionManager's save entry, indexed by item type and
 * colour id. Start copies the piece's m_TypeItem onto every entry, which must happen before those
 * flags are used. It then calls CheckUnlockColor, which makes an unlocked piece own at least its
 * first colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseFurniture : MonoBehaviour
{
    [System.Serializable]
    public class ShopData
    {
        public ColorManager.COLORS m_ColorID;
        public int m_Cost;
        [HideInInspector]
        public ItemsManager.TYPE m_TypeItem = ItemsManager.TYPE.INVALID;

        //equipped
        public bool Equipped
        {
            get
            {
                return ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Equipped;
            }
            set
            {
                ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Equipped = value;
            }
        }

        //owned
        public bool Owned
        {
            get
            {
                return ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Owned;
            }
            set
            {
                ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Owned = value;
            }
        }
    }

    [HideInInspector]
    public Color m_CurrentColor = new Color();

    protected ItemsManager.TYPE m_TypeItem = ItemsManager.TYPE.INVALID;

    [HideInInspector]
    public List<ShopData> m_ShopData = null;

    public UpgradeManager.TYPE m_TypeUpgrade = UpgradeManager.TYPE.INVALID;

    public int m_CostUpgrade = 750;

    protected virtual void Start()
    {
        foreach (ShopData s in m_ShopData)
        {
            // Entries hold INVALID until this line runs, so Owned and Equipped are only usable
            // after Start.
            s.m_TypeItem = m_TypeItem;
        }

        CheckUnlockColor();
    }

    /// <summary>
    /// Sets Equipped on every entry whose id matches and clears it on all the others, so an id with
    /// no entry leaves nothing equipped.
    /// </summary>
    public void EquipOnlyOne(ColorManager.COLORS _id)
    {
        foreach (ShopData s in m_ShopData)
        {
            if (s.m_ColorID == _id)
            {
                s.Equipped = true;
            }
            else
            {
                s.Equipped = false;
            }
        }
    }

    public void CheckUnlockColor()
    {
        bool hasColor = false;

        foreach (ShopData s in m_ShopData)
        {
            if (s.Owned == true)
            {
                hasColor = true;
            }
        }

        // When no colour is owned, the first entry is owned and equipped only if the piece is
        // unlocked, but the saved colour is set to the first entry's colour either way. An empty
        // list makes the [0] index throw.
        if (!hasColor)
        {
            if (ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_Unlock == true)
            {
                m_ShopData[0].Owned = true;
                m_ShopData[0].Equipped = true;
            }
            ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_Color = ColorManager.Instance.GetColor(m_ShopData[0].m_ColorID);
        } 
    }

}
