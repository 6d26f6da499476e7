/*
 * One sonar fishing spot: a renderer plus a pulsing child ring sharing one colour whose alpha
 * fades in or out, either on its own when isAutomatic or through Sonar's SetAlpha calls. Each spot
 * joins Sonar's candidate pool through the subscribe event and stays hidden until Sonar selects,
 * colours and scales it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingSpotSonar : MonoBehaviour
{
	private Material fishingSpotMaterial;
	private Material ringMaterial;
	private byte currentAlphaByte;
	private float currentAlpha;
	public Color currentColor = new Color32(255,255,255,255);

	private Vector3 scale;
	public float scaleMultiplier = 1.0f;
	public Vector3 Scale{
		get{return scale;}
	}

	public Transform myTransform;
	public string hintKey;
	private Transform ringTransform;
	public Color goodFishingSpotColor;
	public Color normalFishinSpotColor;
	public bool forceGoodColor;
	public bool isShow;
	public bool isAutomatic;

	public float maxAlpha = 0.6f;

	private bool isRingGrowing;
	private Vector3 ringOriginalScale;
	private float currentScale;

	void Awake(){

		myTransform = transform;

		// The ring must be the first child and have a Renderer; its starting scale sets the top of
		// the pulse.
		ringTransform = myTransform.GetChild(0);
		ringMaterial = ringTransform.GetComponent<Renderer>().material;

		ringOriginalScale = ringTransform.localScale;

		fishingSpotMaterial = GetComponent<Renderer>().material;

		myTransform.localScale *= scaleMultiplier;
		fishingSpotMaterial.SetColor ("_Color", currentColor);

		// Scale is captured after the multiplier, giving Sonar a fixed base to rescale from each
		// draw without compounding.
		scale = myTransform.localScale;
	}

	void Start(){
		Sonar.Instance.subscribeSonarEvent += SubscribeSonar;
	}

	void Update(){

		if (isAutomatic) {
			if (isShow && currentAlpha < maxAlpha) {

				// Alpha moves by 1 per second, so with maxAlpha 0.6 a full fade takes 0.6 s.
				currentAlpha += Time.deltaTime;

				if(currentAlpha > maxAlpha){
					currentAlpha = maxAlpha;
				}

				currentColor.a = currentAlpha;

				fishingSpotMaterial.SetColor ("_Color", currentColor);
				ringMaterial.SetColor ("_Color", currentColor);
			} else if (!isShow && currentAlpha > 0.0f) {

				currentAlpha -= Time.deltaTime;

				if(currentAlpha < 0.0f){
					currentAlpha = 0.0f;
				}

				currentColor.a = currentAlpha;
				fishingSpotMaterial.SetColor ("_Color", currentColor);
				ringMaterial.SetColor ("_Color", currentColor);
			}
		}

		// The ring pulses between 1 and the z of its original scale at 1 unit per second on all
		// axes; with z 3 it takes 2 s each way. On the first frame currentScale is 0, so it snaps
		// to 1 and starts growing.
		if (isRingGrowing) {

			currentScale += Time.deltaTime;

			if(currentScale > ringOriginalScale.z){
				currentScale = ringOriginalScale.z;
				isRingGrowing = false;
			}
		} else {
			currentScale -= Time.deltaTime;
			
			if(currentScale < 1.0f){
				currentScale = 1.0f;
				isRingGrowing = true;
			}
		}

		ringTransform.localScale = Utils.getVector3XYZ (currentScale);
	}

	void SubscribeSonar()
	{
		Sonar.Instance.fishingSpotsList.Add (this);
		gameObject.SetActive (false);
	}

	public void UnsubscribeSonar()
	{	
		Sonar.Instance.fishingSpotsList.Remove (this);
		Sonar.Instance.subscribeSonarEvent -= SubscribeSonar;
	}

	public void showOn()
	{
		isShow = true;
	}

	public void showOff()
	{
		isShow = false;
	}

	public void AssingColorFishingSpot()
	{
		if (!forceGoodColor) {
						currentColor = normalFishinSpotColor;
				} else {
                    currentColor = goodFishingSpotColor;
				}

		// Alpha starts at 0 so a newly chosen spot stays invisible until faded in.
		currentColor.a = 0.0f;
		
		fishingSpotMaterial.SetColor ("_Color", currentColor);
		ringMaterial.SetColor ("_Color", currentColor);
	}

	public void SetScaleMultipler(float scaleMultiplier)
	{
		// Multiplies the current scale, so repeated calls compound; the Scale that Sonar reads is
		// not updated.
		myTransform.localScale *= scaleMultiplier;
		this.scaleMultiplier = scaleMultiplier;
	}

	public void SetAlpha(float alpha)
	{
		// alpha is a 0–1 fraction of maxAlpha: 0.5 gives 0.3 with the default.
		currentAlpha = alpha * maxAlpha;
		currentColor.a = currentAlpha;
		ringMaterial.SetColor ("_Color", currentColor);
		fishingSpotMaterial.SetColor ("_Color", currentColor);
	}
}
