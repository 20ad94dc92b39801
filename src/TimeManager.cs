using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The day's clock: a day starts in the morning when the game starts, and each phase lasts
/// m_PhaseLength seconds of unpaused play. The end of the morning and of the afternoon open the
/// ResultBetweenPopup, whose Resume starts the next phase; the end of the evening opens the
/// ResultPopup. SetLightmap shows the one light set of m_Lightmaps with that name.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    public enum PHASE
    {
        MORNING,
        AFTERNOON,
        EVENING
    }

    public float m_PhaseLength = 60f;
    public List<GameObject> m_Lightmaps = new List<GameObject>();

    private int m_CurrentPhase = (int)PHASE.MORNING;
    private float m_PhaseTime;
    private bool m_Running;

    public int CurrentPhase
    {
        get { return m_CurrentPhase; }
    }

    void Start()
    {
        Singleton<GameplayManager>.Instance.m_CallbackGameStarted += GameStarted;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (!GameplayManager.IsDestroyed())
        {
            Singleton<GameplayManager>.Instance.m_CallbackGameStarted -= GameStarted;
        }
    }

    void Update()
    {
        if (!m_Running || !Singleton<GameplayManager>.Instance.IsGameStart || Singleton<GameplayManager>.Instance.IsGamePaused)
        {
            return;
        }

        m_PhaseTime += Time.deltaTime;
        if (m_PhaseTime >= m_PhaseLength)
        {
            m_Running = false;
            WindowID.ID le_Popup = m_CurrentPhase == (int)PHASE.EVENING ? WindowID.ID.ResultPopup : WindowID.ID.ResultBetweenPopup;
            Singleton<WindowsManager>.Instance.PushWindow(le_Popup, WindowsManager.eTransitionType.none, null, "Popups");
        }
    }

    private void GameStarted()
    {
        StartPhase(PHASE.MORNING, "Morning");
    }

    public void StartAfternoon()
    {
        StartPhase(PHASE.AFTERNOON, "Afternoon");
        Singleton<GameplayManager>.Instance.DayCycle();
    }

    public void StartEvening()
    {
        StartPhase(PHASE.EVENING, "Evening");
        Singleton<GameplayManager>.Instance.DayCycle();
    }

    private void StartPhase(PHASE ae_Phase, string as_Lightmap)
    {
        m_CurrentPhase = (int)ae_Phase;
        m_PhaseTime = 0f;
        m_Running = true;
        SetLightmap(as_Lightmap);
    }

    public void SetLightmap(string as_Name)
    {
        foreach (GameObject lo_Light in m_Lightmaps)
        {
            lo_Light.SetActive(lo_Light.name == as_Name);
        }
    }

    public void QuitGame()
    {
        m_Running = false;
    }
}
