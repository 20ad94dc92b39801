/*
 * Holds inspector references for one colour entry: buy and preview buttons with their GameObjects,
 * a preview icon, a cost label, and colour and frame sprites; it has no logic.
 */
using UnityEngine;

public class ColorDisplay : MonoBehaviour
{
	public GameObject 	m_Button_Buy_GO;
	public MenuButton   m_Button_Buy;

    public GameObject   m_Button_Preview_GO;
    public MenuButton   m_Button_Preview;

    public GameObject   m_IconPreview;

    public UILabel      m_Cost;

    public UISprite     m_ColorSprite;
    public UISprite     m_FrameSprite;
}
