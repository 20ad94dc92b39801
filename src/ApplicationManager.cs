using UnityEngine;

/// <summary>
/// Starts the application: tells whether the device is a small one, from its screen, and opens
/// the loading window.
/// </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
    public static bool m_LittleDevice = false;

    /// <summary>
    /// Screens whose diagonal is smaller than this, in inches, are small devices.
    /// </summary>
    public float m_LittleDeviceInches = 5.0f;

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();

        float lf_Width = Screen.width / Screen.dpi;
        float lf_Height = Screen.height / Screen.dpi;
        m_LittleDevice = Mathf.Sqrt(lf_Width * lf_Width + lf_Height * lf_Height) < m_LittleDeviceInches;
    }

    void Start()
    {
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LoadingWindow);
    }
}
