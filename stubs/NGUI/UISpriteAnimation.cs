// Stand-in for NGUI's UISpriteAnimation: plays the sprites of an atlas one after another on a UISprite. There
// is no atlas here, so it only holds its speed; Reset (rewind to the first frame) has nothing to rewind.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public void Reset() { }
}
