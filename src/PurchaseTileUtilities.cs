/*
 * Awake records the tile's own scale and builds a ratio that shrinks the longer of its x and z
 * axes to the shorter one. Start then applies that ratio as the local scale of the corner pieces
 * and of one set of bars, chosen by which axis is longer. Awake also stores each piece's starting
 * scale.
 */
using UnityEngine;

public class PurchaseTileUtilities : MonoBehaviour {

    public GameObject[] m_DrvCorners;
    public GameObject[] m_UpDnBars;
    public GameObject[] m_SideBars;

    int m_Count;

    Vector3[] m_CornerScales;
    Vector3[] m_UpDnScales;
    Vector3[] m_SideScales;

    Vector3 m_MainScale;
    Vector3 m_Ratio;
    Vector3 m_Offset;

    void Awake()
    {
        m_CornerScales = new Vector3[m_DrvCorners.Length];
        m_Count = 0;
        foreach(GameObject g in m_DrvCorners)
        {
            m_CornerScales[m_Count] = g.transform.localScale;
            m_Count++;
        }

        m_UpDnScales = new Vector3[m_UpDnBars.Length];
        m_Count = 0;
        foreach (GameObject g in m_UpDnBars)
        {
            m_UpDnScales[m_Count] = g.transform.localScale;
            m_Count++;
        }

        m_SideScales = new Vector3[m_SideBars.Length];
        m_Count = 0;
        foreach (GameObject g in m_SideBars)
        {
            m_SideScales[m_Count] = g.transform.localScale;
            m_Count++;
        }

        // Example: a main scale with x=2 and z=4 gives a ratio of (1, 1, 0.5); x=4 and z=2 gives
        // (0.5, 1, 1); equal x and z give (1, 1, 1).
        m_MainScale = transform.localScale;

        //set up ratio, factor z by x
        if (m_MainScale.z > m_MainScale.x)
        {
            m_Ratio.x = 1f;
            m_Ratio.y = 1f;
            m_Ratio.z = m_MainScale.x / m_MainScale.z;

        }
        else
        {
            m_Ratio.x = m_MainScale.z / m_MainScale.x;
            m_Ratio.y = 1f;
            m_Ratio.z = 1f;
        }

        
        
    }

    // Use this for initialization
	void Start () {
        foreach (GameObject g in m_DrvCorners)
        {
            g.transform.localScale = m_Ratio;
        }

        // This is the same test as in Awake: the up/down bars take the ratio when z is longer, and
        // the side bars take it otherwise.
        if (m_MainScale.z > m_MainScale.x)
        {
            foreach (GameObject g in m_UpDnBars)
            {
                g.transform.localScale = m_Ratio;
            }
        }
        else
        {
            foreach (GameObject g in m_SideBars)
            {
                g.transform.localScale = m_Ratio;
            }
        }
	
	}
	
	
}
