// Stand-in for NGUI's UIPanel and UIScrollView: a panel holds the alpha of the widgets under it and the offset
// of its clipping area; a scroll view is a panel that is dragged (here moved by SpringPanel or by the game).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    /// <summary>The panel's alpha (what TweenAlpha fades on an object holding a panel).</summary>
    public float alpha
    {
        get { return mAlpha; }
        // Not clamped here; NGUI's panel clamps alpha to 0..1.
        set { mAlpha = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }
}

public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;

    /// <summary>The UIPanel on the same object, cached in Awake (and looked up if read before that Awake).</summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    void Awake() { mPanel = GetComponent<UIPanel>(); }
}
