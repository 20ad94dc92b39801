using UnityEngine;

public class HUDWindow : AnimWindow
{
    public static HUDWindow Instance;
    public static WindowID.ID m_NextScreen = WindowID.ID.None;

    public Transform oBubbleHolder;

    [HideInInspector]
    public NeedBubble TopNeedBubble;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ActivateHUD(bool ab_Show, bool ab_Instant = false)
    {
    }

    public void CollectMoney(int ai_Coins)
    {
    }
}
