/*
 * Converts between scene units and metres along the z axis, using two named colliders and the
 * level's MaxDistance, and reads the level height curve at a given distance. Awake must find
 * EndCollider, FarAwayCollider and the main camera before any getter is called.
 */
using UnityEngine;

public class FishingUtils : MonoBehaviour
{
   #region SINGLETON PATTERN
    
    private static FishingUtils _instance;
    private static object _lock = new object();
    
    public static FishingUtils Instance
    {
        get
        {
            // When no instance exists, a new GameObject carrying this component is created, so its
            // Awake then needs those scene objects.
            lock(_lock)
            {
                if (_instance == null)
                {
					// Search for existing instance.
					_instance = (FishingUtils) FindObjectOfType(typeof(FishingUtils));
					// Check if more than one instance of singleton exists
					if (FindObjectsOfType(typeof(FishingUtils)).Length > 1)
					{
						return _instance;
					}
					if(_instance == null)
					{                        
						GameObject singleton = new GameObject ();
						singleton.name = "(singleton) "+ typeof(FishingUtils).ToString ();
						_instance = singleton.AddComponent<FishingUtils> ();
						
					}
                }
                
                return _instance;
            }
        }
    }
    
    #endregion

    protected Transform winCollider;
    protected Transform gameoverCollider;
    protected Transform cameraMainTransform;
    protected float unitsPerMeter;
    public float UnitsPerMeter{
		get{return unitsPerMeter;}
	}
    void Awake()
    {
        winCollider = GameObject.Find( "EndCollider" ).transform;
        gameoverCollider = GameObject.Find( "FarAwayCollider" ).transform;
        // Example: colliders at z 0 and z 100 with a MaxDistance of 50 give 2 units per metre.
        unitsPerMeter =  Mathf.Abs( gameoverCollider.position.z - winCollider.position.z ) / LevelController2.Instance.CommonData.MaxDistance;
        cameraMainTransform = Camera.main.transform;

    }
    
    public float getCurrentDistanceInMeters()
    {
        Vector3 cameraCurrentPosition = cameraMainTransform.position;
        // Metres from the end collider to the camera. With 2 units per metre, the camera at z -20
        // and the end collider at 0: (-20 - 0) * -0.5 = 10.
        return (cameraCurrentPosition.z - winCollider.position.z) * -( 1 / unitsPerMeter );
    }
    
    public float getCurrentHeight()
    {
        
        // The curve is sampled at distance as a fraction of MaxDistance: 0 at the end collider, 1
        // at MaxDistance.
        return LevelController2.Instance.CommonData.HeightCurve.Evaluate(getCurrentDistanceInMeters() / LevelController2.Instance.CommonData.MaxDistance);
    }
    public float getHeight(float _currentMeters)
    {
        return LevelController2.Instance.CommonData.HeightCurve.Evaluate(_currentMeters / LevelController2.Instance.CommonData.MaxDistance);
    }
   
    
}
