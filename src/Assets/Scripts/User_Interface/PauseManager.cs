using UnityEngine;

public class PauseManager : Singleton<PauseManager> {

	private bool _isPause;

	// Use this for initialization
	protected PauseManager () {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Shared pause flag; PauseScreenMenu writes it on every pause toggle.
	/// </summary>
	public bool isPause{
		set{ _isPause = value; }
		get{return _isPause;}
	}


	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
