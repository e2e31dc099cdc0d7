/*
 * When controlLikeHeavyObject is set, switches the item's definition to physics dragging with a
 * small force. The first time the item is dragged, it spawns a worm that ignores collisions with
 * it, and it does so only once.
 */
using UnityEngine;

using funnyfunctions;

public class ItemPropertyWeight : ItemProperty {
	public bool controlLikeHeavyObject = false;
	public float weight = 1f;
	public bool spawnedWorm;
	
	public ItemPropertyWeight() {
	}
	
	public override void added() {
		if (controlLikeHeavyObject) {
			item.definition.dragUsingPhysics = true;
			item.definition.dragPhysicsMax = Vector3.one;
			item.definition.dragPhysicsForce = 0.01f;
		}
	}

	public override void update() {
		if (item.dragging && !spawnedWorm) {
			var spawned = Item.CreateItem("worm", item.transform.position.x, item.transform.position.y);
			
			Physics.IgnoreCollision(spawned.gameObject.collider, item.collider);
			
			Particles.spawnOnce("ItemRevealedParticles", spawned.gameObject);
			spawnedWorm = true;
		}
	}
}
