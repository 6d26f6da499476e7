using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
	/// <summary>
	/// Waits for that many seconds of real time, whatever the time scale
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}
}
