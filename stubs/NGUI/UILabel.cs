// Stand-in for NGUI's UILabel: a text widget holding its text ("" by default; null is stored as "") and the
// bottom colour of its gradient.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }
}
