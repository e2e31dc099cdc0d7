/*
 * Offers Put clothes on for the player; using it sets the player's clothes to Cape and flags this
 * clothing item for removal. update is overridden to do nothing.
 */
using UnityEngine;
public class ItemPropertyClothes : ItemProperty {
	public override void update() {
	}
	public override string simpleEditorCombines(Item i) {
		if(i.hasProperty("Player")) {
			return "Put clothes on";
		}
		return string.Empty;
	}
	public override void simpleEditorCombine(Item i) {
		if(i.hasProperty("Player")) {
			ItemPropertyPlayer ipp = i.getProperty("Player") as ItemPropertyPlayer;
			ipp.clothes = "Cape";
			item._shouldRemove = true;
		}
	}
}
