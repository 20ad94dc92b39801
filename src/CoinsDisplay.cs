/*
 * Shows the ProgressionManager coin count in a label, refreshing it and saving all save games each
 * time the coin-change callback fires.
 */
using UnityEngine;

public class CoinsDisplay : MonoBehaviour
{
    public UILabel m_Label;

	// Use this for initialization
	void Start () 
    {
        m_Label.text = Singleton<ProgressionManager>.Instance.Coins.ToString();

        Singleton<ProgressionManager>.Instance.m_CallbackCoinsChange += OnCoinsChange;
	}

    public void OnCoinsChange()
    {
        m_Label.text = Singleton<ProgressionManager>.Instance.Coins.ToString();

		Singleton<SaveGameManager>.Instance.SaveAllSaveGame ();
    }
}
