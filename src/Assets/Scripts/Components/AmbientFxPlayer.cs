/*
 * Keeps one looping ambient sound source reachable through a static Instance and fades it in from
 * silence after Play. Instance looks up the scene copy lazily under a lock and then caches it.
 * Play resets the AudioSource volume to 0 and sets fadingIn, and Update raises the volume each
 * frame until it reaches maxVolume. Stop clears the fade and halts the sound.
 */
using UnityEngine;

public class AmbientFxPlayer : MonoBehaviour
{
    #region BIRDS SOUNDS
    private static AmbientFxPlayer _instance;

    private bool fadingIn;
    public float fadingSpeed = 1f;
    public float maxVolume = 0.3f;

    public static AmbientFxPlayer Instance
    {
        get
        {
            // When FindObjectOfType finds nothing, the lookup falls back to a scene object found
            // by name, and it logs an error whenever it takes that path, even if that object is
            // found.
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = (AmbientFxPlayer)FindObjectOfType(typeof(AmbientFxPlayer));

                    // Check if instance already exists
                    if (FindObjectsOfType(typeof(AmbientFxPlayer)).Length > 1)
                        return _instance;

                    // Fall back to the scene object that should hold the singleton.
                    if (_instance == null)
                    {
                        GameObject singletonObject = GameObject.Find("2 - Ambient FX Player");
                        _instance = singletonObject.GetComponent<AmbientFxPlayer>();
                        Debug.LogError("[Singleton] An instance of " + typeof(AmbientFxPlayer) + " is needed in the scene");
                    }
                }
            }  

            return _instance;
        }
    }


    // Update is called once per frame
    void Update()
    {

        if (fadingIn)
        {
            if (GetComponent<AudioSource>().volume < maxVolume)
            {
                // With fadingSpeed 1, maxVolume 0.3 and a 60 fps frame of about 0.0167 s, about 18
                // frames pass before the clamp holds the volume at 0.3. On the frame after that,
                // fadingIn is cleared.
                GetComponent<AudioSource>().volume = Mathf.Clamp(GetComponent<AudioSource>().volume + Time.deltaTime * fadingSpeed, 0f, maxVolume);
            }
            else
                fadingIn = false;
        }

    }


    public void Play()
    {
        GetComponent<AudioSource>().Play();

        fadingIn = true;
        GetComponent<AudioSource>().volume = 0;

    }
    public void Stop()
    {
        fadingIn = false;
        GetComponent<AudioSource>().Stop();
	}
    
    #endregion

	private static object _lock = new object();
}
