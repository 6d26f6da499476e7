/*
 * Shows a row of small status icons for one lure family. Icons are switched on one at a time, and
 * every active icon is re-spaced and faded in again on each addition.
 */
using UnityEngine;
using System.Collections.Generic;

public class TackleBoxLureInfoComponent : MonoBehaviour {
	public enum ObjectsInfo
	{
		GreenLight,
		YellowLight,
		GreenArrow,
		Star,
		Tick,
	}
		
	/// <summary>
	/// Indexed by the ObjectsInfo ordinal, so the array order must match the enum: GreenLight at 0
	/// through Tick at 4.
	/// </summary>
	public GameObject[] infoObjects;
	public int familyLureId, lastBuy;
	public string familyLureName;
	private List<GameObject> infoObjectsActivated;
	// Use this for initialization
	void Start () {
		infoObjectsActivated = new List<GameObject>();
		CleanObjects();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void CleanObjects() {
		infoObjectsActivated.Clear();
		foreach(GameObject obj in infoObjects) {
			obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Icons are centred around x = 0 with 20 units between them. With three icons the start is
	/// -20, which places them at -20, 0 and 20. Each icon fades from 0 to 1 over 0.4 s after 0.2 s.
	/// </summary>
	public void AddObject( ObjectsInfo newObject ) {
		GameObject objA = infoObjects[(int)newObject];
		objA.SetActive(true);
		infoObjectsActivated.Add(objA);		
		float offset = 0;
		offset = (infoObjectsActivated.Count - 1) * -10;
		foreach(GameObject obj in infoObjectsActivated) {
			obj.transform.localPosition = new Vector3(offset, 0, 0);
			TweenAlpha.Begin(obj, 0, 0);
			offset += 20;
			TweenAlpha tAlpha = TweenAlpha.Begin(obj, 0.4f, 1);
			tAlpha.delay = 0.2f;
		}
	}
}
