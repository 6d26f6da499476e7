/*
 * Static helpers used across the game: a reachability check and an error exit to the menu, vector
 * shortcuts, units written as metric or imperial by the user's setting, and a reversible encoding
 * that XORs UTF-8 bytes with a repeating key and stores them as Base64.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers used all over the game: weights and sizes written in the player's units, vector helpers,
/// the light encryption of the save files and the network check
/// </summary>
public static class Utils
{
	private const string cipherKey = "GrandFishingTour";

	/// <summary>
	/// Metric to imperial factors: GetWeightKgString on 2 kg gives 2 × 2.20462 = 4.40924, written
	/// "4.41 lb".
	/// </summary>
	private const float poundsPerKg = 2.20462f;
	private const float inchesPerCm = 1f / 2.54f;
	private const float feetPerMetre = 3.28084f;

	#region Network

	public static bool IsInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Shows the error and leaves the mission for the menu
	/// </summary>
	public static void ShowExitErrorMessage(string message)
	{
		Debug.LogError(message);
		// Time.timeScale persists across scene loads, so a paused or slowed game would carry into
		// the menu without this reset.
		Time.timeScale = 1f;
		Application.LoadLevel("MenuScene");
	}

	#endregion

	#region Vectors

	public static Vector3 getVector3XYZ(this float value)
	{
		return new Vector3(value, value, value);
	}

	public static Vector3 getVector3X(this Vector3 vector, float x)
	{
		return new Vector3(x, vector.y, vector.z);
	}

	public static Vector3 getVector3Y(Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}

	public static void SetTransformLocalRotationZ(Transform transform, float z)
	{
		Vector3 euler = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(euler.x, euler.y, z);
	}

	#endregion

	#region Units

	public static string GetWeightKgString(this float kg)
	{
		// InvariantCulture keeps the point as the decimal separator whatever the device's locale.
		if (Singleton<SingletonUserData>.Instance.MetricSystemEnabled)
			return kg.ToString("0.00", CultureInfo.InvariantCulture) + " kg";
		return (kg * poundsPerKg).ToString("0.00", CultureInfo.InvariantCulture) + " lb";
	}

	public static string GetSizeCmsString(this float cm)
	{
		if (Singleton<SingletonUserData>.Instance.MetricSystemEnabled)
			return cm.ToString("0.0", CultureInfo.InvariantCulture) + " cm";
		return (cm * inchesPerCm).ToString("0.0", CultureInfo.InvariantCulture) + " in";
	}

	public static string GetSizeMtsString(float metres)
	{
		// Rounded to whole units: 10 m becomes 32.8084 and is written "33 ft".
		if (Singleton<SingletonUserData>.Instance.MetricSystemEnabled)
			return Mathf.RoundToInt(metres) + " m";
		return Mathf.RoundToInt(metres * feetPerMetre) + " ft";
	}

	#endregion

	#region Encryption

	public static string Encrypt(string plain)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(plain);
		Xor(bytes);
		return Convert.ToBase64String(bytes);
	}

	public static string DecryptString(string cipher)
	{
		byte[] bytes = Convert.FromBase64String(cipher);
		Xor(bytes);
		return Encoding.UTF8.GetString(bytes);
	}

	public static int DecryptInt(string cipher)
	{
		// Throws when the input is not valid Base64 or the decoded text is not an integer.
		return int.Parse(DecryptString(cipher), CultureInfo.InvariantCulture);
	}

	private static void Xor(byte[] bytes)
	{
		// Byte i is XORed with key character i modulo the key length; doing this twice gives back
		// the bytes, so one method serves Encrypt and DecryptString.
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] ^= (byte)cipherKey[i % cipherKey.Length];
	}

	#endregion
}
