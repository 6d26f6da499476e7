/*
 * Fills one pictorial cell from a PictorialFishInfo. It shows the localized name and a thumbnail
 * chosen by the caught weight's range, darkens fish never caught and fades a new-fish stamp in or
 * out. OnEnable resets fishNumber to -1 until ApplyData sets it.
 */
using UnityEngine;

public class FishPictorialComponent : MonoBehaviour 
{
	public int fishNumber;
	public string fishName;
	public GameObject[] starsObject;
	public GameObject newFishStamp;
	public Vector3 defaultPosition;
	
	public UITexture textureFish;
	public UILabel labelFishName;
	
	public bool locked = false;
	
	void Start () {}
	
	void OnEnable() {	fishNumber = -1; }
	
	public void ApplyData(int _fishN, PictorialFishInfo fishInfo)
	{
		if (fishInfo == null) return;

		fishNumber = _fishN;

		// Localization keys are the fish name with spaces removed.
		fishName = Localization.instance.Get(fishInfo.Name.Replace(" ", string.Empty));
		gameObject.GetComponent<ClickEventReceiver>().buttonName= "fishPictorial-"+fishNumber;

		float fishedWeight = fishInfo.CurrentWeight;
		
		PictorialController.RangeFish range = PictorialController.RangeFish.Fry;
		
		// A weight of 0 keeps the Fry range, so the path ends in the name plus " Fry".
		if (fishedWeight != 0f)
		{
			range = PictorialController.Instance.GetRange(fishInfo.Name, fishedWeight);
		}
		
		textureFish.mainTexture = Resources.Load("Menu Prefabs/Pictorial/Thumbnails/"+ fishInfo.Name + " " + range) as Texture;

		if (fishInfo.FishedTimes == 0)
		{
			textureFish.color = new Color32(0, 0, 0, 98);
			locked = true;
			labelFishName.text = string.Empty;
		}
		else
		{
			textureFish.color = new Color32(255, 255, 255, 255);
			labelFishName.text = fishName;
			locked = false;
		}
		
		// The stamp fades in only for caught fish not yet marked as shown.
		if (fishInfo.isShow == false && !locked)
		{
			newFishStamp.SetActive(true);
			TweenAlpha.Begin(newFishStamp, 0f, 0);
			TweenAlpha ta = TweenAlpha.Begin(newFishStamp, 0.3f, 1);
			ta.delay = 0.2f;
		}
		else
		{
			TweenAlpha ta = TweenAlpha.Begin(newFishStamp, 0.3f, 0);
			ta.delay = 0.2f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
