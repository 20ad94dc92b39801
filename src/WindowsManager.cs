/*
 * Keeps the open windows in a list in push order. PushWindow loads a view from Resources,
 * instantiates it, parents it under a named layer of a display and hands back a handle. The last
 * entry whose object is active is the top. That window receives the back key, and a push may hide
 * it until the window pushed over it is removed by ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens windows from their views in Resources (Windows/&lt;id&gt;) under a layer of a display,
/// keeps them in push order, finds and removes them, and sends the back key to the top one.
/// </summary>
public class WindowsManager : Singleton<WindowsManager>
{
    public enum eTransitionType
    {
        none,
        desactiveOldWindow
    }

    [System.Serializable]
    public class DisplayInfo
    {
        public Camera m_Camera;
        /// <summary>
        /// The roots that windows are put under, each found by its name ("Windows", "Popups").
        /// </summary>
        public List<Transform> m_Layers;
    }

    private class OpenWindow
    {
        public uint m_Handle;
        public WindowID.ID m_ID;
        public int m_Display;
        public Window m_Window;
        public Window m_HiddenWindow;
    }

    public List<DisplayInfo> m_Displays = new List<DisplayInfo>();

    private List<OpenWindow> m_OpenWindows = new List<OpenWindow>();
    /// <summary>
    /// Starts at 1 because PushWindow returns 0 on failure, so 0 never names a window.
    /// </summary>
    private uint m_NextHandle = 1;

    void Update()
    {
        OpenWindow lo_Top = Input.GetKeyDown(KeyCode.Escape) ? GetTopWindow() : null;
        if (lo_Top != null)
        {
            // DontRequireReceiver lets a window without an OnBackButton method ignore Escape; the
            // message goes to every component on the window's object.
            lo_Top.m_Window.gameObject.SendMessage("OnBackButton", SendMessageOptions.DontRequireReceiver);
        }
    }

    public DisplayInfo GetDisplayInfoByIndex(int ai_Index, bool ab_LogError)
    {
        if (ai_Index < 0 || ai_Index >= m_Displays.Count)
        {
            if (ab_LogError)
            {
                Debug.LogError("WindowsManager: no display " + ai_Index);
            }
            return null;
        }
        return m_Displays[ai_Index];
    }

    public uint PushWindow(WindowID.ID ae_ID)
    {
        return PushWindow(ae_ID, eTransitionType.none, null, "Windows", 0);
    }

    public uint PushWindow(WindowID.ID ae_ID, eTransitionType ae_Transition, object ao_UserData, string as_Layer, int ai_Display = 0)
    {
        // The path uses the ID's enum name. When no prefab is found, the call logs and returns 0
        // before any entry is added or any handle is used up.
        GameObject lo_View = Resources.Load("Windows/" + ae_ID, typeof(GameObject)) as GameObject;
        if (lo_View == null)
        {
            Debug.LogError("WindowsManager: no view for window " + ae_ID);
            return 0;
        }

        OpenWindow lo_Open = new OpenWindow();
        lo_Open.m_Handle = m_NextHandle++;
        lo_Open.m_ID = ae_ID;
        lo_Open.m_Display = ai_Display;

        if (ae_Transition == eTransitionType.desactiveOldWindow)
        {
            // This is read before the new entry is added, so it is the previous top. It is stored
            // on the new entry so that RemoveWindow can show it again.
            OpenWindow lo_Top = GetTopWindow();
            if (lo_Top != null)
            {
                lo_Open.m_HiddenWindow = lo_Top.m_Window;
                lo_Top.m_Window.gameObject.SetActive(false);
            }
        }
        m_OpenWindows.Add(lo_Open);

        GameObject lo_Window = Instantiate(lo_View);
        lo_Window.name = ae_ID.ToString();
        // The entry is already listed, so a prefab without a Window component leaves m_Window
        // null, and both GetWindow and GetTopWindow pass over that entry.
        lo_Open.m_Window = lo_Window.GetComponent<Window>();

        DisplayInfo lo_Display = GetDisplayInfoByIndex(ai_Display, true);
        if (lo_Display != null && lo_Display.m_Layers != null)
        {
            // There is no break, so with two layers of the same name the window ends up under the
            // last one. With no matching layer, or an index with no display (which logs an error),
            // it stays at the scene root as instantiated.
            foreach (Transform lo_Layer in lo_Display.m_Layers)
            {
                if (lo_Layer != null && lo_Layer.name == as_Layer)
                {
                    lo_Window.transform.parent = lo_Layer;
                    lo_Window.transform.localPosition = Vector3.zero;
                    lo_Window.transform.localScale = Vector3.one;
                }
            }
        }
        return lo_Open.m_Handle;
    }

    public Window GetWindow(uint au_Handle, int ai_Display)
    {
        foreach (OpenWindow lo_Open in m_OpenWindows)
        {
            if (lo_Open.m_Handle == au_Handle && lo_Open.m_Display == ai_Display && lo_Open.m_Window != null)
            {
                return lo_Open.m_Window;
            }
        }
        return null;
    }

    public Window GetWindow(WindowID.ID ae_ID)
    {
        for (int i = m_OpenWindows.Count - 1; i >= 0; --i)
        {
            if (m_OpenWindows[i].m_ID == ae_ID && m_OpenWindows[i].m_Window != null)
            {
                return m_OpenWindows[i].m_Window;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the latest entry with this ID is removed; older windows with the same ID stay open.
    /// </summary>
    public void RemoveWindow(WindowID.ID ae_ID)
    {
        for (int i = m_OpenWindows.Count - 1; i >= 0; --i)
        {
            OpenWindow lo_Open = m_OpenWindows[i];
            if (lo_Open.m_ID != ae_ID)
            {
                continue;
            }
            m_OpenWindows.RemoveAt(i);
            if (lo_Open.m_Window != null)
            {
                Destroy(lo_Open.m_Window.gameObject);
            }
            if (lo_Open.m_HiddenWindow != null)
            {
                lo_Open.m_HiddenWindow.gameObject.SetActive(true);
            }
            return;
        }
    }

    private OpenWindow GetTopWindow()
    {
        for (int i = m_OpenWindows.Count - 1; i >= 0; --i)
        {
            if (m_OpenWindows[i].m_Window != null && m_OpenWindows[i].m_Window.gameObject.activeSelf)
            {
                return m_OpenWindows[i];
            }
        }
        return null;
    }
}
