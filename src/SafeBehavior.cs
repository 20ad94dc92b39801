/*
 * While a game is running and not paused, a timer counts down and adds one coin each time it
 * expires, until the current upgrade tier's cap is reached. The upgrade level is stored in
 * ProgressionManager and indexes m_SafeUpgrades for the spawn interval and the cap. GameStarted
 * resets the count and spawns a HUD SafeBubble, and GameComplete destroys it. TakeContent pays out
 * the stored coins and empties the safe. Start subscribes to the game callbacks, and OnDestroy
 * unsubscribes while the manager still exists.
 */
using UnityEngine;

public class SafeBehavior : MonoBehaviour
{
	// Ref
	private bool m_IsInUse=false;
	
	[HideInInspector]
	public Transform _transform;
	
	public Renderer m_MainRenderer;
	
	private	ProceduralMaterial _material;
	private ProceduralPropertyDescription[] m_Properties;
	
	public GameObject m_Furniture;
	
	// Content coin
	public Vector3 m_AnchorPos = Vector3.zero;
	public Vector3 m_CloseUpCam_Modifier = Vector3.zero;
	public Vector3 m_Player_EulerAngle = Vector3.zero;
	
	public Vector3 m_PathRoot = Vector3.zero;
	
	/// <summary>
	/// Each stored coin pays this much, so 3 coins at 10 give 30.
	/// </summary>
	public int mCoinMultiplier = 10;
	
	/// <summary>
	/// One tier: its cost, the seconds between coin spawns and the number of coins the safe holds.
	/// </summary>
	[System.Serializable]
	public class SafeUpgrade
	{
		public int m_Cost;
		public float m_TimeBetweenSpawn=20f;
		public int m_CoinsMax=1;
	}
	
	/// <summary>
	/// Indexed by CurrentUpgrade, so it needs an entry for every stored upgrade level.
	/// </summary>
	public SafeUpgrade[] m_SafeUpgrades;
	
	private SafeBubble m_SafeBubble;
	private int m_CurrentCoin;
	private float m_CurrentTime;
		
	public Collider oCollider;
	
	void Awake()
	{
		_transform = transform;
	}
	// Use this for initialization
	void Start () 
	{
		// The collider stays off until the first coin spawns, and TakeContent turns it off again.
		oCollider.enabled = false;
		
		Singleton<GameplayManager>.Instance.m_CallbackGameStarted += GameStarted;
		Singleton<GameplayManager>.Instance.m_CallbackGameCompleted += GameComplete;
	}
	
	void OnDestroy()
	{
		// Skips unsubscribing if the manager is already gone, so it is not touched during
		// teardown.
		if(false == Singleton<GameplayManager>.IsDestroyed())
		{
			Singleton<GameplayManager>.Instance.m_CallbackGameStarted -= GameStarted;
			Singleton<GameplayManager>.Instance.m_CallbackGameCompleted -= GameComplete;
		}
	}
	
	void Update () 
	{
		if(false == Singleton<GameplayManager>.Instance.IsGamePaused
		&& true == Singleton<GameplayManager>.Instance.IsGameStart)
		{
			// The timer runs only below the cap. At the cap it stops until content is taken.
			if(m_CurrentCoin < m_SafeUpgrades[CurrentUpgrade].m_CoinsMax)
			{
				m_CurrentTime-=Time.deltaTime;
			
				// With an interval of 20 and a cap of 1, a coin appears after 20 unpaused seconds
				// and the timer then waits until the safe is emptied.
				if(m_CurrentTime < 0)
				{
					oCollider.enabled = true;
				
					m_CurrentCoin++;
				
					bool bMaxed = false;
				
					// True only on the spawn that reaches the cap, which switches the bubble to
					// its maxed look.
					if(m_CurrentCoin==m_SafeUpgrades[CurrentUpgrade].m_CoinsMax)
					{
						bMaxed = true;
					}
				
					// Needs the bubble that GameStarted created.
					m_SafeBubble.UpdateCoins(bMaxed,m_CurrentCoin);
				
					m_CurrentTime=m_SafeUpgrades[CurrentUpgrade].m_TimeBetweenSpawn;

					Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Player_Interac_safe);
				}	
			}
		}
	}
	
	public int CurrentCoin
	{
		get{ return m_CurrentCoin;}
	}
	
	public int CurrentUpgrade
	{
		get{ return Singleton<ProgressionManager>.Instance.UpgradeSafe;}
	}
	
	public bool CanUpgrade
	{
		get
		{
			// With 3 tiers, levels 0 and 1 can upgrade and level 2 is the last.
			if(Singleton<ProgressionManager>.Instance.UpgradeSafe < m_SafeUpgrades.Length-1)
			{
				return true;
			}
			return false;
		}
	}
	
	public void Upgrade()
	{
		// Update reads the new level the next time it checks the cap and interval.
		Singleton<ProgressionManager>.Instance.UpgradeSafe += 1;
	}
	
	public void GameStarted()
	{
		m_CurrentCoin = 0;
		m_CurrentTime = m_SafeUpgrades[CurrentUpgrade].m_TimeBetweenSpawn;
		
		// Loads the bubble prefab under the HUD holder at zero scale. UpdateCoins shows it once a
		// coin exists.
		var Need = Instantiate(Resources.Load("Gameplay/Character/SafeBubble", typeof(GameObject))) as GameObject;
		Need.transform.parent = HUDWindow.Instance.oBubbleHolder;
		Need.transform.localScale = Vector3.zero;

		m_SafeBubble = Need.GetComponent<SafeBubble>();
		m_SafeBubble.PushTarget(_transform);
	}
	
	public void GameComplete()
	{
		if(m_SafeBubble != null)
		{
			Destroy(m_SafeBubble.gameObject);
			
			m_SafeBubble = null;
		}
	}
	
	/// <summary>
	/// The same amount, coins times mCoinMultiplier, goes to the saved total, the session total and
	/// the HUD.
	/// </summary>
	public void TakeContent()
	{
		oCollider.enabled = false;

		Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.io_pl_safe, gameObject);
		
		// Add coins
		Singleton<ProgressionManager>.Instance.Coins += m_CurrentCoin * mCoinMultiplier;

		// Add coins in gameplay
		Singleton<GameplayManager>.Instance.m_CoinsCollected += m_CurrentCoin * mCoinMultiplier;
		
		// Show HUD
		HUDWindow.Instance.CollectMoney(m_CurrentCoin * mCoinMultiplier);
		
		// Reset
		m_CurrentCoin = 0;
		// Passing zero makes the bubble play its hide animation.
		m_SafeBubble.UpdateCoins(false, m_CurrentCoin);
	}
}
