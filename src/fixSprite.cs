/*
 * On Awake, replaces the renderer's sprite with one loaded from Resources by a fixed name.
 */
using UnityEngine;

public class fixSprite : MonoBehaviour {

    public SpriteRenderer m_SpriteRenderer;

    public void Awake()
    {
        m_SpriteRenderer.sprite = Resources.Load ("logoNordatia",typeof(Sprite)) as Sprite;
    }
}
