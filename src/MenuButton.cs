using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script help us to simplify the UI. The idea is to use an empty sprite or widget and add this script. 
/// Avoid to use sprite as a root. It means that you can add any Sprite, Widget (Label, Texture...), 
/// sounds and actions. All this in one go.
/// </summary>
public class MenuButton : MonoBehaviour
{
    #region Button

    public enum MouseEvent
    {
        Click_Normal,
        Mouse_Hover,
        Mouse_Pressed,
        Click_Disabled
    }

    [Serializable]
    public class WidgetDelegate
    {
        // We need this target to perform color/scale changes
        public UIWidget m_Target;

        // Sprite that we want to change with a new state.
        public UISprite m_Sprite;

        // Next sprites will be use for an sprite change.
        public string m_NormalSprite;

        public string m_HoverSprite;

        public string m_PressedSprite;

        public string m_DisabledSprite;

        // Color of the widget on every moment (hove ,pressed, normal, disabled)
        public Color m_NormalColor = Color.white;

        public Color m_HoverColor = Color.white;

        public Color m_PressedColor = Color.white;

        public Color m_DisabledColor = Color.white;

        // Scale of the widget as a multiplier of its initial scale.
        public Vector2 m_InitialScale = Vector2.one;

        public Vector2 m_NormalScale = Vector2.one;

        public Vector2 m_HoverScale = Vector2.one;

        public Vector2 m_PressedScale = Vector2.one;

        public Vector2 m_DisabledScale = Vector2.one;

        // We can decided how to animate the widget 
        public bool m_ColorAffected = true;

        public bool m_ScaleAffected = true;

        public bool m_SpriteAffected = true;
    }

    [Serializable]
    public class ActionDelegate
    {
        public GameObject m_Target;

        public string m_Method;
    }

    [Serializable]
    public class SoundDelegate
    {
        public MouseEvent m_MouseEvent;

        public FabricManagerID.SoundEvent m_SoundEvent = FabricManagerID.SoundEvent.NONE;
    }

    public List<WidgetDelegate> m_Widgets = new List<WidgetDelegate>();

    public List<ActionDelegate> m_Actions = new List<ActionDelegate>();

    public List<SoundDelegate> m_SoundsOnClick = new List<SoundDelegate>();

    private static MenuButton m_ButtonDown = null;

    private bool m_Enabled = true;

    private bool m_CanClick = true;

    private Vector3 m_TempScale = Vector3.one;

    #endregion Button

    void Start()
    {
        foreach (WidgetDelegate w in m_Widgets)
        {
            if (w.m_ColorAffected)
            {
                w.m_Target.color = (m_Enabled) ? w.m_NormalColor : w.m_DisabledColor;
            }

            // Store initial scale to have an initial reference.
            w.m_InitialScale = w.m_Target.transform.localScale;

            // If nothing was input, set up some default values.
            if (w.m_InitialScale.x == 0.0f || w.m_InitialScale.y == 0.0f)
            {
                w.m_InitialScale = Vector2.one;
            }

            if (w.m_ScaleAffected)
            {
                // Set up the scale depending of if it's enabled or disabled
                if (m_Enabled)
                {
                    SetSize(w, w.m_NormalScale);
                }
                else
                {
                    SetSize(w, w.m_DisabledScale);
                }
            }

            // Sprites state logic
            if (w.m_Sprite != null && w.m_SpriteAffected)
            {
                if (w.m_NormalSprite == string.Empty)
                    w.m_NormalSprite = w.m_Sprite.spriteName;
                if (w.m_HoverSprite == string.Empty)
                    w.m_HoverSprite = w.m_Sprite.spriteName;
                if (w.m_PressedSprite == string.Empty)
                    w.m_PressedSprite = w.m_Sprite.spriteName;
                if (w.m_DisabledSprite == string.Empty)
                    w.m_DisabledSprite = w.m_Sprite.spriteName;

                if (m_Enabled)
                {
                    SetSprite(w.m_Sprite, w.m_NormalSprite);
                }
                else
                {
                    SetSprite(w.m_Sprite, w.m_DisabledSprite);
                }
            }
        }
    }

