/*
 * Shows a paged help viewer over the tutorials flagged for help, one page at a time. On each
 * fade-in the list is rebuilt and the game paused. Each page swaps in a fresh copy of the tutorial
 * image, updates the "n / total" counter and enables the arrows by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpPopup : AnimWindow 
{
	public UILabel m_PopupTitle;

	public Transform m_AnchorImg;
	public UILabel m_Title;
	public UILabel m_Message;

	public MenuButton m_Button_Back;
	public MenuButton m_Button_Next;

	public UILabel m_Pos;

	/// <summary>
	/// Zero-based page index; it is not reset on fade-in.
	/// </summary>
	int m_CurrentTutorial = 0;
	GameObject m_CurrentImg;

	List<TutorialManager.TutorialData> m_Datas;
	int m_MaxTuto;

	public override void OnFadeInStart ()
	{
		base.OnFadeInStart ();

		m_Datas = new List<TutorialManager.TutorialData>();
		foreach (TutorialManager.TutorialData mData in TutorialManager.Instance.m_ListTutos)
		{
			if (mData.m_ShowInHelp)
			{
				m_Datas.Add(mData);
			}
		}

		m_MaxTuto = m_Datas.Count;

		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		
		m_PopupTitle.text = LocalizationManager.Instance.GetString("ID_Help_Title");

		GameplayManager.Instance.IsGamePaused = true;

		SetupScreen();
	}

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();

		// Stays paused while a PausePopup window is still open beneath this popup.
		if (WindowsManager.Instance.GetWindow(WindowID.ID.PausePopup) == null)
		{
			GameplayManager.Instance.IsGamePaused = false;
		}
	}

	public void Click_Quit()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		CloseWindow();
	}

	public void Click_Back()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows);

		m_CurrentTutorial --;
		
		SetupScreen();
	}

	public void Click_Next()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows);

		m_CurrentTutorial ++;
		
		SetupScreen();
	}

	/// <summary>
	/// Needs at least one help tutorial, as index 0 is read directly; the old image is destroyed
	/// before a new one is made so only one stays under the anchor.
	/// </summary>
	void SetupScreen()
	{
		if (m_CurrentImg != null)
		{
			GameObject.Destroy(m_CurrentImg);
			m_CurrentImg = null;
		}

		// Shows one-based, so page index 0 of 4 reads "1 / 4".
		m_Pos.text = (m_CurrentTutorial + 1).ToString() + " / " + m_MaxTuto;

		m_Title.text = m_Datas[m_CurrentTutorial].Title;
		m_Message.text = m_Datas[m_CurrentTutorial].Message;

		m_CurrentImg = GameObject.Instantiate(m_Datas[m_CurrentTutorial].m_Image);

		Transform _Tr = m_CurrentImg.transform;

		// Reparenting keeps world scale, so scale and position are reset to fit the anchor.
		_Tr.parent = m_AnchorImg;
		_Tr.localScale = Vector3.one;
		_Tr.localPosition = Vector3.zero;

		if (m_CurrentTutorial == 0)
		{
			m_Button_Back.SetEnabled(false);
		}
		else
		{
			m_Button_Back.SetEnabled(true);
		}

		if (m_CurrentTutorial == m_MaxTuto - 1)
		{
			m_Button_Next.SetEnabled(false);
		}
		else
		{
			m_Button_Next.SetEnabled(true);
		}
	}

}
