/*
 * Offers Bandage on the player, aimed at the spine joint object. Using it flags each damage
 * property on the player for removal, and the bandage too if at least one damage property is
 * found.
 */
using UnityEngine;
public class ItemPropertyBandage : ItemPropertyCraftingApply {
	public override bool appliesTo(ItemProperty ip) {
		return true;
	}
	public override string simpleEditorCombines(Item i) {
		if(i.hasProperty("Player")) {
			simpleEditorCombineTarget = GameObject.Find("C:Jnt_Spine1");
			return "Bandage";
		}
		return string.Empty;
	}
	public override void simpleEditorCombine(Item i) {
		if(i.hasProperty("Player")) {
			foreach(ItemProperty ip in i.properties) {
				if(ip is ItemPropertyDamage) {
					ip._shouldRemove = true;
					item._shouldRemove = true;
				}
			}
		}
	}
}
