/*
 * Shows five house levels, each with its localised label and the furniture count it needs. The
 * current level's frame is made visible by its alpha. The game is paused while the popup is open
 * and unpaused when it closes.
 */
using UnityEngine;

public class HouseLevelPopup : AnimWindow 
{
	public UISprite[] m_FrameCurrentLevel;
	public UILabel[] m_LabelFurnitureNeeded;
	public UILabel[] m_LabelLevel;

	public UILabel m_Title;

	public override void OnFadeInStart ()
	{
	    Debug.Log("房子等级-节点");
	    GarleTraSDKManager.Instance.ShowNativeAd3();

		base.OnFadeInStart ();

		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

		m_Title.text = LocalizationManager.Instance.GetString("ID_LevelHouse_Title");

		// Exactly five labels are filled; "{0}" is replaced by the one-based level, so i = 0 gives
		// 1.
		for (int i = 0 ; i < 5 ; i++)
		{
			m_LabelLevel[i].text = LocalizationManager.Instance.GetString("ID_LevelHouse_Level").Replace("{0}", (i + 1).ToString());
		}

		GameplayManager.Instance.IsGamePaused = true;

		SetupScreen();
	}

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();

		GameplayManager.Instance.IsGamePaused = false;
	}

	public void Click_Quit()
	{
		CloseWindow();
	}

	void SetupScreen()
	{
		for (int i = 0 ; i < m_FrameCurrentLevel.Length ; i ++)
		{
			// CurrentLevelHouse is compared with the zero-based array index; only the matching
			// frame is drawn.
			if (HouseLevelManager.Instance.CurrentLevelHouse == i)
			{
				m_FrameCurrentLevel[i].alpha = 1f;
			}
			else
			{
				m_FrameCurrentLevel[i].alpha = 0f;
			}

			HouseLevelManager.HouseLevelData _Data = HouseLevelManager.Instance.GetLevelData(i);

			m_LabelFurnitureNeeded[i].text = "+" + _Data.m_FurnitureAddedNedded;
		}
	}

}
