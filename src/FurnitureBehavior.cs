using UnityEngine;

/// <summary>
/// A furniture of the house, with its shop data: placed and unboxed it is active; bought but not
/// placed it waits in its box for a character; not bought it shows its purchase tile. Its colour,
/// state and upgrade are kept in ProgressionManager's save.
/// </summary>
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

    /// <summary>
    /// The colour kept while the colour picker previews others.
    /// </summary>
    private Color m_KeptColor;

    private ProgressionManager.FurnitureInfo Info
    {
        get { return ProgressionManager.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType]; }
    }

    public bool IsActive
    {
        get { return Info.m_Unlock && !Info.m_InBox; }
    }

    public bool IsInBox
    {
        get { return Info.m_InBox; }
    }

    public bool IsUpgrade
    {
        get { return Info.m_Upgrade; }
    }

    void Awake()
    {
        _transform = transform;
        m_TypeItem = _ItemType;
        Singleton<ItemsManager>.Instance.oItemList.Add(this);
    }

    protected override void Start()
    {
        base.Start();
        UpdateColor(Info.m_Color);
        ShowState();
    }

    void OnDestroy()
    {
        if (!ItemsManager.IsDestroyed())
        {
            Singleton<ItemsManager>.Instance.oItemList.Remove(this);
        }
    }

    private void ShowState()
    {
        m_Furniture.SetActive(IsActive);
        m_Box.SetActive(IsInBox);
        m_PurchaseTile.SetActive(!Info.m_Unlock);
    }

    public void Upgrade()
    {
        Info.m_Upgrade = true;
    }

    /// <summary>
    /// The box is opened by the character sent to it: the furniture is placed.
    /// </summary>
    public void OpenBox()
    {
        Info.m_InBox = false;
        m_UnboxAssign = false;
        ShowState();
        Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.ui_pl_new_item, gameObject);
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
    }

    public void StartPicker()
    {
        m_KeptColor = Info.m_Color;
    }

    public void UpdateColor(Color ao_Color)
    {
        m_CurrentColor = ao_Color;
        foreach (Renderer lo_Renderer in m_Renderers)
        {
            lo_Renderer.material.color = ao_Color;
        }
    }

    /// <summary>
    /// Keeps the colour shown; a furniture not yet bought is delivered in its box.
    /// </summary>
    public void AcceptPicker()
    {
        m_KeptColor = m_CurrentColor;
        Info.m_Color = m_CurrentColor;
        if (!Info.m_Unlock)
        {
            Info.m_Unlock = true;
            Info.m_InBox = true;
            ShowState();
        }
    }

    public void CancelPicker()
    {
        UpdateColor(m_KeptColor);
    }

    public void StartAnim(string as_Anim)
    {
        Animation lo_Animation = GetComponentInChildren<Animation>();
        if (lo_Animation != null)
        {
            lo_Animation.Play(as_Anim);
        }
    }

    public void StopAnim(string as_Anim)
    {
        Animation lo_Animation = GetComponentInChildren<Animation>();
        if (lo_Animation != null && lo_Animation.IsPlaying(as_Anim))
        {
            lo_Animation.Stop();
        }
    }

    public void StartSound(FabricManagerID.SoundEvent ae_Sound)
    {
        Singleton<FabricManager>.Instance.PlaySFX_3D(ae_Sound, gameObject);
    }

    public void StopSound(FabricManagerID.SoundEvent ae_Sound)
    {
        Singleton<FabricManager>.Instance.StopSFX_2D(ae_Sound);
    }
}
