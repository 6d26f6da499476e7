// Stand-in for NGUI's TweenAlpha: fades the alpha of the UIPanel on its object, or else of the first UIWidget
// in the object or its children.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;
    UIWidget mWidget;

    float Alpha
    {
        get
        {
            FindTarget();
            if (mPanel != null) return mPanel.alpha;
            if (mWidget != null) return mWidget.alpha;
            return 0f;
        }
        set
        {
            FindTarget();
            if (mPanel != null) mPanel.alpha = value;
            else if (mWidget != null) mWidget.alpha = value;
        }
    }

    // Looked up on use, so it works on objects that are not active yet (active children are preferred).
    void FindTarget()
    {
        if (mPanel != null || mWidget != null) return;
        mPanel = GetComponent<UIPanel>();
        if (mPanel != null) return;
        mWidget = GetComponent<UIWidget>();
        if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
        if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(true);
    }

    protected override void OnUpdate(float factor) { Alpha = from * (1f - factor) + to * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.Alpha;
        tween.to = alpha;
        if (duration <= 0f) tween.Finish();
        return tween;
    }
}
