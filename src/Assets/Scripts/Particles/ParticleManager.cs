/*
 * Plays particle prefabs loaded from Resources by name and caches the ParticleSystem instance in a
 * dictionary keyed by that name. Later launches move and replay the cached object instead of
 * instantiating a new one. The static Instance getter finds an existing component in the scene or
 * creates a GameObject that carries one. The launch overloads differ in placement: world position,
 * rotation, or parenting under a given transform, and the parented ones first drop cache entries
 * whose object was destroyed. InitParticle plays a new instance in front of the camera before
 * caching it, and the stop and destroy methods clear or remove entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {

	/// <summary>
	/// There is one instance per name, so launching a name that is still playing moves and restarts
	/// that same system.
	/// </summary>
	private Dictionary<string, ParticleSystem> particlesCache;

	public string ParticlesFolderName = "Particles Prefabs";

	/// <summary>
	/// This only sets the dictionary's starting capacity and does not cap the number of entries.
	/// </summary>
	public int particlesPoolSize = 8;

    private static ParticleManager _instance = null;

    public static ParticleManager Instance
    {
        get
        {
            // Unity's object truth test treats a destroyed component as missing, so a destroyed
            // manager is looked up again or recreated.
            if (!_instance)
            {
                _instance = (ParticleManager)FindObjectOfType(typeof(ParticleManager));

                if (!_instance)
                {
                    GameObject go = new GameObject();

                    go.name = "ParticleManager";

                    _instance = (ParticleManager)go.AddComponent(typeof(ParticleManager));
                }
            }

            return _instance;
        }

        set
        {
          
        }
    }

    void Awake()
    {
        // A second ParticleManager removes its own GameObject, so the first one found stays as the
        // instance in use.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }

        Instance = this;

		// Every cache method uses this dictionary, so it needs Awake to have run.
		particlesCache = new Dictionary<string, ParticleSystem> (particlesPoolSize);
    }	

	#region CACHE

	/// <summary>
	/// The first launch creates the instance at the origin under the manager; later launches replay
	/// the cached system wherever it currently is.
	/// </summary>
	public void LaunchParticle(string name){

		if (!particlesCache.ContainsKey (name)) {
			Debug.Log ("Launch particle: "+name);

			GameObject particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName+"/"+name),Vector3.zero,Quaternion.identity);
			particle.transform.parent = gameObject.transform;
			particle.GetComponent<ParticleSystem>().Play();
			particlesCache.Add(name, particle.GetComponent<ParticleSystem>());
		}else{
			ParticleSystem particle = particlesCache[name];
			particle.Play();
		}
	}
	
	/// <summary>
	/// Resets every ParticleAvoidBulletTime component in the instance's hierarchy; only the
	/// world-position overload calls this.
	/// </summary>
	void AvoidTimeScale(GameObject particle){
		foreach (ParticleAvoidBulletTime ps in particle.GetComponentsInChildren<ParticleAvoidBulletTime>()) {
			ps.Reset();
		}
	}

	public void LaunchParticle(string name, Vector3 position){

		if (!particlesCache.ContainsKey (name)) {
			Debug.Log ("LaunchParticle in position: "+position);
            GameObject particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + "/" + name), position, Quaternion.identity);
            particle.transform.parent = gameObject.transform;
			particle.GetComponent<ParticleSystem>().Play();
			AvoidTimeScale(particle);
			particlesCache.Add(name, particle.GetComponent<ParticleSystem>());
		}else{
			ParticleSystem particle = particlesCache[name];
			// The cached system is moved to the new world position before it replays.
			particle.transform.position = position;
			particle.Play();
			AvoidTimeScale(particle.gameObject);
		}
	}

	public void LaunchParticle(string name, Vector3 position, Vector3 rotation){

		if (!particlesCache.ContainsKey (name)) {
          GameObject particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + "/" + name), position, Quaternion.Euler(rotation));
          particle.transform.parent = gameObject.transform;
			particle.GetComponent<ParticleSystem>().Play();
			particlesCache.Add(name, particle.GetComponent<ParticleSystem>());
		}else{
			ParticleSystem particle = particlesCache[name];
			particle.transform.position = position;
			particle.transform.rotation = Quaternion.Euler(rotation);
			particle.Play();
		}
	}

	public void LaunchParticle(string name, Vector3 localPosition, Transform parent){
		
		// A cached system whose GameObject was destroyed, for example together with a former
		// parent, compares equal to null, so its entry is dropped and a fresh instance is made.
		if (particlesCache.ContainsKey (name) && particlesCache [name] == null) {
			particlesCache.Remove (name);
		}
		if (!particlesCache.ContainsKey (name)) {
          GameObject particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + "/" + name), localPosition, Quaternion.identity);
            // localPosition is set again after parenting, so the offset is measured from the new
            // parent rather than from the world origin.
            particle.transform.parent = parent;
			particle.transform.localPosition = localPosition;
			particle.GetComponent<ParticleSystem>().Play();
			particlesCache.Add(name, particle.GetComponent<ParticleSystem>());
		}else{
			ParticleSystem particle = particlesCache[name];
			particle.transform.parent = parent;
			particle.transform.localPosition = localPosition;
			particle.Play();
		}
	}

    /// <summary>
    /// Returns the system that played so the caller can keep controlling it.
    /// </summary>
    public ParticleSystem LaunchParticle(string name, Vector3 localPosition, Vector3 localRotation, Transform parent)
    {
        ParticleSystem particle;

        if (particlesCache.ContainsKey(name) && particlesCache[name] == null)
        {
            particlesCache.Remove(name);
        }
        if (!particlesCache.ContainsKey(name))
        {
            GameObject particleObj = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + "/" + name), Vector3.zero, Quaternion.Euler(localRotation));
            particleObj.transform.parent = parent;
            // Naming the object after the prefab replaces the "(Clone)" suffix that Unity adds on
            // instantiation.
            particleObj.name = name;

            particleObj.transform.localPosition = localPosition;
            particleObj.transform.localRotation = Quaternion.Euler(localRotation);
            particlesCache.Add(name, particleObj.GetComponent<ParticleSystem>());

            particleObj.GetComponent<ParticleSystem>().Play();
            particle = particleObj.GetComponent<ParticleSystem>();
        }
        else
        {
            ParticleSystem cacheParticle = particlesCache[name];

            cacheParticle.transform.parent = parent;
            cacheParticle.transform.localPosition = localPosition;
            cacheParticle.transform.localRotation = Quaternion.Euler(localRotation);
            cacheParticle.Play();

            particle = cacheParticle;
        }
        
        return particle;
    }

    /// <summary>
    /// Reparents and repositions an already cached system and clears its particles without playing
    /// it. A name that is not cached is ignored.
    /// </summary>
    public void PreloadParticle(string name, Vector3 localPosition, Vector3 localRotation, Transform parent)
    {
        if (particlesCache.ContainsKey(name))
        {
            ParticleSystem cacheParticle = particlesCache[name];
            cacheParticle.transform.parent = parent;
            cacheParticle.transform.localPosition = localPosition;
            cacheParticle.transform.localRotation = Quaternion.Euler(localRotation);
            cacheParticle.Clear();
        }
    }

    public void PreloadParticle(string name, Vector3 position, Vector3 rotation)
    {
        if (particlesCache.ContainsKey(name))
        {
            ParticleSystem cacheParticle = particlesCache[name];
            // Unlike the overload above, this one keeps the current parent and sets local values
            // relative to it.
            cacheParticle.transform.localPosition = position;
            cacheParticle.transform.localRotation = Quaternion.Euler(rotation);
            cacheParticle.Clear();
        }
    }

    /// <summary>
    /// A coroutine that plays a new instance one unit in front of Camera.main for half a second,
    /// then stops it and moves it to the origin. It needs a camera tagged as main, and this
    /// instance is not parented under the manager.
    /// </summary>
    public IEnumerator InitParticle(string name){
        if (!particlesCache.ContainsKey(name))
        {
            GameObject particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + "/" + name), Vector3.zero, Quaternion.identity);
            Transform particleTransform = particle.transform;
            particleTransform.position = Camera.main.transform.position + Camera.main.transform.forward;
            particle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.5f);
            particleTransform.position = Vector3.zero;
            particle.GetComponent<ParticleSystem>().Stop();

            // Another launch may have cached the same name during the wait; the warm-up copy is
            // then destroyed so only one instance per name remains.
            if (particlesCache.ContainsKey(name))
            {
                Destroy(particle);
            }
            else
            {
                particlesCache.Add(name, particle.GetComponent<ParticleSystem>());
            }
        }
    }

	/// <summary>
	/// Removes live particles but keeps the cached object for the next launch.
	/// </summary>
	public void StopParticle(string name){

		if (particlesCache.ContainsKey (name) )
        {
		    particlesCache[name].Stop();
            particlesCache[name].Clear();
        }
	}

	/// <summary>
	/// The entry is removed before the object is destroyed, so the next launch of this name
	/// instantiates a new one.
	/// </summary>
	public void DestroyParticle(string name){
		if (particlesCache.ContainsKey (name) )
        {
		    particlesCache[name].Stop();
		    ParticleSystem particle = particlesCache[name];
		    particlesCache.Remove(name);
		    Destroy(particle.gameObject);
        }
	}

	#endregion
}
