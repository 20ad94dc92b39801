/*
 * On Awake, logs the current language and selects the sprite named Title_ followed by that
 * language.
 */
using UnityEngine;

public class localiseTitle : MonoBehaviour {

    public UISprite mSprite;

    public void Awake()
    {
        Debug.Log("LocalizationManager " + LocalizationManager.Instance.GetLanguage());


        mSprite.spriteName = "Title_" + LocalizationManager.Instance.GetLanguage();
    }
}
