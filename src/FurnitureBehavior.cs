using UnityEngine;

public class FurnitureBehavior : BaseFurniture
{
    public ItemsManager.TYPE _ItemType;

    [HideInInspector]
    public Transform _transform;

    public Vector3 m_CloseUpCam_Modifier = Vector3.zero;

    /// <summary>
    /// The placed furniture, its purchase tile and its box; each holds its collider one level
    /// under it.
    /// </summary>
    public GameObject m_Furniture;
    public GameObject m_PurchaseTile;
    public GameObject m_Box;

    /// <summary>
    /// The renderers that show the furniture's colour.
    /// </summary>
    public Renderer[] m_Renderers;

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
