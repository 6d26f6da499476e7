/*
 * Holds a map module's item slots, which it can reload or destroy, and a link to the module behind
 * it. When an object leaves its trigger, it tells its generator which way the object went along z.
 */
using UnityEngine;
using System.Collections.Generic;

public class Module : MonoBehaviour
{
		public List<ModuleItem> slots;
	

		private ModuleGenerator myGenerator;
		public Renderer myRenderer;
		
		protected Module moduleBehind;
		
		
		public Module ModuleBehind
		{
			get {
					return moduleBehind;
			}
		}
		
		public void SetNewModuleBehind(Module m)
		{
				moduleBehind = m;
	
		}
	
		public void ClearModuleBehind()
		{
				moduleBehind = null;
		}	
	
	
		void Awake()
		{
				if (myRenderer == null) {
						myRenderer = GetComponent<Renderer>();
				}
		}
		

		public void SetGenerator(ModuleGenerator gen)
		{
				myGenerator = gen;
		}
	
		public void SetActiveChildren(bool b)
		{
				// Only direct children are switched.
				for (int i = 0; i < transform.childCount; i++) {
						transform.GetChild(i).gameObject.SetActive(b);
				}
		}
	
		public void ReloadAssets()
		{
				foreach (ModuleItem item in slots) {
						item.ReloadAssets();
				}
		}
	
	
		Vector3 direction;
		
		public void enableCollisions(bool b)
		{
				GetComponent<Collider>().enabled = b;
		}	
		
		
		public void DestroyAssets()
		{
				for (int i = 0; i < slots.Count; i++) {
						slots [i].DestroyInstance();	
				}
		}
	
		void OnTriggerExit(Collider c)
		{
				// SetGenerator must have been called first. For example, with the centre at z 10,
				// an object leaving at z 4 gives back and one leaving at z 12 gives forward.
				Bounds bounds = GetComponent<Collider>().bounds;
				Vector3 center = bounds.center;

				if (center.z > c.transform.position.z)
				{
						direction = Vector3.back;
				}else{
						direction = Vector3.forward;
				}

				myGenerator.MoveModuleBehind (this, direction);
		}
	
	
}
