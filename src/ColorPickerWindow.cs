/*
 * Runs a furniture colour shop and upgrade popup, driven by the FurnitureBehavior passed to
 * SetColorPicker, which also serves as the BaseFurniture that holds the shop data. SetupScreen
 * picks one of four slot layouts, from screen size and whether the upgrade panel still shows, then
 * fills the slots and the scroll and upgrade buttons. Buying or previewing changes the furniture's
 * colour through the picker calls. Closing the window without buying ends the picker with
 * CancelPicker. The HUD is hidden on Awake and restored when the fade-out starts, and input,
 * camera follow and saving are handled once the fade-out completes.
 */
using UnityEngine;

public class ColorPickerWindow : AnimWindow
{
	[HideInInspector]
	public FurnitureBehavior oFurnitureCallback;

	/// <summary>
	/// Same object as oFurnitureCallback, set in SetColorPicker, and used to read shop data, costs
	/// and the current colour.
	/// </summary>
	BaseFurniture m_BaseFurniture;

	public GameObject m_Go_Anchor;
	public GameObject m_Btn_Top3;
	public GameObject m_Btn_Bottom3;
	public GameObject m_Btn_Top4;
	public GameObject m_Btn_Bottom4;
	public GameObject m_Btn_Top3_Little;
	public GameObject m_Btn_Bottom3_Little;
	public GameObject m_Btn_Top2;
	public GameObject m_Btn_Bottom2;

	public GameObject m_2Colors_Little;
	public GameObject m_3Colors_Little;
	public GameObject m_3Colors;
	public GameObject m_4Colors;

	public MenuButton m_ButtonUpgrade;
	public UILabel m_CostUpgrade;
	public GameObject m_BonusTime;
	public GameObject m_BonusCoins;

	public MenuButton m_ButtonUpgrade_Little;
	public UILabel m_CostUpgrade_Little;
	public GameObject m_BonusTime_Little;
	public GameObject m_BonusCoins_Little;

	public ColorDisplay[] m_ColorsDisplay2_Little;
	public ColorDisplay[] m_ColorsDisplay3_Little;
	public ColorDisplay[] m_ColorsDisplay3;
	public ColorDisplay[] m_ColorsDisplay4;

	public UILabel m_UpgradeLabel;

	/// <summary>
	/// Index in m_ShopData of the entry shown in the first slot; the Top/Bottom arrows move it by
	/// one, and GetColorID wraps slots that run past the end.
	/// </summary>
	int m_CurrentFirstColor = 0;

	/// <summary>
	/// Starts true and only ever becomes false, once the furniture reports IsUpgrade; false frees
	/// the upgrade area for one more colour slot.
	/// </summary>
	bool m_UpgradeShow = true;

	/// <summary>
	/// Must be called before Start runs, since Start's SetupScreen dereferences oFurnitureCallback
	/// and m_BaseFurniture.
	/// </summary>
	public void SetColorPicker(FurnitureBehavior _Furniture)
	{
		oFurnitureCallback = _Furniture;

		oFurnitureCallback.StartPicker();

		m_BaseFurniture = oFurnitureCallback;
	}

	public void Click_OK()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();

