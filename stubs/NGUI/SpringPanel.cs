// Stand-in for NGUI's SpringPanel: springs a panel's object to a local position over unscaled time, moving the
// panel's clipOffset the opposite way (so the clipped area stays where it was on screen), and stops there.
using UnityEngine;

/// <summary>
/// Unlike NGUI's SpringPanel, this one has no onFinished callback on arrival.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    Vector3 mTarget;
    float mStrength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.mTarget = pos;
        sp.mStrength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        float k = 1f - (float)System.Math.Exp(-mStrength * Time.unscaledDeltaTime);
        Vector3 after = Vector3.Lerp(before, mTarget, k);
        bool arrived = (after - mTarget).magnitude <= 0.01f;
        if (arrived) after = mTarget;
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 step = after - before;
            Vector2 offset = panel.clipOffset;
            offset.x -= step.x;
            offset.y -= step.y;
            panel.clipOffset = offset;
        }
        if (arrived) enabled = false;
    }
}