    /// <summary>
    /// Method called when the mouse hover over the Widget. Since it's base of NGUI UIButtonMessages class script.
    /// </summary>
    /// <param name="isOver"></param>
    void OnHover(bool isOver)
    {
        if (m_Enabled)
        {
            foreach (WidgetDelegate w in m_Widgets)
            {
                if (w.m_ColorAffected)
                {
                    w.m_Target.color = (isOver) ? w.m_HoverColor : w.m_NormalColor;
                }

                if (w.m_ScaleAffected)
                {
                    if (isOver)
                    {
                        SetSize(w, w.m_HoverScale);
                    }
                    else
                    {
                        SetSize(w, w.m_NormalScale);
                    }
                }

                // Sprites state logic
                if (w.m_Sprite != null && w.m_SpriteAffected)
                {
                    if (isOver)
                    {
                        SetSprite(w.m_Sprite, w.m_HoverSprite);
                    }
                    else
                    {
                        SetSprite(w.m_Sprite, w.m_NormalSprite);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method checks the input of button when it's pressed or when the mousebutton were released over it.
    /// In addition it check when the mouse button were release to call to callbacks and play a sound of mouse release (sounds on release).
    /// An static variable has been added to avoid the mouse input over other buttons when you still holding the button.
    /// </summary>
    /// <param name="pressed"></param>
    void OnPress(bool pressed)
    {
        if (m_Enabled)
        {
            InputManager.Instance.m_HotControl = pressed;

            foreach (WidgetDelegate w in m_Widgets)
            {
                if (w.m_ColorAffected)
                {
                    w.m_Target.color = (pressed) ? w.m_PressedColor : w.m_NormalColor;
                }

                if (w.m_ScaleAffected)
                {
                    if (pressed)
                    {
                        SetSize(w, w.m_PressedScale);
                    }
                    else
                    {
                        SetSize(w, w.m_NormalScale);
                    }
                }

                // Sprites state logic
                if (w.m_Sprite != null && w.m_SpriteAffected)
                {
                    if (pressed)
                    {
                        SetSprite(w.m_Sprite, w.m_PressedSprite);
                    }
                    else
                    {
                        SetSprite(w.m_Sprite, w.m_NormalSprite);
                    }
                }
            }

            if (pressed)
            {
                if (m_ButtonDown == null || m_ButtonDown == this)
                {
                    m_CanClick = true;
                }
                else
                {
                    m_CanClick = false;
                }
            }
            else
            {
                // This method is called when the mouse was released. We need to check if a sound was needed.
                foreach (SoundDelegate s in m_SoundsOnClick)
                {
                    if ((s.m_MouseEvent == MouseEvent.Click_Normal && m_Enabled)
                    || (s.m_MouseEvent == MouseEvent.Click_Disabled && !m_Enabled))
                    {
                        FabricManager.Instance.PlaySFX_2D(s.m_SoundEvent);
                    }
                }

                if (m_Enabled && m_CanClick == true)
                {
                    foreach (ActionDelegate a in m_Actions)
                    {
                        a.m_Target.SendMessage(a.m_Method, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }

            // Set after the check above, which must see the button already held.
            m_ButtonDown = (pressed == true) ? this : null;
        }
        else
        {
            m_CanClick = false;
        }
    }

    void OnClick()
    {
    }

    public void SetEnabled(bool i_Enable)
    {
        m_Enabled = i_Enable;
        GetComponent<Collider>().enabled = i_Enable;
        foreach (WidgetDelegate w in m_Widgets)
        {
            if (w.m_ColorAffected)
            {
                w.m_Target.color = (i_Enable) ? w.m_NormalColor : w.m_DisabledColor;
            }

            if (w.m_ScaleAffected)
            {
                if (i_Enable)
                {
                    SetSize(w, w.m_NormalScale);
                }
                else
                {
                    SetSize(w, w.m_DisabledScale);
                }
            }

            // Sprites state logic

            if (w.m_Sprite != null && w.m_SpriteAffected)
            {
                if (i_Enable)
                {
                    SetSprite(w.m_Sprite, w.m_NormalSprite);
                }
                else
                {
                    SetSprite(w.m_Sprite, w.m_DisabledSprite);
                }
            }
        }
    }

    /// <summary>
    /// Sprite change state.
    /// </summary>
    /// <param name="i_Sprite"></param>
    /// <param name="i_SpriteName"></param>
    private void SetSprite(UISprite i_Sprite, string i_SpriteName)
    {
        i_Sprite.spriteName = i_SpriteName;
    }

    /// <summary>
    /// Scale change state of the children Widgets
    /// </summary>
    /// <param name="i_Target"></param>
    /// <param name="i_Scale"></param>
    private void SetSize(WidgetDelegate i_Target, Vector2 i_Scale)
    {
        m_TempScale.x = i_Target.m_InitialScale.x * i_Scale.x;
        m_TempScale.y = i_Target.m_InitialScale.y * i_Scale.y;
        i_Target.m_Target.transform.localScale = m_TempScale;
    }
}
