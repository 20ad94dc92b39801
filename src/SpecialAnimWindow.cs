/*
 * Runs a window's intro and outro as timed sets of clips. Start plays the in clips and marks the
 * fade in as started, and the intro state counts m_CurrentTime up to one second before completing
 * it. CloseWindow switches to the outro state and either completes at once or plays the out clips
 * and waits one and a half seconds. The TYPE setting decides whether the first two animated
 * objects take part.
 */
using UnityEngine;

public class SpecialAnimWindow : AnimWindow
{
    public enum TYPE
    {
        All,
        Keep_Coins,
        Keep_Coins_Level
    }

    // Game Objects the anim is attached to
    public Transform[] m_AnimsGO;

    // Anim components
    public Animation[] m_Anims;

    // In animation
    public AnimationClip[] m_AnimsIn;

    // Out animation
    public AnimationClip[] m_AnimsOut;

    protected TYPE m_AnimINType;

    protected TYPE m_AnimOUTType;

    private float m_TimeAnimIn = 1f;

    private float m_TimeAnimOut = 1.5f;

    // Current time animation time
    private float m_CurrentTime;

#region Unity Interaction

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < m_AnimsGO.Length; i++)
        {
            // For Keep_Coins the first object is reset to its local origin, and for
            // Keep_Coins_Level the first two are; these match the animations that PlayAnimIN
            // skips.
            if (((i == 0) && (m_AnimINType == TYPE.Keep_Coins || m_AnimINType == TYPE.Keep_Coins_Level))
                || ((i == 1) && (m_AnimINType == TYPE.Keep_Coins_Level)))
            {
                m_AnimsGO[i].localPosition = Vector3.zero;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        if (m_AnimsIn != null)
        {
            PlayAnimIN(m_AnimINType);
            OnFadeInStart();
        }
    }

    /// <summary>
    /// Waits until the in animation time has passed, then completes the fade in.
    /// </summary>
    protected override void StateIntro_Update()
    {
        base.StateIntro_Update();
        if ((m_CurrentTime += Time.deltaTime) >= m_TimeAnimIn)
        {
            OnFadeInComplete();
        }
    }

    protected override void StateOutro_Update()
    {
        base.StateOutro_Update();
        if ((m_CurrentTime += Time.deltaTime) >= m_TimeAnimOut)
        {
            OnFadeOutComplete();
        }
    }

    public override void CloseWindow(bool _instant)
    {
        FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_out);
        m_SM.SetState((int)State.OUTRO);
        if (_instant)
        {
            // An instant close skips the out clips and their timer entirely.
            OnFadeOutComplete();
        }
        else
        {
            PlayAnimOUT(m_AnimOUTType);
            OnFadeOutStart();
        }
    }
#endregion Unity Interaction

    /// <summary>
    /// Play the IN Animation
    /// </summary>
    public void PlayAnimIN(TYPE _type)
    {
        m_CurrentTime = 0;
        for (int i = 0; i < m_Anims.Length; i++)
        {
            // By operator precedence this plays index 0 only for All, index 1 for All or
            // Keep_Coins, and every later index always. For example, Keep_Coins with three
            // animations plays indices 1 and 2.
            if (((i == 0) && (_type == TYPE.All))
                || (i == 1) && ((_type == TYPE.All) || (_type == TYPE.Keep_Coins))
            || i > 1)
            {
                // m_AnimsIn needs an entry for each index of m_Anims that plays.
                m_Anims[i].Play(m_AnimsIn[i].name);
            }
        }
    }

    /// <summary>
    /// Play the OUT Animation
    /// </summary>
    public void PlayAnimOUT(TYPE _type)
    {
        m_CurrentTime = 0;
        for (int i = 0; i < m_Anims.Length; i++)
        {
            if (((i == 0) && (_type == TYPE.All))
                || (i == 1) && ((_type == TYPE.All) || (_type == TYPE.Keep_Coins))
            || i > 1)
            {
                m_Anims[i].Play(m_AnimsOut[i].name);
            }
        }
    }
}
