/*
 * Schedules scripted activities for the characters and steps through each activity's list of
 * actions. Update counts down a timer. When it drops below zero, LaunchActivity draws a free
 * character and either starts unboxing a boxed furniture piece or picks an activity whose
 * furniture is all active. StartTask runs the current action. Instant actions call EndTask at
 * once, which moves to the next action and calls StartTask again, so a chain runs until it reaches
 * a Trace, Tap, Reward or Wait action or the list ends. Wait actions are ended by Update, and the
 * other three stay open until EndTask is called for them, which this class does not do itself. On
 * the last action the reward is paid out, and a new activity is launched if none is still running.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ActivityManager : Singleton<ActivityManager>
{
    /// <summary>
    /// Kind of activity. none is the default for an unset Activity, and a character's LastActivity
    /// is compared against these values so the same kind is not picked twice in a row.
    /// </summary>
    public enum TYPE
	{
		WatchTV,
		Dance,
		Read,
		EatLong,
		EatShort,
		Snack,
		Pool,
		Tan,
		Parasol,
		Gardening,
		Nap,
		MakeUp,
		Shower,
		Bath,
		TrainingElastics,
		Weights,
		EllipticalMachine,
		Espresso,
        Car,
		FlowerCaring,
		none
	};

	/// <summary>
	/// Each value selects one branch in StartTask and, for Trace, Tap and Reward, one in EndTask.
	/// </summary>
	public enum ACTION
	{
		Trace,
		Tap,
		Wait,
		PlayAnim,
		StopAnim,
		Reward,
		ChangeClothes,
		ActivateItem,
		PlayFurnitureAnim,
		StopFurnitureAnim,
		PlayFurnitureSound,
		StopFurnitureSound,
        MovePlayerTo,
        ActivateFX,
        SetInUse
	};

	/// <summary>
	/// Item a character holds or shows, passed to the character's ActiveItem by the ActivateItem
	/// action.
	/// </summary>
	public enum ITEMS
	{
		BookClose,
		BookOpen,
		Cup,
		Fork,
		Spoon,
		Dumbell_Right,
		Dumbell_Left,
		TeethBrush,
		Plate,
		Sponge,
		WateringCan,
		Remote,
		CookingPan
	};

	/// <summary>
	/// One scripted activity: inspector-set data (reward, type, action list) plus runtime state.
	/// The runtime state is reset by ResetManager, set by LaunchActivity, and cleared by EndTask or
	/// StopTask.
	/// </summary>
	[System.Serializable]
	public class Activity
	{
		/// <summary>
		/// Base coins paid on completion. Upgraded More_Coins furniture adds to it.
		/// </summary>
		public int m_ActivityReward = 0;
		public TYPE m_ActivityType = TYPE.none;
		public bool m_OpenInInspector = true;
		public bool m_ActionsOpenInInspector = true;
		/// <summary>
		/// Actions run in order, indexed by m_ActionIndex. Update and StartTask read
		/// m_Action[m_ActionIndex] for every activity, so each activity needs at least one action.
		/// </summary>
		public List<Action> m_Action = null;

		/// <summary>
		/// One step of an activity. Which fields matter depends on _Action.
		/// </summary>
		[System.Serializable]
		public class Action
		{
			/// <summary>
			/// Used by Trace for the need bubble, by the furniture anim, sound and SetInUse actions
			/// to look up furniture, and by Wait to find a Less_Time upgrade. ResetManager also
			/// collects the distinct values to build m_ActionFurniture.
			/// </summary>
			public ItemsManager.TYPE _Item;
			public ACTION _Action = ACTION.Trace;
			public CharacterBehavior.ANIMATION _Animation;
			/// <summary>
			/// Seconds for a Wait action, before any Less_Time upgrade scaling.
			/// </summary>
			public float _WaitTime = 0;
			public bool m_OpenInInspector = true;
			public CharacterBehavior.CLOTHES_SPECIAL m_ChangeClothingTo;
			public ITEMS m_ItemToActivate = ITEMS.BookClose;
			/// <summary>
			/// Shared on/off flag read by the ActivateItem, ActivateFX and SetInUse actions.
			/// </summary>
			public bool m_ActivateItem = false;
			public FabricManagerID.SoundEvent m_SoundEvent = FabricManagerID.SoundEvent.NONE;
			/// <summary>
			/// Animation name passed to the furniture's StartAnim or StopAnim.
			/// </summary>
			public string m_FurnitureAnim;
            public Vector3 m_MovePlayerToPos = Vector3.zero;
            public GameObject m_FxToActivate = null;
		}

		//Local
		[HideInInspector] public bool bIsInUse = false;
		/// <summary>
		/// Index of the action now running. It is reset to 0 on start, on completion and on
		/// StopTask.
		/// </summary>
		[HideInInspector] public int m_ActionIndex = 0;
        /// <summary>
        /// Character running this activity. It is set in LaunchActivity before StartTask, because
        /// every action dereferences it, and cleared when the activity ends.
        /// </summary>
        [HideInInspector] public CharacterBehavior m_AffectedChar = null;
        /// <summary>
        /// Seconds accumulated by Update while the current action is Wait. The action ends once
        /// this exceeds m_CurrentWait.
        /// </summary>
        [HideInInspector] public float m_TimeDone = 0;
		/// <summary>
		/// Duration of the current Wait, computed in StartTask after upgrade scaling.
		/// </summary>
		[HideInInspector] public float m_CurrentWait = 0;
		/// <summary>
		/// One furniture per distinct _Item in m_Action, built in ResetManager. LaunchActivity uses
		/// it to check that all furniture is active, and EndTask uses it for coin bonuses.
		/// </summary>
		[HideInInspector] public List<FurnitureBehavior> m_ActionFurniture = null;
	};

	/// <summary>
	/// Every activity. The index lists below point into this list.
	/// </summary>
	public List<Activity> oAllActivity = null;
	/// <summary>
	/// Pool of activity indices drawn without replacement, so each free activity is tried before
	/// any repeats. It is rebuilt when it empties or when a launch finds nothing.
	/// </summary>
	List<int> oAllActivityIndex = null;
	/// <summary>
	/// Pool of indices into CharacterManager.oCharList, drawn without replacement in the same way.
	/// </summary>
	List<int> oAllCharacterIndex = null;

    /// <summary>
    /// Seconds until the next launch. Update launches when it goes below zero.
    /// </summary>
    float mTimeToNextActivity = 0;
	float mTimeActivityWait = 0;


    float mTimeDayFirst = 5f;
	/// <summary>
	/// Base seconds between launches. With mTimeRandom at 10, the next launch comes 35 to 55
	/// seconds later.
	/// </summary>
	public float mTimeBetweenActivity = 45f;
	public float mTimeRandom = 10f;

    public float mTimeRemovePerHouseUpgrade = 5f;


	/// <summary>
	/// ResetManager runs first so every bIsInUse is false and m_ActionFurniture exists before
	/// RestartActivityLoop builds the pool from the free activities.
	/// </summary>
	void Start () 
	{
        ResetManager();
        
		RestartActivityLoop();
		RestartCharacterLoop();

        // Both the end-of-day and the day-cycle callbacks bring the next launch forward.
        Singleton<GameplayManager>.Instance.m_CallbackGameEndOfDay += CycleComplete;

        Singleton<GameplayManager>.Instance.m_CallbackDayCycle += CycleComplete;
	}

    /// <summary>
    /// Makes the next activity launch about one second later.
    /// </summary>
    public void CycleComplete()
    {
        mTimeToNextActivity = 1;
    }

	/// <summary>
	/// Nothing advances while the game is paused or not yet started.
	/// </summary>
	void Update()
	{
        if (!Singleton<GameplayManager>.Instance.IsGamePaused && Singleton<GameplayManager>.Instance.IsGameStart)
        {
            mTimeToNextActivity -= Time.deltaTime;

            if (mTimeToNextActivity < 0)
            {
                // LaunchActivity resets the timer itself, whether or not it starts anything.
                LaunchActivity();
            }

            foreach (Activity a in oAllActivity)
            {
                // Only activities whose current action is Wait advance here. All other actions are
                // ended from StartTask or from outside this class.
                if (a.m_Action[a.m_ActionIndex]._Action == ACTION.Wait)
                {
                    a.m_TimeDone += Time.deltaTime;

                    if (a.m_TimeDone > a.m_CurrentWait)
                    {
                        // EndTask moves to the next action, or finishes the activity and pays out.
                        EndTask(a);
                    }
                }
            }
        }

        
	}

	/// <summary>
	/// Clears runtime state on every activity and rebuilds each furniture list, then schedules a
	/// launch in one second.
	/// </summary>
	public void ResetManager()
	{
		foreach(Activity a in oAllActivity)
		{
			a.bIsInUse = false;
			a.m_ActionIndex = 0;
			a.m_TimeDone = 0;

			// Removes duplicate items. For example, actions on items A, B, A yield the furniture
			// list [A, B], so each piece is checked and counted for bonuses only once.
			List<ItemsManager.TYPE> iAddedItem = new List<ItemsManager.TYPE>();
			iAddedItem.Clear();

			foreach(Activity.Action ac in a.m_Action)
			{
				if(!iAddedItem.Contains(ac._Item))
				{
					iAddedItem.Add(ac._Item);
				}
			}

            a.m_ActionFurniture = new List<FurnitureBehavior>();

            foreach (ItemsManager.TYPE i in iAddedItem)
            {
                a.m_ActionFurniture.Add(Singleton<ItemsManager>.Instance.GetFurniture(i));
            }

		}

        mTimeToNextActivity = 1;
	}

	/// <summary>
	/// Refills with 0 to count-1 for every character, busy or not. LaunchActivity skips busy ones
	/// when drawing.
	/// </summary>
	public void RestartCharacterLoop()
	{
		oAllCharacterIndex = new List<int>();

		int i = 0;
		foreach (CharacterBehavior c in Singleton<CharacterManager>.Instance.oCharList)
		{
			oAllCharacterIndex.Add(i);
			i++;
		}
	}

	/// <summary>
	/// Only activities not in use go into the pool. Stored values are indices into oAllActivity.
	/// </summary>
	public void RestartActivityLoop()
	{
        oAllActivityIndex = new List<int>();

        int i = 0;
        foreach (Activity a in oAllActivity)
        {
            if (!a.bIsInUse)
            {
                oAllActivityIndex.Add(i);
            }
            i++;
        }
	}

	/// <summary>
	/// Picks a character, or uses _ForceCharacter if it is not already busy, then starts either an
	/// unboxing or a randomly chosen activity. Finally it resets the launch timer.
	/// </summary>
	public void LaunchActivity(CharacterBehavior _ForceCharacter = null)
	{
        bool bCharacter = false;
        bool bActivityFound = false;
        Activity _CurrentActivity = null;
        CharacterBehavior _CurrentChar = null;

        if (_ForceCharacter == null)
        {
            // Up to 10 random draws for a character not already in an activity. A hit removes that
            // index from the pool.
            for (int i = 0; i < 10; i++)
            {
                int i_element = UnityEngine.Random.Range(0, oAllCharacterIndex.Count);
                int i_value = oAllCharacterIndex[i_element];

                if (!Singleton<CharacterManager>.Instance.oCharList[i_value].bIsInActivity)
                {
                    bCharacter = true;

                    oAllCharacterIndex.RemoveRange(i_element, 1);

                    if (oAllCharacterIndex.Count < 1)
                    {
                        RestartCharacterLoop();
                    }

                    _CurrentChar = Singleton<CharacterManager>.Instance.oCharList[i_value];

                    // Setting i to 10 stops the loop after the first hit.
                    i = 10;
                }
            }
        }
        else if(!_ForceCharacter.bIsInActivity)
        {
            _CurrentChar = _ForceCharacter;

            bCharacter= true;

            // Removes the forced character's index, matched by mCharacterIndex, from the pool so
            // it is not drawn again this round.
            for (int i = 0; i < oAllCharacterIndex.Count; i++) 
            {
                if (oAllCharacterIndex[i] == _ForceCharacter.mCharacterIndex)
                {

                    oAllCharacterIndex.RemoveRange(i, 1);
                
                    if (oAllCharacterIndex.Count < 1)
                    {
                        RestartCharacterLoop();
                    }

                    i = oAllCharacterIndex.Count;
                }
            }
        }
        

		// When no free character was drawn, the pool is refilled so the next attempt draws from
		// all characters.
		if(!bCharacter)
		{
			RestartCharacterLoop();
		}
		else
		{
            #region REWARD

            bool bRewardFurniture = false;

            FurnitureBehavior furnitureReward = null;

            // The first furniture that is in its box and not yet assigned for unboxing takes
            // priority. The character unboxes it instead of starting an activity.
            foreach (FurnitureBehavior item in Singleton<ItemsManager>.Instance.oItemList)
            {
                if (item.IsInBox && !item.m_UnboxAssign)
                {
                    bRewardFurniture = true;

                    furnitureReward = item;

                    break;
                }
            }

            #endregion 

            if (bRewardFurniture)
            {
                _CurrentChar.StartUnBoxActivity(furnitureReward);
            }
            else
            {
                // Up to 20 random draws. A candidate must not be in use, must differ from the
                // character's last activity type, and must have all of its furniture active.
                for(int i = 0; i < 20; i++)
                {
                    int i_element = UnityEngine.Random.Range(0, oAllActivityIndex.Count);
                    int i_value = oAllActivityIndex[i_element];

                    if (!oAllActivity[i_value].bIsInUse && _CurrentChar.LastActivity != oAllActivity[i_value].m_ActivityType)
                    {
                        bool bItemStatus = true;
                        foreach (FurnitureBehavior furniture in oAllActivity[i_value].m_ActionFurniture)
                        {
                            // Any inactive furniture rules the activity out.
                            if (!furniture.IsActive)
                            {
                                bItemStatus = false;
                            }
                        }

                        if (bItemStatus)
                        {
                            bActivityFound = true;

                            _CurrentActivity = oAllActivity[i_value];

                            oAllActivityIndex.RemoveRange(i_element, 1);

                            if (oAllActivityIndex.Count < 1)
                            {
                                RestartActivityLoop();
                            }

                            i = 20;
                        }
                    }
                }

                // If all 20 draws fail, the pool is rebuilt from the activities free at this
                // moment.
                if(!bActivityFound)
                {
                    RestartActivityLoop();
                }
            }
		}

        if (bCharacter)
        {
            if (bActivityFound)
            {
                // State is set before StartTask because the first action reads m_AffectedChar and
                // m_ActionIndex.
                _CurrentChar.StartActivity(_CurrentActivity);

                _CurrentActivity.bIsInUse = true;

                _CurrentActivity.m_AffectedChar = _CurrentChar;

                _CurrentActivity.m_ActionIndex = 0;

                _CurrentActivity.m_TimeDone = 0;


                StartTask(_CurrentActivity);
            }
        }

		// A new random interval is set after every launch attempt, successful or not.
		mTimeToNextActivity = mTimeBetweenActivity + UnityEngine.Random.Range(-mTimeRandom, mTimeRandom);
	}

    /// <summary>
    /// Aborts an activity with no reward. EndActivity(false) tells the character it did not
    /// complete.
    /// </summary>
    public void StopTask(Activity oActivity)
    {
        oActivity.bIsInUse = false;

        oActivity.m_ActionIndex = 0;

        oActivity.m_AffectedChar.EndActivity(false);

        oActivity.m_AffectedChar = null;
    }

    /// <summary>
    /// Ends the current action and returns the coins it yields. A Reward step returns its computed
    /// reward without paying it. The last step pays coins and returns the amount paid.
    /// </summary>
    public int EndTask(Activity oActivity)
	{
        int i_ReturnReward = 0;

		if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Trace)
		{
            // Hides the need bubble for the traced item.
            oActivity.m_AffectedChar.ShowNeed(false, oActivity.m_Action[oActivity.m_ActionIndex]._Item);
		}
		else if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Tap || oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Reward)
		{
            oActivity.m_AffectedChar.ShowNeed(false, global::ItemsManager.TYPE.none);

            if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Reward)
            {

                // Each upgraded More_Coins furniture adds m_Coins_Added. For example, a base of 10
                // plus two such pieces at 5 each gives 20.
                int i_ExtraReward = 0;

                foreach (FurnitureBehavior f in oActivity.m_ActionFurniture)
                {
                    if (f.m_TypeUpgrade == UpgradeManager.TYPE.More_Coins && f.IsUpgrade)
                    {
                        i_ExtraReward += UpgradeManager.Instance.m_Coins_Added;
                    }
                }

                i_ReturnReward = oActivity.m_ActivityReward + i_ExtraReward;
            }
		}

		// Advancing calls StartTask, which may call back into EndTask for instant actions, so
		// several steps can run in one call.
		if(oActivity.m_ActionIndex + 1 < oActivity.m_Action.Count)
		{
			oActivity.m_ActionIndex++;
			oActivity.m_TimeDone = 0;
            
			StartTask(oActivity);
		}
		else
		{            
			// Last action: frees the activity, marks the character as having completed it, and
			// pays out.
			oActivity.bIsInUse = false;
			oActivity.m_ActionIndex = 0;

            oActivity.m_AffectedChar.EndActivity(true);

			oActivity.m_AffectedChar = null;

            int i_ExtraReward = 0;

            foreach (FurnitureBehavior f in oActivity.m_ActionFurniture)
            {
                if (f.m_TypeUpgrade == UpgradeManager.TYPE.More_Coins && f.IsUpgrade)
                {
                    i_ExtraReward += UpgradeManager.Instance.m_Coins_Added;
                }
            }

            // The payout is recomputed here, so the amount paid does not depend on whether the
            // list contains a Reward action.
            i_ReturnReward = oActivity.m_ActivityReward + i_ExtraReward;

            Singleton<ProgressionManager>.Instance.Coins += i_ReturnReward;


            Singleton<GameplayManager>.Instance.m_ActivitiesComplete++;
            Singleton<GameplayManager>.Instance.m_CoinsCollected += i_ReturnReward;

            HUDWindow.Instance.CollectMoney(i_ReturnReward);

            // If no activity remains running, a new one starts at once instead of waiting for the
            // timer.
            bool bActivityPlaying = false;

            foreach (Activity a in oAllActivity)
            {
                if (a.bIsInUse)
                {
                    bActivityPlaying = true;
                }
            }

            if (!bActivityPlaying)
            {
                LaunchActivity();
            }
		}

        return i_ReturnReward;
	}

    /// <summary>
    /// Starts the current action. Trace, Tap, Reward and Wait stay open. Every other action applies
    /// its effect and calls EndTask immediately.
    /// </summary>
    public void StartTask(Activity oActivity)
	{
		if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Trace)
		{
            // Shows the need bubble for the required item and opens the related tutorials.
            oActivity.m_AffectedChar.ShowNeed(true, oActivity.m_Action[oActivity.m_ActionIndex]._Item);

            Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.First_Request_Bubble);

            Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.CameraControls);
        }
		else if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Tap)
		{
			// Tap shows a bubble with no item and plays a whistle sound on the character.
			oActivity.m_AffectedChar.ShowNeed(true, global::ItemsManager.TYPE.none);

            Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.First_Tap_Interaction);


            Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.io_pl_whislte, oActivity.m_AffectedChar.gameObject);
		}
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Reward)
        {
            oActivity.m_AffectedChar.ShowNeed(true, global::ItemsManager.TYPE.Reward);

            Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.First_Complete_Activity);
        }
		else if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.ChangeClothes)
		{            
            switch(oActivity.m_Action[oActivity.m_ActionIndex].m_ChangeClothingTo)
            {
                // None restores the character's normal look.
                case CharacterBehavior.CLOTHES_SPECIAL.None:
                    oActivity.m_AffectedChar.UpdateCharacterVisual();
                    break;
                case CharacterBehavior.CLOTHES_SPECIAL.Swimming:
                    oActivity.m_AffectedChar.EquipSwimmingClothes();
                    break;
                case CharacterBehavior.CLOTHES_SPECIAL.Sleeping:
                    oActivity.m_AffectedChar.EquipSleepingClothes();
                    break;
                case CharacterBehavior.CLOTHES_SPECIAL.Training:
                    oActivity.m_AffectedChar.EquipTrainingClothes();
                    break;
                case CharacterBehavior.CLOTHES_SPECIAL.RandomSuit:
                    oActivity.m_AffectedChar.EquipRandomClothes();
                    break;
            }

            EndTask(oActivity);
		}
		else if(oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.ActivateItem)
		{
            oActivity.m_AffectedChar.ActiveItem(oActivity.m_Action[oActivity.m_ActionIndex].m_ItemToActivate, oActivity.m_Action[oActivity.m_ActionIndex].m_ActivateItem);

            EndTask(oActivity);
		}
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.MovePlayerTo)
        {
            oActivity.m_AffectedChar.MoveToPos(oActivity.m_Action[oActivity.m_ActionIndex].m_MovePlayerToPos);

            EndTask(oActivity);
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.Wait)
        {
            // A Less_Time upgrade on the furniture matching this action's item scales the wait.
            // For example, 10 seconds with a multiplicator of 0.5 becomes 5 seconds.
            oActivity.m_TimeDone = 0;
            oActivity.m_CurrentWait = oActivity.m_Action[oActivity.m_ActionIndex]._WaitTime;

            foreach (FurnitureBehavior f in oActivity.m_ActionFurniture)
            {
                if (f._ItemType == oActivity.m_Action[oActivity.m_ActionIndex]._Item && f.m_TypeUpgrade == UpgradeManager.TYPE.Less_Time && f.IsUpgrade)
                {
                    oActivity.m_CurrentWait *= UpgradeManager.Instance.m_Time_Multiplicator;
                }
            }
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.PlayAnim)
        {
            oActivity.m_AffectedChar.PlayAnim(oActivity.m_Action[oActivity.m_ActionIndex]._Animation);

            EndTask(oActivity);
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.StopAnim)
        {
            oActivity.m_AffectedChar.StopAnim(oActivity.m_Action[oActivity.m_ActionIndex]._Animation);

            EndTask(oActivity);
        }

        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.PlayFurnitureAnim)
        {
            // Furniture is looked up by item through ItemsManager, not taken from
            // m_ActionFurniture.
            Singleton<ItemsManager>.Instance.GetFurniture(
                                    oActivity.m_Action[oActivity.m_ActionIndex]._Item).StartAnim(oActivity.m_Action[oActivity.m_ActionIndex].m_FurnitureAnim);

            EndTask(oActivity);
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.StopFurnitureAnim)
        {
            Singleton<ItemsManager>.Instance.GetFurniture(
                                    oActivity.m_Action[oActivity.m_ActionIndex]._Item).StopAnim(oActivity.m_Action[oActivity.m_ActionIndex].m_FurnitureAnim);

            EndTask(oActivity);
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.PlayFurnitureSound)
        {
            Singleton<ItemsManager>.Instance.GetFurniture(oActivity.m_Action[oActivity.m_ActionIndex]._Item).StartSound(oActivity.m_Action[oActivity.m_ActionIndex].m_SoundEvent);

            EndTask(oActivity);
        }
        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.StopFurnitureSound)
        {
            Singleton<ItemsManager>.Instance.GetFurniture(oActivity.m_Action[oActivity.m_ActionIndex]._Item).StopSound(oActivity.m_Action[oActivity.m_ActionIndex].m_SoundEvent);

            EndTask(oActivity);
        }


        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.ActivateFX)
        {
            // On true, the FX object is activated and plays "ON". On false, only "OFF" is played,
            // and the object is left active.
            if (oActivity.m_Action[oActivity.m_ActionIndex].m_ActivateItem)
            {
                oActivity.m_Action[oActivity.m_ActionIndex].m_FxToActivate.SetActive(
                    oActivity.m_Action[oActivity.m_ActionIndex].m_ActivateItem);
                oActivity.m_Action[oActivity.m_ActionIndex].m_FxToActivate.GetComponent<Animation>().Play("ON");
            }
            else
            {
                oActivity.m_Action[oActivity.m_ActionIndex].m_FxToActivate.GetComponent<Animation>().Play("OFF");
            }
            EndTask(oActivity);
        }

        else if (oActivity.m_Action[oActivity.m_ActionIndex]._Action == ACTION.SetInUse)
        {
            // Sets the furniture's InUse to the action's m_ActivateItem flag.
            Singleton<ItemsManager>.Instance.GetFurniture(
                                    oActivity.m_Action[oActivity.m_ActionIndex]._Item).InUse = 
                oActivity.m_Action[oActivity.m_ActionIndex].m_ActivateItem;

            EndTask(oActivity);
        }
	}

	/// <summary>
	/// Returns the enum names in value order, relying on values running 0 to n-1 as declared, so
	/// index i holds the name of value i.
	/// </summary>
	public static string[] GetArrayType()
	{
		string[] _String = new string[Enum.GetValues(typeof(TYPE)).Length];

		for(int i = 0; i < Enum.GetValues(typeof(TYPE)).Length; i++)
		{
			_String[i] = ((TYPE)i).ToString();
		}

		return _String;
	}

	/// <summary>
	/// Same as GetArrayType, for ACTION.
	/// </summary>
	public static string[] GetArrayAction()
	{
		string[] _String = new string[Enum.GetValues(typeof(ACTION)).Length];

		for(int i = 0; i < Enum.GetValues(typeof(ACTION)).Length; i++)
		{
			_String[i] = ((ACTION)i).ToString();
		}

		return _String;
	}

	/// <summary>
	/// Same as GetArrayType, for ITEMS.
	/// </summary>
	public static string[] GetArrayItem()
	{
		string[] _String = new string[Enum.GetValues(typeof(ITEMS)).Length];

		for(int i = 0; i < Enum.GetValues(typeof(ITEMS)).Length; i++)
		{
			_String[i] = ((ITEMS)i).ToString();
		}

		return _String;
	}
}
