/*
 * Returns a material name for a GameObject. An Item component's definition wins; otherwise the
 * first case-sensitive name match among stone, grass, sand and wood is used, so "wood_stone"
 * yields "stone". Failing both, it returns an empty string.
 */
using System;

public class Misc{

	public static string getMaterial(UnityEngine.GameObject go) {
		if(go.GetComponent("Item") != null) {
			Item item = go.GetComponent("Item") as Item;

			return item.definition.material;
		}
		else if(go.name.IndexOf("stone") != -1) {
			return "stone";
		}
		else if(go.name.IndexOf("grass") != -1) {
			return "grass";
		}
		else if(go.name.IndexOf("sand") != -1) {
			return "sand";
		}
		else if(go.name.IndexOf("wood") != -1) {
			return "wood";
		}
		else {
			return "";
		}
	}
}
