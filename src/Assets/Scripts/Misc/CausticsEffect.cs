/*
 * Animates caustics by cycling textures at a fixed rate on this projector and on a terrain
 * projector, starting again from the first texture on each enable.
 */
using UnityEngine;
using System.Collections;

public class CausticsEffect : MonoBehaviour {
 
 	public float fps;
 	public Texture2D[] textureArray;
 	public Projector terrainProjector;

 	private Material myMaterial;
 	private Material materialTerrain;

 	private float timeBetweenFrames;
 	private int lastIndexArray;

	void Awake()
  	{
   		// The material copies keep texture swaps off the shared material assets.
   		myMaterial = new Material(GetComponent<Projector>().material);
   		GetComponent<Projector>().material = myMaterial;
   		myMaterial.name = "InstantiatedProjector";
		
		materialTerrain = new Material(terrainProjector.material);
		terrainProjector.material = materialTerrain;
   		materialTerrain.name = "InstantiatedProjectorTerrain";
  	}
 
  	void OnEnable()
  	{
   		// For example, an fps of 20 gives 0.05 seconds per frame.
   		timeBetweenFrames = 1 / fps;
   		lastIndexArray = 0;
	   	StartCoroutine(ChangeFrame());
  	}

  	void OnDisable()
  	{
	   	StopAllCoroutines();
  	}
   
  	IEnumerator ChangeFrame()
  	{
   		myMaterial.mainTexture = textureArray[lastIndexArray];
		materialTerrain.mainTexture = textureArray[lastIndexArray];
		
    	yield return new WaitForSeconds(timeBetweenFrames);
   	
		lastIndexArray++;
		// With four textures, index 4 wraps back to 0.
		if (lastIndexArray > (textureArray.Length - 1))
			lastIndexArray = 0;
		
   		StartCoroutine(ChangeFrame());
  }
}
