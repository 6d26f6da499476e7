using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	/// <summary>
	/// Static fields are per T, so each singleton type has its own instance, lock and quit flags.
	/// </summary>
	private static object _lock = new object();

	private static T _instance;
	private static bool applicationIsQuitting = false;
	private static bool applicationQuits = false;
	
	public static T Instance {
		get {
			// Null once this type was destroyed during quit; callers must allow for it.
			if (applicationIsQuitting ) {
				return null;
			}
			
			lock (_lock) {
				if (_instance == null) {
					_instance = (T) FindObjectOfType(typeof(T));
					
					// With several in the scene, the first found is returned and no new object is
					// created.
					if (FindObjectsOfType(typeof(T)).Length > 1 ) {
						return _instance;
					}
					
					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();
						
						DontDestroyOnLoad(singleton);
					}
				}
				
				return _instance;
			}
		}
	}
	
	/// <summary>
	/// When Unity quits, it destroys objects in a random order.
	/// If any script calls Instance after it have been destroyed, 
	///   it will create a buggy ghost object that will stay on the Editor scene
	///   even after stopping playing the Application. Really bad!
	/// So, this was made to be sure we're not creating that buggy ghost object.
	/// A Singleton destroyed before the application quits (a scene's own, or a duplicate)
	///   lets Instance find or create another.
	/// Unity sends OnApplicationQuit to every object before it destroys any,
	///   so each of them can still read Instance.
	/// </summary>
	public void OnApplicationQuit () {
		applicationQuits = true;
	}

	public void OnDestroy () {
		if (applicationQuits) {
			applicationIsQuitting = true;
		}
	}
}
