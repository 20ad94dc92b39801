/*
 * Shows the tutorial chosen in the static m_CurrentTutorial, which must be set before the window
 * opens. When the in animation starts, it pauses gameplay and fills the title, the message and an
 * instantiated copy of the tutorial's image under the anchor. When the close finishes, it clears
 * TutorialManager's open flag and unpauses gameplay.
 */
using UnityEngine;

public class TutorialPopup : AnimWindow
{
    public Transform        m_AnchorImg;

    public static TutorialManager.TUTORIAL_ID m_CurrentTutorial;

    private GameObject mCurrentImg;

    public UILabel          m_Title;
    public UILabel          m_Message;

    /// <summary>
    /// Setup runs from here, and AnimWindow calls this only when an in animation is set.
    /// </summary>
    public override void OnFadeInStart()
    {
        base.OnFadeInStart();

        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
        
        Singleton<GameplayManager>.Instance.IsGamePaused = true;
        SetupScreen();
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        Singleton<TutorialManager>.Instance.TutorialOpen = false;
        Singleton<GameplayManager>.Instance.IsGamePaused = false;
    }

	public void Click_Quit()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		CloseWindow();
	}
    

    //Setup Popup Info from Current Tutorial
    void SetupScreen()
    {
        TutorialManager.TutorialData tutorialData = Singleton<TutorialManager>.Instance.GetTutorialData(m_CurrentTutorial);

        m_Title.text = tutorialData.Title;
        m_Message.text = tutorialData.Message;

        //Instantiate Img and Display it
        mCurrentImg = Instantiate(tutorialData.m_Image);
        Transform go = mCurrentImg.transform;
        
        // Parenting the image and then resetting its scale and position places it at the anchor's
        // origin at unit scale.
        go.parent = m_AnchorImg;
        go.localScale = Vector3.one;
        go.localPosition = Vector3.zero;
    }
}
