/*
 * Fades each child of a horizontally scrolled container by how far it sits from the container's
 * centre, so that centred items are opaque.
 */
using UnityEngine;

public class ScrollModifiesChildrenAlpha : MonoBehaviour {

	public float alphaSizeElements = 568;

	private UIWidget[] widgetChildren;

	private Transform[] transformChildren;

	private Transform scrollTransform;

	public float lastX;

	// Use this for initialization
	void Start () {
		scrollTransform = gameObject.transform;
		int index = 0;
		transformChildren = new Transform[scrollTransform.childCount];
		widgetChildren = new UIWidget[scrollTransform.childCount];
		foreach (Transform child in scrollTransform) {

			transformChildren[index] = child;
			widgetChildren[index] = child.gameObject.GetComponentInChildren<UIWidget> ();
			index ++;
		}
	}

	void Update () {

		// Recomputes only when x has changed since the last frame.
		if (lastX != scrollTransform.localPosition.x) {
			int index = 0;
			foreach(UIWidget widget in widgetChildren) {
				// Alpha is 1 - |scrollX + childX| / alphaSizeElements. With 568, a child 284 units
				// off centre gets 0.5; at 568 or more it reaches 0 or below.
				float floatCenterWidget = scrollTransform.localPosition.x + transformChildren[index].localPosition.x;
				floatCenterWidget /= alphaSizeElements;
				floatCenterWidget = Mathf.Abs(floatCenterWidget);
				floatCenterWidget = 1- floatCenterWidget;
				widgetChildren[index].alpha = floatCenterWidget;
				index++;
			}

			lastX = scrollTransform.localPosition.x;	
		}
	}
}
