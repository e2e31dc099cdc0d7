/*
 * Makes a held item act as a swung tool. Starting a use plays a swing sound. Handling a use
 * strikes items under the mouse that are within 3 units, are not the player's own item and can be
 * hit by this tool. A strike plays sounds, shakes the camera, spawns impact particles and deals
 * break damage. Once a target's damage passes 60, it is taken apart through its composite or joint
 * property.
 */
using UnityEngine;
using System;

public class ItemPropertySwingable : ItemProperty {
	public ItemPropertySwingable() {
		
	}
	
	public override void update() {
		if (Player.current.state == Player.stateUsingItem) {
			if (Player.current.getCurrentItem() == item) {
			}
		}
	}
	
	public override bool startUse() {
		Audio.playSound("swing_item_**", Player.current.gameObject);
		
		return true;
	}
	
	/// <summary>
	/// Tree and plank targets need a tool whose name contains "axe" but not "pick". Cover and stone
	/// targets need "pick". Any other target accepts any tool. For example, an item named "pickaxe"
	/// fails on a tree but passes on stone.
	/// </summary>
	public bool toolValidForObject(Item i) {
		if (i.definition.name.Contains("tree") || i.definition.name.Contains("plank")) {
			if (!item.definition.name.Contains("axe")) {
				return false;
			} else {
				if (item.definition.name.Contains("pick")) {
					return false;
				}
			}
		}
		if (i.definition.name.Contains("cover") || i.definition.name.Contains("stone")) {
			if (!item.definition.name.Contains("pick")) {
				return false;
			}
		}
		return true;
	}
	
	public override bool handleUse() {
		foreach (Item i in Tools.clone(Item.allItems)) {
			if (i.distanceToPlayer() > 3f) {
				continue;
			}
			
			if (i == Player.current.item) {
				continue;
			}
			
			if (i.MouseOver(false)) {
					if (!toolValidForObject(i)) {
						continue;
					}
					
					if (i.definition.hitSound != "") {
						Audio.playSound(i.definition.hitSound, item.gameObject);
					}
					
					Audio.playSound("hammer_impact_**", item.gameObject);
					CameraControl.current.shake.shake(0.5f);
					if (i.definition.material == "flesh") {
						Particles.spawnOnce("BulletImpactFlesh", Tools.getMouseWorldPosition() + (Vector3.back * 2f));
					} else {
						Particles.spawnOnce("DamnStraightThatsFuckingAwesome", Tools.getMouseWorldPosition() + (Vector3.back * 2f));
					}
					
				// Chickens and crabs take 150 break damage per hit; every other target takes 20.
				if (i.hasProperty("AnimalChicken") || i.hasProperty("AnimalCrab")) {
					i.damage(new ItemPropertyDamageBreak(), 150f);
				} else {
					i.damage(new ItemPropertyDamageBreak(), 20f);
				}
				if (i.getDamage() > 60f) {
					deconstruct(i);
					
					if (i.hasProperty("Breakable")) {
						ItemPropertyBreakable breakable = (ItemPropertyBreakable)i.getProperty("Breakable");
						breakable.hit();
					} 
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Accepts an item only when the mouse is over it and none of its direct children has an Item
	/// component.
	/// </summary>
	public bool correctItem(Item i) {
		
		if (i.MouseOver(false)) {
			for (int index = 0; index < i.transform.childCount; index++) {
				GameObject child = i.transform.GetChild(index).gameObject;
				if (child.GetComponent("Item") != null) {
					return false;
				}
			}
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A composite target plays its break sound and destroys the part under the mouse. A jointed
	/// target has every joint destroyed and loses its joint property. Any other target is left as
	/// it is.
	/// </summary>
	public void deconstruct(Item i) {
		if (i.hasProperty("Composite")) {
			ItemPropertyComposite composite = (ItemPropertyComposite)i.getProperty("Composite");
			if (i.definition.breakSound != "") {
				Audio.playSound(i.definition.breakSound, item.gameObject);
			}
			composite.destroyMouseOver();
			return;
		} else if (i.hasProperty("Joint")) {
			
			
			ItemPropertyJoint joint = (ItemPropertyJoint)i.getProperty("Joint");
			
			foreach (JointInformation jInfo in joint.joints) {
				UnityEngine.Object.Destroy(jInfo.joint);
			}
			
			i.removeProperty(joint);
		}
	}
}
