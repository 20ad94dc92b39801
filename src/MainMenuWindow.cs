using UnityEngine;

public class MainMenuWindow : AnimWindow
{
    public static MainMenuWindow Instance;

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
}
