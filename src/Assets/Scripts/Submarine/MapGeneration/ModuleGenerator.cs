using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The seabed under the fishing area, made of modules laid one after the other along the line; a module
/// the camera leaves is moved to the other end, so that the seabed goes on as far as the fish swims
/// </summary>
public class ModuleGenerator : MonoBehaviour
{
	private static ModuleGenerator instance;

	public static ModuleGenerator Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<ModuleGenerator>();
			return instance;
		}
	}

	public List<Module> modules;
	public float moduleLength = 40f;
	public float OffsetMeters;

	/// <summary>
	/// The hook went under water: the modules are laid in a row from here, with their assets
	/// </summary>
	public void Launch()
	{
		Module behind = null;
		for (int i = 0; i < modules.Count; i++)
		{
			Module module = modules[i];
			module.SetGenerator(this);
			module.transform.localPosition = new Vector3(0f, 0f, i * moduleLength);
			module.ClearModuleBehind();
			if (behind != null)
				module.SetNewModuleBehind(behind);
			module.SetActiveChildren(true);
			module.ReloadAssets();
			module.enableCollisions(true);
			behind = module;
		}
	}

	/// <summary>
	/// Moves a module that was left behind to the end of the row in that direction
	/// </summary>
	public void MoveModuleBehind(Module module, Vector3 direction)
	{
		Module last = module;
		foreach (Module m in modules)
		{
			if (Vector3.Dot(m.transform.localPosition - last.transform.localPosition, direction) > 0f)
				last = m;
		}
		if (last == module)
			return;

		module.DestroyAssets();
		module.transform.localPosition = last.transform.localPosition + direction * moduleLength;
		module.SetNewModuleBehind(last);
		module.ReloadAssets();
	}
}
