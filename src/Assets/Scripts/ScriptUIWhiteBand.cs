using UnityEngine;

public class ScriptUIWhiteBand : MonoBehaviour {

	public UISprite sprite;

	void Awake(){
		// Starts fully transparent so the Start tween fades the band in.
		sprite.alpha = 0f;


	}
	// Use this for initialization
	void Start () {

		TweenAlpha.Begin(gameObject, 2.5f, 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
