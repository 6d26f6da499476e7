/*
 * Switches this buoy's texture between the normal and good textures.
 */
using UnityEngine;

public class BuoyBirdView : MonoBehaviour
{
		public Transform myTransform;
		
		public Texture2D normalTexture;
		public Texture2D goodTexture;
	
		Material myMaterial;
		void Awake()
		{
				myTransform = transform;
				
				// Renderer.material gives this renderer its own instance, so texture swaps affect
				// only this buoy.
				myMaterial = GetComponent<Renderer>().material;
				myMaterial.mainTexture = normalTexture;
		}
	
		public void SetToNormalTexture()
		{
				myMaterial.mainTexture = normalTexture;
		}

		public void SetToGoodTexture()
		{
				myMaterial.mainTexture = goodTexture;
		}
}
