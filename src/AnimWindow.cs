/*
 * Plays a named legacy Animation clip when the window opens and closes, and drives the window's
 * state machine from whether that clip is still playing. Start plays the in clip by its enum name,
 * and the intro update waits for the Animation to stop before calling OnFadeInComplete, which sets
 * the state to OPEN. CloseWindow sets OUTRO and plays the out clip; the outro update then calls
 * OnFadeOutComplete, which asks the WindowsManager to remove this window by its ID. On little
 * devices, Start also applies inspector-set overrides to labels, transforms, anchors and sprites.
 * Subclasses hook the four virtual OnFade methods and must call base to keep these transitions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

//Basic Windows with IN and OUT Animations
public class AnimWindow : Window
{
    /// <summary>
    /// Each value other than None is played by its ToString name, so it must match a clip name on
    /// the Animation component.
    /// </summary>
    public enum ANIM_IN
    {
        None,
        CommunWindowIN
    }
    public enum ANIM_OUT
    {
        None,
        CommunWindowOUT
    }

    public  ANIM_IN         m_AnimIn;
    public  ANIM_OUT        m_AnimOut;
    /// <summary>
    /// Passed to WindowsManager.RemoveWindow when the close finishes, so it must match the ID this
    /// window was registered under.
    /// </summary>
    public  WindowID.ID     m_WindowID_ID;

    [System.Serializable]
    public class LabelToChange
    {
        public UILabel m_Label;
        public int m_SizeLittleDevice;

        public void MakeChange()
        {
            m_Label.fontSize = m_SizeLittleDevice;
        }
    }
    [HideInInspector]
    public List<LabelToChange> m_ListLabelToChange;

    [System.Serializable]
    public class AnchorToChange
    {
        public UIAnchor m_Anchor;
        public Vector2 m_SizeLittleDevice;
        public void MakeChange()
        {
            m_Anchor.pixelOffset = m_SizeLittleDevice;
            // Clearing runOnlyOnce keeps the anchor updating with the new offset instead of
            // running a single time.
            m_Anchor.runOnlyOnce = false;
        }
    }
    [HideInInspector]
    public List<AnchorToChange> m_ListAnchorToChange;

    [System.Serializable]
    public class SpriteToChange
    {
        public UISprite m_Sprite;
        public int m_Height;
        public int m_Width;
        public void MakeChange()
        {
            m_Sprite.height = m_Height;
            m_Sprite.width = m_Width;
        }
    }
    [HideInInspector]
    public List<SpriteToChange> m_ListSpriteToChange;

    [System.Serializable]
    public class TransformToChange
    {
        public Transform m_GO;
        public Vector3 m_SizeLittleDevice;
        public Vector3 m_PosLittleDevice;

        public void MakeChange()
        {
            m_GO.localScale = m_SizeLittleDevice;
            // A zero position means the current position is kept, so this cannot move an object to
            // exactly the origin; the scale is always replaced.
            if (m_PosLittleDevice != Vector3.zero)
            {
                m_GO.localPosition = m_PosLittleDevice;
            }
        }
    }
    [HideInInspector]
    public List<TransformToChange> m_ListTransformToChange;

    protected Animation m_Animation;

	#region FuseGameWindow Implementation
	
	// Use this for initialization
	protected override void Start () 
	{
        base.Start();

		m_Animation = GetComponent<Animation>();
		
		// OnFadeInStart is called only when an in animation exists, so overrides relying on it do
		// nothing for windows with None.
		if (m_AnimIn != ANIM_IN.None)
		{
			m_Animation.Play(m_AnimIn.ToString());

            OnFadeInStart();
		}


        // Each list may be null, so each is checked on its own before its overrides are applied.
        if (ApplicationManager.m_LittleDevice == true)
        {
            if (m_ListLabelToChange != null)
            {
                foreach (LabelToChange label in m_ListLabelToChange)
                {
                    label.MakeChange();
                }
            }

            if (m_ListTransformToChange != null)
            {
                foreach (TransformToChange go in m_ListTransformToChange)
                {
                    go.MakeChange();
                }
            }

            if (m_ListAnchorToChange != null)
            {
                foreach (AnchorToChange anchor in m_ListAnchorToChange)
                {
                    anchor.MakeChange();
                }
            }

            if (m_ListSpriteToChange != null)
            {
                foreach (SpriteToChange upgrade in m_ListSpriteToChange)
                {
                    upgrade.MakeChange();
                }
            }
        }
	}
	
	protected override void StateIntro_Update ()
	{
		base.StateIntro_Update ();
		
		// With ANIM_IN.None this override never calls OnFadeInComplete.
		if (m_AnimIn != ANIM_IN.None && m_Animation.isPlaying == false)
		{
			OnFadeInComplete();
		}
	}

    protected override void StateOutro_Update ()
    {
        base.StateOutro_Update ();
        
        // With ANIM_OUT.None and a non-instant close, this override never calls OnFadeOutComplete.
        if (m_AnimOut != ANIM_OUT.None && m_Animation.isPlaying == false)
        {
            OnFadeOutComplete();
        }
    }

    public virtual void OnFadeInStart()
    {
    }

	public virtual void OnFadeInComplete()
	{
		m_SM.SetState((int) State.OPEN);
	}

    public virtual void OnFadeOutStart()
    {
    }

    public virtual void OnFadeOutComplete()
    {
        Singleton<WindowsManager>.Instance.RemoveWindow(m_WindowID_ID);
    }

    public virtual void CloseWindow (bool _instant = false)
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_out);

        // The state is set to OUTRO before either branch, so OnFadeOutComplete overrides always
        // run with the window already in OUTRO.
        m_SM.SetState ((int) State.OUTRO);

        if (_instant)
        {
            OnFadeOutComplete();
        }
        else if (m_AnimOut != ANIM_OUT.None)
        {
            // The clip is started before the state update checks isPlaying, so the outro does not
            // complete on its first frame.
            m_Animation.Play(m_AnimOut.ToString());

            OnFadeOutStart();
        }
    }
    
    public bool OnBackButton()
    {
        // Only popups that are fully open close on back; the method returns true whether or not
        // anything closed.
        if (m_Group == WINDOWS_GROUP.POPUP && m_SM.CurrentState == (int) State.OPEN)
        {
            CloseWindow();
        }

        return true;
    }
	
	#endregion
}
