using UnityEngine;

public class FurnitureBehavior : BaseFurniture
{
    public ItemsManager.TYPE _ItemType;

    [HideInInspector]
    public Transform _transform;

    public Vector3 m_CloseUpCam_Modifier = Vector3.zero;

    [HideInInspector]
    public bool m_UnboxAssign;

    [HideInInspector]
    public bool InUse;

    public bool IsActive
    {
        get { return false; }
    }

    public bool IsInBox
    {
        get { return false; }
    }

    public bool IsUpgrade
    {
        get { return false; }
    }

    public void Upgrade()
    {
    }

    public void StartPicker()
    {
    }

    public void UpdateColor(Color ao_Color)
    {
    }

    public void AcceptPicker()
    {
    }

    public void CancelPicker()
    {
    }

    public void StartAnim(string as_Anim)
    {
    }

    public void StopAnim(string as_Anim)
    {
    }

    public void StartSound(FabricManagerID.SoundEvent ae_Sound)
    {
    }

    public void StopSound(FabricManagerID.SoundEvent ae_Sound)
    {
    }
}
