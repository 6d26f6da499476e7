/*
 * Copies the warning state of the mission statistics controller onto three local warning objects.
 * ApplyWarningsData activates each local warning whose source sprite name contains "warning". It
 * copies that warning's text from configureWarningText and makes it transparent. Half a second
 * later animateWarnings fades the active warnings in one after another.
 */
using UnityEngine;

public class MissionChallengueComponent : MonoBehaviour 
{
	public GameObject[] selfWarningObjects;
	public StadisticsMissionController scriptMission;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void ApplyWarningsData()
	{
		// Both arrays need at least three entries, since indexes 0 to 2 are read directly.
		GameObject[] mainObjects = scriptMission.warningObjectParams;

		if (mainObjects[0].GetComponent<UISprite>().spriteName.Contains("warning"))
		{
			selfWarningObjects[0].SetActive(true);

			string text = scriptMission.configureWarningText(0);
			selfWarningObjects[0].transform.Find("LabelWarning").GetComponent<UILabel>().text= text;
			TweenAlpha.Begin(selfWarningObjects[0], 0f, 0f);
		}
		else
			selfWarningObjects[0].SetActive(false);

		if (mainObjects[1].GetComponent<UISprite>().spriteName.Contains("warning"))
		{
			selfWarningObjects[1].SetActive(true);

			string text = scriptMission.configureWarningText(1);
			selfWarningObjects[1].transform.Find("LabelWarning").GetComponent<UILabel>().text= text;
			TweenAlpha.Begin(selfWarningObjects[1], 0f, 0f);
		}
		else
			selfWarningObjects[1].SetActive(false);

		if (mainObjects[2].GetComponent<UISprite>().spriteName.Contains("warning"))
		{
			selfWarningObjects[2].SetActive(true);

			string text = scriptMission.configureWarningText(2);
			selfWarningObjects[2].transform.Find("LabelWarning").GetComponent<UILabel>().text= text;
			TweenAlpha.Begin(selfWarningObjects[2], 0f, 0f);
		}
		else
			selfWarningObjects[2].SetActive(false);

		Invoke("animateWarnings", 0.5f);
	}

	void animateWarnings()
	{
		int i = 0;
		foreach (GameObject goAnim in selfWarningObjects)
		{
			if (goAnim.activeSelf)
			{
				TweenAlpha ta = TweenAlpha.Begin(goAnim, 0.3f, 1f);
				// Only active warnings advance the stagger, e.g. with warnings 0 and 2 active,
				// their fades start at 0.2s and 0.4s.
				ta.delay = 0.2f + 0.2f * i;
				i++;
			}
		}
	}
}
