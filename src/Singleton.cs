using UnityEngine;

/// <summary>
/// One scene object of type T, reached through Instance: the object of that type in the scene, or
/// a new one made on first use. Once it is destroyed, IsDestroyed() tells so, so that OnDestroy
/// handlers can leave it alone instead of making a new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;
    private static bool m_Destroyed = false;
    public static bool m_DontDestroyOnLoad = false;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = (T)FindObjectOfType(typeof(T));
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return m_Instance;
        }
    }

    public static bool IsDestroyed()
    {
        return m_Destroyed;
    }

    public virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
        m_Destroyed = false;
        if (m_DontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    public virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
            m_Destroyed = true;
        }
    }
}
