// Stand-in for NGUI's UICenterOnClick: a click on an item of a scroll view springs the view so that the item
// comes to its centre.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UIScrollView view = transform.parent != null ? transform.parent.GetComponentInParent<UIScrollView>() : null;
        if (view != null) SpringPanel.Begin(view.gameObject, -transform.localPosition, 8f);
    }
}
