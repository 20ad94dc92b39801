// Stand-in for the UI kit's widgets: their fields only. Nothing is drawn; the host reads the
// labels' texts.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public UIPanel panel;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
    public bool runOnlyOnce = true;
}
