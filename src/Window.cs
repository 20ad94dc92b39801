/*
 * Runs each window through INTRO, OPEN and OUTRO. Awake builds the state machine in INTRO, and
 * every Update forwards to the virtual handler of the current state. A derived window moves on by
 * calling m_SM.SetState and fills in the handlers it needs.
 */
using UnityEngine;

/// <summary>
/// Base of every window: its group, and a state machine that runs INTRO, OPEN and OUTRO, calling
/// the state's methods each frame.
/// </summary>
public class Window : MonoBehaviour
{
    public enum WINDOWS_GROUP
    {
        WINDOW,
        POPUP
    }

    public enum State
    {
        INTRO,
        OPEN,
        OUTRO
    }

    public class StateMachine
    {
        private Window m_Window;
        private int m_CurrentState = (int)State.INTRO;

        public StateMachine(Window ao_Window)
        {
            m_Window = ao_Window;
        }

        public int CurrentState
        {
            get { return m_CurrentState; }
        }

        /// <summary>
        /// The state is stored before StateIdle_Enter runs, so the hook already sees OPEN. Only
        /// OPEN has an enter hook, and setting OPEN a second time runs the hook again.
        /// </summary>
        public void SetState(int ai_State)
        {
            m_CurrentState = ai_State;
            if (ai_State == (int)State.OPEN)
            {
                m_Window.StateIdle_Enter();
            }
        }

        public void Update()
        {
            switch ((State)m_CurrentState)
            {
                case State.INTRO: m_Window.StateIntro_Update(); break;
                case State.OPEN: m_Window.StateIdle_Update(); break;
                case State.OUTRO: m_Window.StateOutro_Update(); break;
            }
        }
    }

    public WINDOWS_GROUP m_Group = WINDOWS_GROUP.WINDOW;

    protected StateMachine m_SM;

    /// <summary>
    /// An override of Awake has to call base.Awake, or m_SM stays null and the first Update throws.
    /// </summary>
    protected virtual void Awake()
    {
        m_SM = new StateMachine(this);
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        m_SM.Update();
    }

    protected virtual void StateIntro_Update()
    {
    }

    protected virtual void StateIdle_Enter()
    {
    }

    protected virtual void StateIdle_Update()
    {
    }

    protected virtual void StateOutro_Update()
    {
    }
}
