/*
 * Handles a thrown item. While throwing is set, hits play an impact sound built from both
 * materials, and spear-style throws turn to face their velocity. The first contact with another
 * item ends the throw and calls landed on this item's other properties and on all of its
 * children's properties. A spear-style hit kills one fish and carries it as a child. Throwing also
 * clears once speed drops below 1.
 */
using UnityEngine;
using System;

public class ItemPropertyThrowable : ItemProperty {
	public bool throwLikeSpear = false;
	public bool throwing = false;
	public bool handledHit;
	public ItemPropertyThrowable() {
	}

	public override void handleHit(Item other) {
		if (throwing) {
			string sound = "impact_" + Misc.getMaterial(this.item.gameObject) + "on" + Misc.getMaterial(other.gameObject) + "_**";
			
			Audio.playSound(sound, this.item.gameObject);
		}
		
		if (throwLikeSpear && other.hasProperty("AnimalFish")) {
			// handledHit lets the spear take only one fish; any later fish hit returns before the
			// rigidbody step below.
			if (handledHit) {
				return;
			}
			
			handledHit = true;
			
			ItemPropertyAnimalFish fish = other.getProperty("AnimalFish") as ItemPropertyAnimalFish;
			
			fish.dead = true;
			// Removing the fish's rigidbody lets it follow the spear as a child, placed at the
			// spear's origin.
			UnityEngine.Object.Destroy(other.gameObject.rigidbody);
			item.addChild(other);
			other.transform.localPosition = new Vector3(0f, 0f, 0f);
			other.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		}
		
		Rigidbody rig = CachedAccess.getRigidbody(other.gameObject);
		if (rig != null) {
			rig.isKinematic = false;
		}
	}
	
	public override void update() {
		if (throwLikeSpear && throwing) {
			var v = item.rigidbody.velocity;
			
			// Only above speed 10 is the item turned to face its velocity, then rotated -90
			// degrees about Y.
			if (v.magnitude > 10) {
				item.gameObject.transform.LookAt(item.gameObject.transform.position + item.gameObject.rigidbody.velocity);
				item.gameObject.transform.Rotate(new Vector3(0, -90));
			}
		}
		
		// On each update, every child's collider and the item's own collider are passed to the
		// ignore-collision helper.
		for (int index = 0; index < item.transform.childCount; index++) {
			GameObject child = item.transform.GetChild(index).gameObject;
			GameObjectTools.IgnoreCollisionNotStupid(CachedAccess.getCollider(child), CachedAccess.getCollider(item.gameObject));
		}
		
		if (item.collisions.Count > 0 && throwing) {
			foreach (var collision in item.collisions.Values) {
				// Contacts with the item's own children are skipped, and firecracker items do not
				// end the throw.
				if (collision != null && collision.collider != null && collision.collider.gameObject.transform.parent != this.item.transform) {
					GameObject other = collision.collider.gameObject;
					if (other.GetComponent("Item") != null && !other.name.Contains("firecracker")) {
						Debug.Log("Exploding: " +other.name);
						throwing = false;
						handleLanded();
						break;
					}
				}
			}
		}
		
		if (this.item.gameObject.rigidbody != null) {
			if (this.item.gameObject.rigidbody.velocity.magnitude < 1) {
				this.throwing = false;
			}
		}
	}
	
	public void handleLanded() {
		// Skips this property, so only the other properties receive landed.
		foreach (ItemProperty itemProperty in item.properties) {
			if (itemProperty == this) {
				continue;
			}
			itemProperty.landed();
		}
		foreach (Item child in item.getChildren()) {
			foreach (ItemProperty itemProperty in child.properties) {
				itemProperty.landed();
			}
		}
	}
}
