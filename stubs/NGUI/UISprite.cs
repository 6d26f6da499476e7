// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas, by name, and the filled part of it
// (fillAmount, kept between 0 and 1 as NGUI does).
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
