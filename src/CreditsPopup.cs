/*
 * Shows a scrolling credits popup. On start it plays the popup sound, fills all thirteen labels
 * from localized strings and puts the credits block at its start position. While the window idles,
 * each update moves the block up by a fixed step and sends it back to the start once it passes the
 * end height. The quit handler plays a click sound and closes the window.
 */
using UnityEngine;

public class CreditsPopup : AnimWindow
{
    public UILabel m_Label_Valnorex;
    public UILabel m_Label_Valnorex_Management;
    public UILabel m_Label_Valnorex_Management_Names;
    public UILabel m_Label_Valnorex_Management_Postes;
    public UILabel m_Label_Valnorex_Prog;
    public UILabel m_Label_Valnorex_Prog_Names;
    public UILabel m_Label_Valnorex_Prog_Postes;
    public UILabel m_Label_Valnorex_Creative;
    public UILabel m_Label_Valnorex_Creative_Names;
    public UILabel m_Label_Valnorex_Creative_Postes;
    public UILabel m_Label_Valnorex_QA;
    public UILabel m_Label_Valnorex_QA_Names;
    public UILabel m_Label_Valnorex_QA_Postes;

    public Vector3 m_PosDepart;
    public Vector3 m_PosFin;

    public Transform m_Credits;
    /// <summary>
    /// Working copy of the block's local position. Vector3 is a struct, so moving this copy never
    /// changes m_PosDepart.
    /// </summary>
    Vector3 m_CurrentPos;


    protected override void Start()
    {
        base.Start();
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

        // set text from currentlanguage
         m_Label_Valnorex.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex").Replace("[br]", "\n");

         // Each localized string has its [br] markers turned into newlines so that one entry can
         // span several lines in its label, and every section below does the same.
         m_Label_Valnorex_Management.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Management").Replace("[br]", "\n");
         m_Label_Valnorex_Management_Names.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Management_Names").Replace("[br]", "\n");
         m_Label_Valnorex_Management_Postes.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Management_Postes").Replace("[br]", "\n");

         m_Label_Valnorex_Prog.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Programming").Replace("[br]", "\n");
         m_Label_Valnorex_Prog_Names.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Programming_Names").Replace("[br]", "\n");
         m_Label_Valnorex_Prog_Postes.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Programming_Postes").Replace("[br]", "\n");
        
         m_Label_Valnorex_Creative.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Creative").Replace("[br]", "\n");
         m_Label_Valnorex_Creative_Names.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Creative_Names").Replace("[br]", "\n");
         m_Label_Valnorex_Creative_Postes.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Creative_Postes").Replace("[br]", "\n");
        
         m_Label_Valnorex_QA.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Quality").Replace("[br]", "\n");
         m_Label_Valnorex_QA_Names.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Quality_Names").Replace("[br]", "\n");
         m_Label_Valnorex_QA_Postes.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Valnorex_Quality_Postes").Replace("[br]", "\n");

         // The block is placed here so that it shows at m_PosDepart before the first idle update
         // moves it.
         m_CurrentPos = m_PosDepart;
         m_Credits.localPosition = m_CurrentPos;
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();
        // Moves the credits up by 2 units per call, and only along y.
        m_CurrentPos.y += 2.0f;

        // Example: with m_PosDepart.y at -500 and m_PosFin.y at 500, y reaches 500 after 500 calls
        // and is still shown. The next call gives 502, which wraps back to -500.
        if (m_CurrentPos.y > m_PosFin.y)
        {
            // The whole start vector is restored, so x and z also go back to m_PosDepart's values.
            m_CurrentPos = m_PosDepart;
        }

        m_Credits.localPosition = m_CurrentPos;
    }

    public void Click_Quit()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        CloseWindow();
    }
}
