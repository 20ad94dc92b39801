/*
 * At Start, fills the sibling UILabel's text with the localized string for m_ID_Localization;
 * without a UILabel nothing happens.
 */
using UnityEngine;

public class LabelLocalizated : MonoBehaviour
{
    public string m_ID_Localization = "ID_";

    // Use this for initialization
    private void Start()
    {
        UILabel i_Label = GetComponent<UILabel>();
        if (i_Label != null)
        {
            i_Label.text = LocalizationManager.Instance.GetString(m_ID_Localization);
        }
    }
}
