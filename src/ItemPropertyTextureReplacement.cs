/*
 * When the item is added or loaded, one material path is picked at random from textures. That
 * material is applied to every object in the item's hierarchy whose name contains nameFilter.
 */
using UnityEngine;
using System;

public class ItemPropertyTextureReplacement : ItemProperty {
	public string nameFilter = "";
	public string[] textures = new string[0];
	public ItemPropertyTextureReplacement() {
	}
	
	public override void addedOrUnserialized() {
		// The integer overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length - 1 can be chosen.
		string actualTexture = textures[UnityEngine.Random.Range(0, textures.Length)];
				
		foreach (GameObject gameObject in GameObjectTools.getAllGameObjects(item.gameObject)) {
			if (gameObject.name.Contains(nameFilter)) {
				Material material = Resources.Load(actualTexture, typeof(Material)) as Material;
				
				gameObject.renderer.material = material;
			}
			
		}
	}
}
