/*
 * Draws one entry of the mission list and reports taps on it. The name, stars, completion tick and
 * highlight depend on the user's currentMissionProgress. SelectedMission raises
 * missionScrollComponentDelegateSelected with the stored mission id and list index.
 * ShowSelectedMission reads the id and flag that ApplyData stores.
 */
using UnityEngine;

public class MissionScrollComponent : MonoBehaviour 
{
	public UILabel missionNameLabel;
	public GameObject missionBackground;
	public GameObject missionTickCompleted;
	
	public delegate void MissionScrollComponentDelegateSelected(int indexInMap, int indexInList);
	
	public int _idMission;
	public int _indexInList;
	
	public bool _unlockedMission;
	
	public event MissionScrollComponentDelegateSelected missionScrollComponentDelegateSelected;
	
	public GameObject[] starsMission;
	
	// Use this for initialization
	void Start () 
	{
		// iPad and older iPhone screens draw the entry at 90 percent size.
		if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad ()|| Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
		{
			gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		}
	
	}
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void ApplyData(int idMission,int indexInList, string text, bool unlockedMission)
	{
		_idMission = idMission;
		_indexInList = indexInList;
		
		// Tutorial fix
		if (idMission != 0)
			missionNameLabel.text = Localization.instance.Get(text.Replace(" ", string.Empty));
		else
			missionNameLabel.text = "Tutorial";

		ShowSelectedMission(false);
		
		// True when the mission lies past the current progress; such entries get a dimmed name and
		// no tick.
		_unlockedMission = idMission>Singleton<SingletonUserData>.Instance.currentMissionProgress;
		
		if (_unlockedMission)
		{
			TweenAlpha.Begin(missionNameLabel.gameObject, 0,0.3f);
			missionTickCompleted.SetActive(false);
		}
		else
		{
			TweenAlpha.Begin(missionNameLabel.gameObject, 0,1f);	
			// Missions below the current progress show the tick; the current mission does not.
			missionTickCompleted.SetActive(!(idMission==Singleton<SingletonUserData>.Instance.currentMissionProgress));		
		}
		
		bool[] vs = Singleton<MissionManager>.Instance.GetStarsFromMission(idMission);
		
		// starsMission needs at least as many entries as GetStarsFromMission returns.
		for (int i=0;i<vs.Length;i++)
		{
			starsMission[i].SetActive(vs[i]);
		}
		
		// The current mission gets orange text on a fully opaque green background.
		if (_idMission == Singleton<SingletonUserData>.Instance.currentMissionProgress )
		{
			Debug.Log("CUrrent mission"+idMission);
			missionNameLabel.color = new Color32(255, 160, 0,	255);
			missionBackground.GetComponent<UISprite>().color = new Color32(176, 242, 23, 255);
			TweenAlpha.Begin(missionBackground,0,1f);
		}
	}
	
	public void SelectedMission()
	{
		if (missionScrollComponentDelegateSelected != null)
			missionScrollComponentDelegateSelected(_idMission, _indexInList);
	}
	
	public void ShowSelectedMission(bool selected)
	{
		// The current mission's highlight is left alone; other entries fade their background to 1
		// when selected and 0.3 otherwise.
		if (_idMission != Singleton<SingletonUserData>.Instance.currentMissionProgress)
		{
			TweenAlpha.Begin(missionBackground, 0.3f, selected?1f:0.3f);
			
			if (_unlockedMission)
			{
				TweenAlpha.Begin(missionNameLabel.gameObject, 0,0.3f);
			}
		}
	}
}
