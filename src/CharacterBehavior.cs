using UnityEngine;
using System.Collections.Generic;

public class CharacterBehavior : MonoBehaviour
{
    /// <summary>
    /// The character's animations; each names its states of chahuman_Controller (Couch plays
    /// Couch_IN, then Couch_Loop, and stops with Couch_OUT).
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

    public int mCharacterIndex;

    public TrailRenderer oTrailRenderer;

    [HideInInspector]
    public Transform _transform;

    [HideInInspector]
    public ShowSelectedBump _outliner;

    [HideInInspector]
    public FurnitureBehavior m_FurnitureToOpen;

    [HideInInspector]
    public bool bIsInActivity;

    [HideInInspector]
    public List<Vector3> Path = new List<Vector3>();

    public ActivityManager.Activity CurrentActivity
    {
        get { return null; }
    }

    public ActivityManager.TYPE LastActivity
    {
        get { return ActivityManager.TYPE.none; }
    }

    public bool CanMove
    {
        get { return false; }
    }

    public void StartActivity(ActivityManager.Activity ao_Activity) { }
    public void EndActivity(bool ab_Completed) { }
    public void StartUnBoxActivity(FurnitureBehavior ao_Furniture) { }
    public void ShowNeed(bool ab_Show, ItemsManager.TYPE ae_Item) { }
    public void TapNeed() { }
    public void StartPath() { }
    public void AddPath(Vector3 ao_Point) { }
    public void EndPath() { }
    public void AccurateDestination(bool ab_Accurate) { }
    public void PlayAnim(ANIMATION ae_Animation) { }
    public void StopAnim(ANIMATION ae_Animation) { }
    public void ActiveItem(ActivityManager.ITEMS ae_Item, bool ab_Active) { }
    public void MoveToPos(Vector3 ao_Position) { }
    public void UpdateCharacterVisual() { }
    public void EquipSwimmingClothes() { }
    public void EquipSleepingClothes() { }
    public void EquipTrainingClothes() { }
    public void EquipRandomClothes() { }
    public void ChangeHair(int ai_Step) { }
    public void ChangeHead(int ai_Step) { }
    public void ChangeTop(int ai_Step) { }
    public void ChangeBottom(int ai_Step) { }
    public void ChangeShoes(int ai_Step) { }
    public void LookAtCam() { }
}
