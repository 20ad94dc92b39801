/*
 * Moves one character along points handed to it, ends activity steps when it arrives or is tapped,
 * shows its needs as HUD bubbles, and keeps its shown look in step with the saved character info.
 * Awake subscribes to level changes and game completion, then calls LevelChanged, which registers
 * the character with CharacterManager once and restarts the ActivityManager loop; OnDestroy undoes
 * those links. A drag calls StartPath, then AddPath for each point, then EndPath. Update walks the
 * points, and on the last one Arrive opens an assigned box, ends a Trace step or acts on what the
 * release point hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A character of the house. Unlocked in ProgressionManager, it joins CharacterManager and takes
/// activities from ActivityManager: it shows each need in a bubble on the HUD, walks the path the
/// player draws, does the steps at its furniture and opens the boxes of new furniture. Its look is
/// kept in its saved info; a character walked onto another one kisses it.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
    /// <summary>
    /// The character's animations; each names its states of chahuman_Controller (Couch plays
    /// Couch_IN and stops with Couch_OUT, Shower plays Shower).
    /// </summary>
    public enum ANIMATION
    {
        Generic,
        GenCrouch,
        FridgeDoor,
        Bath,
        Brush,
        Couch,
        CouchRead,
        Elastic,
        Elliptic,
        Espresso,
        MakeUp,
        Nap,
        Table,
        Watering,
        Dishes,
        Shower,
        Mirror,
        Success
    }

    public enum CLOTHES_SPECIAL
    {
        None,
        Swimming,
        Sleeping,
        Training,
        RandomSuit
    }

    /// <summary>
    /// Selects the saved info and the HUD display slot, and picks the happy voice by parity: even
    /// indexes play the female sound, odd ones the male.
    /// </summary>
    public int mCharacterIndex;
    /// <summary>
    /// Units per second, since Update scales it by Time.deltaTime; at the host's 30 frames a
    /// second, 10 moves a third of a unit per frame.
    /// </summary>
    public float m_Speed = 10.0f;

    public TrailRenderer oTrailRenderer;

    /// <summary>
    /// The hand props, by ActivityManager.ITEMS.
    /// </summary>
    public GameObject[] m_Items;

    /// <summary>
    /// The variants of each part of the look, and the special outfits.
    /// </summary>
    public GameObject[] m_Hairs;
    public GameObject[] m_Heads;
    public GameObject[] m_Tops;
    public GameObject[] m_Bottoms;
    public GameObject[] m_Shoes;
    public GameObject m_SwimmingClothes;
    public GameObject m_SleepingClothes;
    public GameObject m_TrainingClothes;

    [HideInInspector]
    public Transform _transform;

    [HideInInspector]
    public ShowSelectedBump _outliner;

    /// <summary>
    /// Set by StartUnBoxActivity; cleared when the box is opened on arrival or when the game
    /// completes.
    /// </summary>
    [HideInInspector]
    public FurnitureBehavior m_FurnitureToOpen;

    [HideInInspector]
    public bool bIsInActivity;

    /// <summary>
    /// World points still to walk; Update consumes them from the front.
    /// </summary>
    [HideInInspector]
    public List<Vector3> Path = new List<Vector3>();

    private ActivityManager.Activity m_CurrentActivity;
    private ActivityManager.TYPE m_LastActivity = ActivityManager.TYPE.none;
    private Animator m_Animator;
    private NeedBubble m_NeedBubble;
    /// <summary>
    /// Keeps LevelChanged from adding the character to oCharList twice, and tells OnDestroy whether
    /// to remove it.
    /// </summary>
    private bool m_Registered;
    private bool m_Walking;
    /// <summary>
    /// Set through AccurateDestination; StartPath and the end of Arrive reset it.
    /// </summary>
    private bool m_AccurateDestination;
    /// <summary>
    /// Set when a Trace step ends on arrival and cleared by EndActivity; CanMove reports its
    /// inverse.
    /// </summary>
    private bool m_AtFurniture;
    /// <summary>
    /// The collider under the release point, found at EndPath and acted on only when the walk ends
    /// with no box or Trace step to handle.
    /// </summary>
    private Collider m_DropTarget;

    public ActivityManager.Activity CurrentActivity
    {
        get { return m_CurrentActivity; }
    }

    public ActivityManager.TYPE LastActivity
    {
        get { return m_LastActivity; }
    }

    /// <summary>
    /// False while the character is busy at a furniture.
    /// </summary>
    public bool CanMove
    {
        get { return !m_AtFurniture; }
    }

    /// <summary>
    /// Fetched anew on each access. Writes such as Info.m_Hair = ... compile only because
    /// CharacterInfo is a class, so they change the stored info itself.
    /// </summary>
    private ProgressionManager.CharacterInfo Info
    {
        get { return Singleton<ProgressionManager>.Instance.GetCharacterInfo(mCharacterIndex); }
    }

    /// <summary>
    /// Runs when the house root is switched on. The look is set before LevelChanged, which may hide
    /// a locked character at once.
    /// </summary>
    void Awake()
    {
        _transform = transform;
        m_Animator = GetComponent<Animator>();
        HouseLevelManager.Instance.m_CallbackLevelChange += LevelChanged;
        Singleton<GameplayManager>.Instance.m_CallbackGameCompleted += GameCompleted;
        UpdateCharacterVisual();
        LevelChanged();
    }

    /// <summary>
    /// Each unlink is guarded so that nothing is called on a manager already gone; the list removal
    /// also requires that the character was registered.
    /// </summary>
    void OnDestroy()
    {
        if (HouseLevelManager.Instance != null)
        {
            HouseLevelManager.Instance.m_CallbackLevelChange -= LevelChanged;
        }
        if (!GameplayManager.IsDestroyed())
        {
            Singleton<GameplayManager>.Instance.m_CallbackGameCompleted -= GameCompleted;
        }
        if (m_Registered && !CharacterManager.IsDestroyed())
        {
            Singleton<CharacterManager>.Instance.oCharList.Remove(this);
        }
    }

    /// <summary>
    /// A locked character stays hidden until the house level unlocks it.
    /// </summary>
    public void LevelChanged()
    {
        // The first call that finds the character unlocked registers it, shows it and restarts the
        // activity loop; later calls while it stays unlocked do nothing. Locking only hides it,
        // and a registered character stays in oCharList.
        if (Info.m_Unlock && !m_Registered)
        {
            m_Registered = true;
            Singleton<CharacterManager>.Instance.oCharList.Add(this);
            gameObject.SetActive(true);
            Singleton<ActivityManager>.Instance.RestartCharacterLoop();
        }
        else if (!Info.m_Unlock)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the bubble and path and stops any task. It also gives back a box the character was
    /// heading for by clearing m_UnboxAssign, so that furniture is no longer marked as taken.
    /// </summary>
    void GameCompleted()
    {
        ShowNeed(false, ItemsManager.TYPE.none);
        Path.Clear();
        m_Walking = false;
        if (m_CurrentActivity != null)
        {
            Singleton<ActivityManager>.Instance.StopTask(m_CurrentActivity);
        }
        if (m_FurnitureToOpen != null)
        {
            m_FurnitureToOpen.m_UnboxAssign = false;
            m_FurnitureToOpen = null;
            bIsInActivity = false;
        }
    }

    void Update()
    {
        // A paused game freezes the walk without losing the remaining path.
        if (!m_Walking || Singleton<GameplayManager>.Instance.IsGamePaused)
        {
            return;
        }

        Vector3 lo_Target = Path[0];
        // The target is flattened to the character's own height, so it moves on a level plane
        // whatever the height of the drawn points.
        lo_Target.y = _transform.position.y;
        Vector3 lo_Direction = lo_Target - _transform.position;
        // LookRotation needs a non-zero vector; when the character is already on the point, it
        // keeps its facing.
        if (lo_Direction != Vector3.zero)
        {
            _transform.rotation = Quaternion.LookRotation(lo_Direction);
        }
        _transform.position = Vector3.MoveTowards(_transform.position, lo_Target, m_Speed * Time.deltaTime);
        // MoveTowards returns the target itself once it is within one step, so exact equality is
        // reached. From half a unit away, at a third of a unit per frame, the second frame lands
        // on the point.
        if (_transform.position == lo_Target)
        {
            Path.RemoveAt(0);
            if (Path.Count == 0)
            {
                m_Walking = false;
                Arrive();
            }
        }
    }

    public void StartActivity(ActivityManager.Activity ao_Activity)
    {
        m_CurrentActivity = ao_Activity;
        bIsInActivity = true;
    }

    /// <summary>
    /// Needs a current activity, which it reads to record LastActivity. Only a completed activity
    /// plays the success animation and a happy voice.
    /// </summary>
    public void EndActivity(bool ab_Completed)
    {
        ShowNeed(false, ItemsManager.TYPE.none);
        m_LastActivity = m_CurrentActivity.m_ActivityType;
        m_CurrentActivity = null;
        bIsInActivity = false;
        m_AtFurniture = false;
        if (ab_Completed)
        {
            m_Animator.Play((int)chahuman_Controller.Base.Success);
            Singleton<FabricManager>.Instance.PlaySFX_3D(mCharacterIndex % 2 == 0 ? FabricManagerID.SoundEvent.cv_female_happy : FabricManagerID.SoundEvent.cv_male_happy, gameObject);
        }
    }

    /// <summary>
    /// Sends the character to the box of a bought furniture.
    /// </summary>
    public void StartUnBoxActivity(FurnitureBehavior ao_Furniture)
    {
        // m_FurnitureToOpen is set before ShowNeed because a Destination bubble points at that
        // furniture.
        ao_Furniture.m_UnboxAssign = true;
        m_FurnitureToOpen = ao_Furniture;
        bIsInActivity = true;
        ShowNeed(true, ItemsManager.TYPE.Destination);
    }

    public void ShowNeed(bool ab_Show, ItemsManager.TYPE ae_Item)
    {
        // Any bubble already shown is removed first, so at most one exists at a time.
        if (m_NeedBubble != null)
        {
            m_NeedBubble.Remove();
            m_NeedBubble = null;
        }

        HUDWindow lo_Hud = HUDWindow.Instance;
        // The HUD slot is updated only when the index fits m_CharDisplays.
        if (lo_Hud != null && mCharacterIndex < lo_Hud.m_CharDisplays.Length)
        {
            lo_Hud.m_CharDisplays[mCharacterIndex].NeedInteraction(ab_Show);
        }

        if (ab_Show && lo_Hud != null)
        {
            // Each show loads a fresh bubble from Resources and parents it to the HUD's bubble
            // holder; nothing is made without a HUD.
            GameObject lo_Bubble = Instantiate(Resources.Load("Gameplay/Character/NeedBubble", typeof(GameObject))) as GameObject;
            lo_Bubble.transform.parent = lo_Hud.oBubbleHolder;
            m_NeedBubble = lo_Bubble.GetComponent<NeedBubble>();
            // A Destination bubble follows the furniture to open; any other item follows the
            // character.
            m_NeedBubble.PushNeed(ae_Item == ItemsManager.TYPE.Destination ? m_FurnitureToOpen._transform : _transform, ae_Item, this);
            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_bubble);
        }
    }

    /// <summary>
    /// A tap ends a Tap or Reward step.
    /// </summary>
    public void TapNeed()
    {
        // A character with no activity, or on any other step, ignores the tap.
        if (m_CurrentActivity != null)
        {
            ActivityManager.ACTION le_Action = m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action;
            if (le_Action == ActivityManager.ACTION.Tap || le_Action == ActivityManager.ACTION.Reward)
            {
                Singleton<ActivityManager>.Instance.EndTask(m_CurrentActivity);
            }
        }
    }

    public void StartPath()
    {
        // A new drag discards the old path and stops the character where it is.
        Path.Clear();
        m_Walking = false;
        AccurateDestination(false);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_char_pickup);
    }

    public void AddPath(Vector3 ao_Point)
    {
        Path.Add(ao_Point);
    }

    public void EndPath()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_char_drop);
        // With no points the character does not walk, so Arrive never runs and the drop target
        // found next is not acted on.
        m_Walking = Path.Count > 0;
        FindDropTarget();
        if (m_Walking)
        {
            m_Animator.Play((int)chahuman_Controller.Base.Deplacement);
        }
    }

    /// <summary>
    /// Marks that the path ends on the furniture the current step needs.
    /// </summary>
    public void AccurateDestination(bool ab_Accurate)
    {
        m_AccurateDestination = ab_Accurate;
        if (m_NeedBubble != null)
        {
            m_NeedBubble.AccurateDestination(ab_Accurate);
        }
    }

    /// <summary>
    /// The checks run in order: an assigned box first, then a current Trace step, then the drop
    /// target, so at most one of them runs. The flag is cleared last, ready for the next path.
    /// </summary>
    private void Arrive()
    {
        m_Animator.Play((int)chahuman_Controller.Base.Generic_Loop);
        if (m_AccurateDestination && m_FurnitureToOpen != null)
        {
            ShowNeed(false, ItemsManager.TYPE.Destination);
            m_FurnitureToOpen.OpenBox();
            m_FurnitureToOpen = null;
            bIsInActivity = false;
        }
        else if (m_AccurateDestination && m_CurrentActivity != null && m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Trace)
        {
            m_AtFurniture = true;
            Singleton<ActivityManager>.Instance.EndTask(m_CurrentActivity);
        }
        else if (m_DropTarget != null)
        {
            ReachDropTarget();
        }
        AccurateDestination(false);
    }

    /// <summary>
    /// What the path was dropped on: another character to kiss, or the safe to empty.
    /// </summary>
    private void FindDropTarget()
    {
        RaycastHit lo_Hit;
        Camera lo_Camera = Singleton<InputManager>.Instance.m_DetectionCamera;
        Ray lo_Ray = lo_Camera.ScreenPointToRay(Singleton<InputManager>.Instance.OnReleaseScreenPos);
        // Casts from InputManager's detection camera through the release point for up to 500
        // units; only colliders on the player and interactive layers count.
        m_DropTarget = Physics.Raycast(lo_Ray, out lo_Hit, 500.0f, (1 << InputManager.s_PlayerLayer) | (1 << InputManager.s_InteractiveLayer)) ? lo_Hit.collider : null;
    }

    private void ReachDropTarget()
    {
        CharacterBehavior lo_Other = m_DropTarget.GetComponent<CharacterBehavior>();
        // A hit that is not a character is searched two parents up for a SafeBehavior, which
        // matches the safe's content box, Content, Safe nesting. A furniture's Model or Box
        // collider resolves to the furniture object, which has none.
        SafeBehavior lo_Safe = lo_Other == null ? m_DropTarget.transform.parent.parent.GetComponent<SafeBehavior>() : null;
        if (lo_Safe != null && lo_Safe.CurrentCoin > 0)
        {
            lo_Safe.TakeContent();
        }
        CharacterManager lo_Characters = Singleton<CharacterManager>.Instance;
        // A kiss needs another character and bCanKiss, which it clears; it adds one coin and one
        // to the kiss count.
        if (lo_Other != null && lo_Other != this && lo_Characters.bCanKiss)
        {
            lo_Characters.bCanKiss = false;
            Singleton<GameplayManager>.Instance.m_KissesMaded++;
            Singleton<ProgressionManager>.Instance.Coins += 1;
            HUDWindow.Instance.CollectMoney(1);
            m_Animator.Play((int)chahuman_Controller.Base.Kiss);
            lo_Other.m_Animator.Play((int)chahuman_Controller.Base.Kiss);
            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_kiss_bonus01);
            Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.FirstKiss);
        }
    }

    public void PlayAnim(ANIMATION ae_Animation)
    {
        m_Animator.Play(AnimatorState(ae_Animation, "_IN"));
    }

    public void StopAnim(ANIMATION ae_Animation)
    {
        m_Animator.Play(AnimatorState(ae_Animation, "_OUT"));
    }

    /// <summary>
    /// Tries the animation name with the suffix, then the bare name, and returns the enum's int
    /// value for Animator.Play. A name that matches neither makes Enum.Parse throw.
    /// </summary>
    private static int AnimatorState(ANIMATION ae_Animation, string as_Suffix)
    {
        chahuman_Controller.Base le_State;
        if (!Enum.TryParse(ae_Animation + as_Suffix, out le_State))
        {
            le_State = (chahuman_Controller.Base)Enum.Parse(typeof(chahuman_Controller.Base), ae_Animation.ToString());
        }
        return (int)le_State;
    }

    public void ActiveItem(ActivityManager.ITEMS ae_Item, bool ab_Active)
    {
        // Only the upper bound is checked, so the item value must not be negative.
        if ((int)ae_Item < m_Items.Length)
        {
            m_Items[(int)ae_Item].SetActive(ab_Active);
        }
    }

    public void MoveToPos(Vector3 ao_Position)
    {
        _transform.position = ao_Position;
    }

    /// <summary>
    /// Shows the look kept in the saved info, without special outfit.
    /// </summary>
    public void UpdateCharacterVisual()
    {
        // Reads the saved index of each part; an index outside a part's variants hides that part.
        ShowVariant(m_Hairs, Info.m_Hair);
        ShowVariant(m_Heads, Info.m_Head);
        ShowVariant(m_Tops, Info.m_Top);
        ShowVariant(m_Bottoms, Info.m_Bottom);
        ShowVariant(m_Shoes, Info.m_Shoes);
        EquipOutfit(null);
    }

    private static void ShowVariant(GameObject[] ao_Variants, int ai_Index)
    {
        // Shows only the variant at ai_Index; -1 or any out-of-range index hides them all.
        for (int i = 0; i < ao_Variants.Length; ++i)
        {
            ao_Variants[i].SetActive(i == ai_Index);
        }
    }

    /// <summary>
    /// Shows only the given outfit, or none for null. A special outfit replaces the top, bottom and
    /// shoes, while hair and head stay.
    /// </summary>
    private void EquipOutfit(GameObject ao_Outfit)
    {
        foreach (GameObject lo_Outfit in new[] { m_SwimmingClothes, m_SleepingClothes, m_TrainingClothes })
        {
            lo_Outfit.SetActive(lo_Outfit == ao_Outfit);
        }
        if (ao_Outfit != null)
        {
            ShowVariant(m_Tops, -1);
            ShowVariant(m_Bottoms, -1);
            ShowVariant(m_Shoes, -1);
        }
    }

    public void EquipSwimmingClothes()
    {
        EquipOutfit(m_SwimmingClothes);
    }

    public void EquipSleepingClothes()
    {
        EquipOutfit(m_SleepingClothes);
    }

    public void EquipTrainingClothes()
    {
        EquipOutfit(m_TrainingClothes);
    }

    /// <summary>
    /// A random top and bottom for this activity only; the saved look stays.
    /// </summary>
    public void EquipRandomClothes()
    {
        // Random.Range with ints excludes its maximum, so each pick is a valid index. Shoes and
        // the saved info are untouched, and the next UpdateCharacterVisual brings back the saved
        // look.
        ShowVariant(m_Tops, UnityEngine.Random.Range(0, m_Tops.Length));
        ShowVariant(m_Bottoms, UnityEngine.Random.Range(0, m_Bottoms.Length));
    }

    public void ChangeHair(int ai_Step)
    {
        // The new index is written into the saved info and the look redrawn, which also drops any
        // special or random outfit.
        Info.m_Hair = Cycle(Info.m_Hair, ai_Step, m_Hairs.Length);
        UpdateCharacterVisual();
    }

    public void ChangeHead(int ai_Step)
    {
        Info.m_Head = Cycle(Info.m_Head, ai_Step, m_Heads.Length);
        UpdateCharacterVisual();
    }

    public void ChangeTop(int ai_Step)
    {
        Info.m_Top = Cycle(Info.m_Top, ai_Step, m_Tops.Length);
        UpdateCharacterVisual();
    }

    public void ChangeBottom(int ai_Step)
    {
        Info.m_Bottom = Cycle(Info.m_Bottom, ai_Step, m_Bottoms.Length);
        UpdateCharacterVisual();
    }

    public void ChangeShoes(int ai_Step)
    {
        Info.m_Shoes = Cycle(Info.m_Shoes, ai_Step, m_Shoes.Length);
        UpdateCharacterVisual();
    }

    private static int Cycle(int ai_Current, int ai_Step, int ai_Count)
    {
        // Wraps both ways, and the second modulo corrects C#'s negative remainders. From 0 with
        // step -1 over 3 variants, (-1 % 3 + 3) % 3 gives 2. With no variants it returns 0.
        return ai_Count == 0 ? 0 : ((ai_Current + ai_Step) % ai_Count + ai_Count) % ai_Count;
    }

    /// <summary>
    /// Turns the character to face the camera.
    /// </summary>
    public void LookAtCam()
    {
        Vector3 lo_ToCamera = Singleton<CameraManager>.Instance.transform.position - _transform.position;
        // The height difference is dropped so the character turns only about the vertical axis.
        lo_ToCamera.y = 0;
        _transform.rotation = Quaternion.LookRotation(lo_ToCamera);
    }
}
