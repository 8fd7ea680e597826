// Stand-in for the NGUI widget kit: the widget scripts with the members the game sets. Nothing is
// drawn here; the widgets hold their text, sprite, alpha, clip range and material.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    private string _text = "";

    /// <summary>
    /// The label's text; a label given null shows none.
    /// </summary>
    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float alpha = 1f;
    public int depth;

    /// <summary>
    /// Snaps the widget to whole pixels. There is no atlas here, so its size stays as it is.
    /// </summary>
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UITexture : MonoBehaviour
{
    public Material material;
}
