/*
 * Simulates a water drop. On each update it splashes when more than a quarter submerged or when it
 * moved less than 0.01 since the last update. It also splashes on a block lying below it. A splash
 * either recycles the drop near its creation point or marks it for removal. A hit on a container
 * from above, or on any other item, passes a rain drop on and removes the drop.
 */
using UnityEngine;
using System;

public class ItemPropertyWater : ItemProperty {
	public Vector3 createdPosition;
	public Vector3 lastPosition;
	
	public bool recycleAtPosition;
	
	public ItemPropertyWater() {
	}

	public override void update() {
		
		WaterObject waterObject = item.gameObject.GetComponent("WaterObject") as WaterObject;
		
		waterObject.playSplash = false;
		
		base.update();
		

		if (item.underWaterAmount() > .25f) {
			splash();
	    }
		
		//Stopped moving

	    if (Vector3.Distance(lastPosition, item.transform.position) < .01f) {
			splash();
		}
		lastPosition = item.transform.position;
		
		if (KeyboardTools.GetDeveloperKey(KeyCode.T)) {
			item._shouldRemove = true;
		}
		
		// The drop's orientation is forced on every update, whatever the physics did.
		item.transform.eulerAngles = new Vector3(90, 90, 0);
	}
	
	public override bool ignorePhysics(Item other) {
		if (other.hasProperty("Water")) {
			return true;
		}
		
		if (other.hasProperty("Waterfall")) {
			return true;
		}
		
		return false;
	}
	
	public void splash() {
		Particles.spawnOnce("water-splash", item.gameObject);
		if (recycleAtPosition) {
			// A recycled drop reappears 0 to 1 unit below its creation point and falls at up to 5
			// units per second. Kinematic bodies keep their current velocity.
			item.transform.position = createdPosition + Vector3.down * UnityEngine.Random.Range(0f, 1f);
			if (!item.rigidbody.isKinematic) {
				item.rigidbody.velocity = Vector3.down * UnityEngine.Random.Range(0f, 5f);
			}
			
		} else {
			item._shouldRemove = true;
		}	
	}
	
	public override void handleCollision(Collision c) {
		if (c.gameObject.GetComponent("Block") != null) {
			var v = c.transform.position;
			
			if (v.y < item.transform.position.y) {
				splash();
			}
			
		}
	}

	public override void handleHit(Item other) {
		// Hits during either item's first two ticks are ignored.
		if (ticks > 2 && other.ticks > 2) {
			if (other.hasProperty("Container")) {
				var v = other.transform.position;
				
				// A container hit from below leaves the drop in place.
				if (v.y > item.transform.position.y) {
					return;
				}
				
				var container = other.getProperty("Container");
				
				
				container.handleRainDrop();
				item._shouldRemove = true;		
			} else {
				foreach (ItemProperty p in other.properties) {
					p.handleRainDrop();
				}
				item._shouldRemove = true;		
			}
		}
	}
}
