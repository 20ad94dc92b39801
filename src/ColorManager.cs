using System.Collections.Generic;
using UnityEngine;

//color manager
public class ColorManager : MonoBehaviour {
    //shop data
    [System.Serializable]
    public class ColorData
    {
        public COLORS m_ColorID;
        public Color m_Color;
    }

    //enum to simplify the data
    public enum COLORS
    {
        Pink,

        Green,

        White,

        Peach,

        Yellow,

        Light_Gray,

        Blue,

        Black,

        Dark_Gray,

        Royal_Blue,

        Forest_Green,

        Brown,

        Orange,

        Red,

        Lilac,

        Soft_Pink,

        Light_Peach,

        Lighter_Peach,

        Light_Brown,

        Cyan
    }

    //color data
    public List<ColorData> m_ColorDatas;

    //static instance of the manager
    private static ColorManager m_Instance;

    public static ColorManager Instance
    {
        get { return m_Instance; }
    }

    //awake
    void Awake()
    {
        //cache the instance
        m_Instance = this;
    }

    //ondestroy
    void OnDestroy()
    {
        m_Instance = null;
    }

    //return array of all color names to display in the inpector
    public static string[] GetArray()
    {
        string[] returnString = new string[20];
        for (int i = 0; i < returnString.Length; i++)
        {
            returnString[i] = ((COLORS)i).ToString();
        }
        return returnString;
    }

    //get the color based on id
    public Color GetColor(COLORS _id) 
    {
        foreach(ColorData c in m_ColorDatas)
        {
            if (c.m_ColorID == _id)
            {
                return c.m_Color;
            }
        }
        return Color.magenta;
    }
}