		oFurnitureCallback.CancelPicker();
	}


	public void Click_Cancel()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();

		oFurnitureCallback.CancelPicker();
	}

	public void Click_Upgrade()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_upgrade);
		
		oFurnitureCallback.Upgrade();

		// The cost is read after Upgrade() has run, and no coin check is made here; SetupBtns
		// disables the upgrade buttons when coins fall short.
		ProgressionManager.Instance.Coins -= m_BaseFurniture.m_CostUpgrade;

		// Rebuilding the screen lets an upgraded furniture switch to the larger colour layout.
		SetupScreen();
	}
	
	public void Click_Color00()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_buy);

		BuyColor(0);
	}

	public void Click_Color01()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_buy);

		BuyColor(1);
	}

	public void Click_Color02()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_buy);

		BuyColor(2);
	}

	public void Click_Color03()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_buy);

		BuyColor(3);
	}

	/// <summary>
	/// _pos is a slot index, mapped to a shop entry through GetColorID.
	/// </summary>
	void BuyColor(int _pos)
	{
		// A furniture that is not yet active is being placed for the first time, so it counts as
		// an added furniture.
		if (!oFurnitureCallback.IsActive)
		{
			ProgressionManager.Instance.FurnitureAdded ++;
		}

		BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(_pos)];

		// Coins are deducted without a check here; SetupColor only enables the buy button when
		// coins cover the cost.
		ProgressionManager.Instance.Coins -= _Data.m_Cost;

		oFurnitureCallback.UpdateColor(ColorManager.Instance.GetColor(_Data.m_ColorID));

		_Data.Owned = true;

		// Marks this colour as the one equipped; the owned flag is set first.
		m_BaseFurniture.EquipOnlyOne(_Data.m_ColorID);

		CloseWindow();

		oFurnitureCallback.AcceptPicker();
	}

	public void Click_Preview_Color00()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		PreviewColor(0);

		SetupColors();
	}

	public void Click_Preview_Color01()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		PreviewColor(1);

		SetupColors();
	}

	public void Click_Preview_Color02()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		PreviewColor(2);

		SetupColors();
	}

	public void Click_Preview_Color03()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		PreviewColor(3);
		
		SetupColors();
	}

	/// <summary>
	/// Unowned colours are only shown on the furniture, and OK or Cancel reverts them through
	/// CancelPicker; an owned colour is accepted and equipped at once.
	/// </summary>
	void PreviewColor(int _pos)
	{
		BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(_pos)];

		oFurnitureCallback.UpdateColor(ColorManager.Instance.GetColor(_Data.m_ColorID));

		if (_Data.Owned)
		{
			oFurnitureCallback.AcceptPicker();
			m_BaseFurniture.EquipOnlyOne(_Data.m_ColorID);
		}
	}

	public void Click_Top()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows);

		m_CurrentFirstColor --;

		SetupBtns();

		SetupColors();
	}

	public void Click_Bottom()
	{
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows);
		
		m_CurrentFirstColor ++;
		
		SetupBtns();
		
		SetupColors();
	}

	protected override void Awake()
	{
		Debug.Log("新物品购买窗口-节点");
		// Only when onOff is 0 is ShowNativeAd8 called.
		if (GarleTraSDKManager.Instance.onOff == 0)
		{
			GarleTraSDKManager.Instance.ShowNativeAd8();
		}

		// Hides whichever HUD exists, HUDWindow in play or MainMenuWindow otherwise;
		// OnFadeOutStart shows the same one again.
		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(false, true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(false, true);
		}
		
		base.Awake();
	}

	protected override void Start ()
	{
		base.Start();
		FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

		m_UpgradeLabel.text = LocalizationManager.Instance.GetString("ID_Shop_Upgrade");

		SetupScreen();
	}

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		InputManager.Instance.DetectionEnable = true;
		CameraManager.Instance.bFollowInput = true;
		CameraManager.Instance.StopAutoPanTarget();
		
		
		// Saving after the fade-out stores any purchase, equip or upgrade made while the window
		// was open.
		SaveGameManager.Instance.SaveAllSaveGame();
	}


    public bool OnBackButton()
    {
        // The back key acts like OK, and returning true marks the key as handled.
        Click_OK();
        return true;
    }
	public override void OnFadeOutStart()
	{
		base.OnFadeOutStart();
		
		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(true, true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(true, true);
		}
	}

	/// <summary>
	/// Returns m_CurrentFirstColor + _pos, wrapped to the start of the list when it runs past the
	/// end; with 5 entries, first 4 and _pos 2, the sum 6 gives -(5 - 6) = 1.
	/// </summary>
	int GetColorID(int _pos)
	{
		if (m_CurrentFirstColor + _pos < oFurnitureCallback.m_ShopData.Count)
			return m_CurrentFirstColor + _pos;
		else
			return -(m_BaseFurniture.m_ShopData.Count - ( m_CurrentFirstColor + _pos));
	}

	void SetupScreen()
	{
		// Once upgraded the upgrade panel stays hidden for the rest of this window's life.
		if (oFurnitureCallback.IsUpgrade)
		{
			m_UpgradeShow = false;
		}

		if (!ApplicationManager.m_LittleDevice)
		{
			if (!m_UpgradeShow)
			{
				m_3Colors.SetActive(false);
				m_4Colors.SetActive(true);
			}
			else
			{
				m_4Colors.SetActive(false);
				m_3Colors.SetActive(true);
			}
			
			m_2Colors_Little.SetActive(false);
			m_3Colors_Little.SetActive(false);
		}
		else
		{
			if (!m_UpgradeShow)
			{
				m_2Colors_Little.SetActive(false);
				m_3Colors_Little.SetActive(true);
			}
			else
			{
				m_2Colors_Little.SetActive(true);
				m_3Colors_Little.SetActive(false);
			}

			m_3Colors.SetActive(false);
			m_4Colors.SetActive(false);
		}

		SetupColors();

		SetupBtns();
	}

	void SetupBtns()
	{
		//Btns up
		if (m_CurrentFirstColor == 0)
		{
			m_Btn_Top3.SetActive(false);
			m_Btn_Top4.SetActive(false);
			m_Btn_Top3_Little.SetActive(false);
			m_Btn_Top2.SetActive(false);
		}
		else
		{
			m_Btn_Top3.SetActive(true);
			m_Btn_Top4.SetActive(true);
			m_Btn_Top3_Little.SetActive(true);
			m_Btn_Top2.SetActive(true);
		}

		if (ShowNextBtn())
		{		
			m_Btn_Bottom3.SetActive(true);
			m_Btn_Bottom4.SetActive(true);
			m_Btn_Bottom3_Little.SetActive(true);
			m_Btn_Bottom2.SetActive(true);
		}
		else
		{
			m_Btn_Bottom3.SetActive(false);
			m_Btn_Bottom4.SetActive(false);
			m_Btn_Bottom3_Little.SetActive(false);
			m_Btn_Bottom2.SetActive(false);
		}

		m_CostUpgrade.text = m_BaseFurniture.m_CostUpgrade.ToString();
		m_CostUpgrade_Little.text = m_BaseFurniture.m_CostUpgrade.ToString();

		// The upgrade buttons are disabled before the furniture is active and when coins are below
		// the upgrade cost.
		if (!oFurnitureCallback.IsActive)
		{
			m_ButtonUpgrade.SetEnabled(false);
			m_ButtonUpgrade_Little.SetEnabled(false);
		}
		else if (m_BaseFurniture.m_CostUpgrade > ProgressionManager.Instance.Coins)
		{
			m_ButtonUpgrade.SetEnabled(false);
			m_ButtonUpgrade_Little.SetEnabled(false);
		}

		// Shows only the bonus type this furniture's upgrade gives by turning off the other one.
		if (m_BaseFurniture.m_TypeUpgrade == UpgradeManager.TYPE.More_Coins)
		{
			m_BonusTime.SetActive(false);
			m_BonusTime_Little.SetActive(false);
		}
		else
		{
			m_BonusCoins.SetActive(false);
			m_BonusCoins_Little.SetActive(false);
		}
	}

	/// <summary>
	/// The number of visible slots is 3 or 4 on large screens and 2 or 3 on small ones, the larger
	/// count when the upgrade panel is gone; the arrow shows when first + slots &lt; count, so 5
	/// entries with first 2 and 3 slots give 5 &lt; 5, and the arrow is hidden.
	/// </summary>
	bool ShowNextBtn()
	{
		bool Bool_Show = false;

		if (!ApplicationManager.m_LittleDevice)
		{
			if (
				(m_UpgradeShow && (m_CurrentFirstColor + 3) < m_BaseFurniture.m_ShopData.Count)
			    || (!m_UpgradeShow && (m_CurrentFirstColor + 4) < m_BaseFurniture.m_ShopData.Count)
			    )
				Bool_Show = true;
		}
		else
		{
			if (
				(m_UpgradeShow && (m_CurrentFirstColor + 2) < m_BaseFurniture.m_ShopData.Count)
			    || (!m_UpgradeShow && (m_CurrentFirstColor + 3) < m_BaseFurniture.m_ShopData.Count)
			    )
				Bool_Show = true;
		}

		return Bool_Show;

	}

	/// <summary>
	/// Fills each slot of the active layout from GetColorID(i), marking a slot as current when its
	/// colour equals the furniture's current colour.
	/// </summary>
	void SetupColors()
	{
		if (!ApplicationManager.m_LittleDevice)
		{
			if (m_UpgradeShow)
			{
				for (int i = 0 ; i < m_ColorsDisplay3.Length ; i++)
				{
					ColorDisplay _ColorDisplay = m_ColorsDisplay3[i];
					ColorManager.COLORS _Color = m_BaseFurniture.m_ShopData[GetColorID(i)].m_ColorID;
					BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(i)];
					bool _Current = m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor(_Color);

					SetupColor(_ColorDisplay, _Color, _Data, _Current);
				}
			}
			else
			{
				for (int i = 0 ; i < m_ColorsDisplay4.Length ; i++)
				{
					ColorDisplay _ColorDisplay = m_ColorsDisplay4[i];
					ColorManager.COLORS _Color = m_BaseFurniture.m_ShopData[GetColorID(i)].m_ColorID;
					BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(i)];
					bool _Current = m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor(_Color);
					
					SetupColor(_ColorDisplay, _Color, _Data, _Current);
				}
			}
		}
		else
		{
			if (m_UpgradeShow)
			{
				for (int i = 0 ; i < m_ColorsDisplay2_Little.Length ; i++)
				{
					ColorDisplay _ColorDisplay = m_ColorsDisplay2_Little[i];
					ColorManager.COLORS _Color = m_BaseFurniture.m_ShopData[GetColorID(i)].m_ColorID;
					BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(i)];
					bool _Current = m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor(_Color);


					SetupColor(_ColorDisplay, _Color, _Data, _Current);
				}
			}
			else
			{
				for (int i = 0 ; i < m_ColorsDisplay3_Little.Length ; i++)
				{
					ColorDisplay _ColorDisplay = m_ColorsDisplay3_Little[i];
					ColorManager.COLORS _Color = m_BaseFurniture.m_ShopData[GetColorID(i)].m_ColorID;
					BaseFurniture.ShopData _Data = m_BaseFurniture.m_ShopData[GetColorID(i)];
					bool _Current = m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor(_Color);
					
					
					SetupColor(_ColorDisplay, _Color, _Data, _Current);
				}
			}
		}
	}

	void SetupColor(ColorDisplay _colorDisplay, ColorManager.COLORS _color, BaseFurniture.ShopData _data, bool _current)
	{
		_colorDisplay.m_ColorSprite.color = ColorManager.Instance.GetColor(_color);

		if (_current)
		{
			_colorDisplay.m_FrameSprite.spriteName = "frameUnpackOn";
		}
		else
		{
			_colorDisplay.m_FrameSprite.spriteName = "frameUnpack";
		}


		// Unowned colours show their price, and the buy button is enabled only when coins cover
		// the cost; owned colours hide the buy button, and the preview icon shows only when not
		// equipped.
		if (!_data.Owned)
		{
			_colorDisplay.m_Cost.text = _data.m_Cost.ToString();
			
			_colorDisplay.m_Button_Buy_GO.SetActive(true);
			
			if (ProgressionManager.Instance.Coins < _data.m_Cost)
			{
				_colorDisplay.m_Button_Buy.SetEnabled(false);
			}
			else
			{
				_colorDisplay.m_Button_Buy.SetEnabled(true);
			}
			
			_colorDisplay.m_IconPreview.SetActive(true);
		}
		else
		{
			_colorDisplay.m_Button_Buy.SetEnabled(false);
			_colorDisplay.m_Button_Buy_GO.SetActive(false);

			if (_data.Equipped)
			{
				_colorDisplay.m_IconPreview.SetActive(false);
			}
			else
			{
				_colorDisplay.m_IconPreview.SetActive(true);
			}
		}

	}

	public override void OnFadeInComplete()
	{
		base.OnFadeInComplete();

		// An inactive furniture gets the new-item tutorial and an active one the upgrade tutorial.
		if (!oFurnitureCallback.IsActive)
		{
			TutorialManager.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.First_Time_Tap_New_Item);
		}
		else
		{
			TutorialManager.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Can_Upgrade);
		}
	}

}
