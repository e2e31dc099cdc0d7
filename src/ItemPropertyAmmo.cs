/*
 * Offers a Reload combine against items with a Rifle property, aimed at their carryhandle child;
 * performing it refills the rifle's ammo to its capacity and plays the rifle's reload sound.
 */
using UnityEngine;
public class ItemPropertyAmmo : ItemProperty {
	public override string simpleEditorCombines(Item i) {
		if(i.hasProperty("Rifle")) {
			simpleEditorCombineTarget = GameObjectTools.findChild(i.gameObject,"carryhandle");
			Debug.Log(simpleEditorCombineTarget);
			return "Reload";
		}
		return string.Empty;
	}
	public override void simpleEditorCombine(Item i) {
		if(i.hasProperty("Rifle")) {
			ItemPropertyRifle ipr = i.getProperty("Rifle") as ItemPropertyRifle;
			ipr.ammo = ipr.capacity;
			Audio.playSound(ipr.reloadSound,item.gameObject);
		}
	}
}
