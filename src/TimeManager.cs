using UnityEngine;

public class TimeManager : Singleton<TimeManager>
{
    public enum PHASE
    {
        MORNING,
        AFTERNOON,
        EVENING
    }

    private int m_CurrentPhase = (int)PHASE.MORNING;

    public int CurrentPhase
    {
        get { return m_CurrentPhase; }
    }

    public void StartAfternoon()
    {
    }

    public void StartEvening()
    {
    }

    public void SetLightmap(string as_Name)
    {
    }

    public void QuitGame()
    {
    }
}
