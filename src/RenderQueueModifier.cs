/*
 * Each time it is enabled, sets every listed renderer's material render queue to its list's value,
 * with later lists winning, and logs each value.
 */
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour {

    [System.Serializable]
    public class RenderersList
    {
        public int m_Value;
        public Renderer[] m_Renderers;

    }

    public RenderersList[] m_RenderersLists;


    // Use this for initialization
    void OnEnable()
    {
        foreach (RenderersList l in m_RenderersLists)
        {
            foreach (Renderer r in l.m_Renderers)
            {
                r.material.renderQueue = l.m_Value;
            }
            Debug.Log(l.m_Value);
        }
    }
}
