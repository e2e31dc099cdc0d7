/*
 * Registers the known item material names, each with an optional fallback, in a static dictionary,
 * and picks a material from an item's properties. Init must run before validMaterial, since the
 * dictionary is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMaterial {
	public string name = string.Empty;
	public string fallback = string.Empty;
}

public class ItemMaterials {
	
	public static bool _init = false;
	
	public static Dictionary<string, ItemMaterial> materials;
	
	
	public static void init () {
		// The guard makes later calls do nothing, so the table is built once.
		if (_init) return;
		_init = true;
		
		materials = new Dictionary<string, ItemMaterial>();
		
		addMaterial("wood");
		addMaterial("flesh");
		addMaterial("stone");
		addMaterial("grass");
		addMaterial("sand");
		addMaterial("metal");
		addMaterial("plant");
		addMaterial("plastic",fallback:"wood");
		
	}
	
	public static bool validMaterial (string name) {
		return materials.ContainsKey(name);
	}
	
	public static void addMaterial (string name) {
		addMaterial(name,string.Empty);
	}
	
	public static void addMaterial (string name, string fallback) {
		ItemMaterial m = new ItemMaterial();
		m.name = name;
		m.fallback = fallback;
		// Registering an existing name replaces the earlier entry.
		materials[name] = m;
	}
	
	/// <summary>
	/// Gives flesh if any property is an ItemPropertyAnimal, and otherwise string.Empty.
	/// </summary>
	public static string materialBasedOnProperties (ItemProperties ips) {
		foreach (ItemProperty ip in ips.properties) {
			if (ip is ItemPropertyAnimal) {
				return "flesh";
			}
		}
		
		return string.Empty;
	}
	
}
