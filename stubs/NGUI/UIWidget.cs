// Stand-in for NGUI's UIWidget: the base of everything drawn on the interface; here it only holds the values
// the game sets (colour with its alpha, size), as nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    /// <summary>The colour, alpha included: setting an opaque colour makes the widget opaque.</summary>
    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>The widget's own alpha (color.a), kept as set.</summary>
    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>The alpha it is seen with: its own, times that of the nearest widget or panel above it.</summary>
    public float finalAlpha { get { return alpha * ParentAlpha(transform.parent); } }

    internal static float ParentAlpha(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIWidget w = t.GetComponent<UIWidget>();
            if (w != null) return w.finalAlpha;
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p.alpha * ParentAlpha(t.parent);
        }
        return 1f;
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    /// <summary>Asks NGUI to redraw the widget; there is nothing to redraw here.</summary>
    public void MarkAsChanged() { }
}
