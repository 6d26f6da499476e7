// Stand-in for NGUI's UITweener: the base of the tweens, which move a value from `from` to `to` over
// `duration` seconds of unscaled time (NGUI's default ignoreTimeScale), after `delay` seconds, eased by
// `method`, once, looping or ping-ponging; a finished Once tween disables itself and sends callWhenFinished
// to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI's tweener also has BounceIn and BounceOut; this one has only these four.
    /// </summary>
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    // Sums of 1/60 s steps fall a hair short of round times: a run of 0.5 s ends on its 30th frame.
    const float Epsilon = 1e-5f;

    float mFactor;
    float mDirection = 1f;
    float mWaited;

    /// <summary>Moves the value to the given point between from (0) and to (1).</summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>The tween of type T on go (added if there is none), restarted for a run of `duration` seconds.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.style = Style.Once;
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.delay = 0f;
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.mWaited = 0f;
        tween.enabled = true;
        return tween;
    }

    /// <summary>For Begin with a duration of 0 or less: the end value at once, and the tween left disabled.</summary>
    protected void Finish()
    {
        mFactor = 1f;
        Sample(1f);
        enabled = false;
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (mWaited < delay)
        {
            mWaited += dt;
            if (mWaited < delay - Epsilon) return;
            dt = Mathf.Max(0f, mWaited - delay);
            mWaited = delay;
        }
        mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }
        else if (mFactor >= 1f - Epsilon)
        {
            mFactor = 1f;
            Sample(1f);
            enabled = false;
            GameObject receiver = eventReceiver;
            if (receiver != null && !string.IsNullOrEmpty(callWhenFinished))
                receiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            return;
        }
        Sample(mFactor);
    }

    void Sample(float factor)
    {
        float value = factor;
        if (factor <= 0f) value = 0f;
        else if (factor >= 1f) value = 1f;
        else if (method == Method.EaseIn) value = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
        else if (method == Method.EaseOut) value = Mathf.Sin(0.5f * Mathf.PI * factor);
        else if (method == Method.EaseInOut) value = factor - Mathf.Sin(factor * 2f * Mathf.PI) / (2f * Mathf.PI);
        OnUpdate(value);
    }
}
