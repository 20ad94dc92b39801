using UnityEngine;

public class SortingLayerModifier : MonoBehaviour {

    public string m_SortingLayer;

    public int m_OrderInLayer;
	// Use this for initialization
    void OnEnable()
    {
        //sorting layer
        GetComponent<Renderer>().sortingLayerName = m_SortingLayer;

        //order in layer
        GetComponent<Renderer>().sortingOrder = m_OrderInLayer;

        Debug.Log(m_SortingLayer + " at position " + m_OrderInLayer);
    }
}
