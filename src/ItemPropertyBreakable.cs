/*
 * Breaks an item into spawned pieces. On the update where ticks is 1, with containNearbyObjects
 * set, it swallows valid items within 2 units: it flags them for removal and records their names
 * in objects. breakUp spawns one item for each recorded name with a random push, then destroys
 * this item. hit either detaches up to three children as new items per call, breaking up once none
 * are left, or breaks up at once. update also spawns impact particles when a hard fall stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyBreakable : ItemProperty {
	public bool breakIntoChildPieces = false;
	public bool containNearbyObjects = false;
	public string[] objects = new string[]{};
	/// <summary>
	/// lastCollision is excepted along with the base fields.
	/// </summary>
	public override string[] exceptFields() {
		return ArrayTools.concat(base.exceptFields(),new string[]{"lastCollision"});
	}
	public override void added() {
	}
	public override void removed() {
	}
	/// <summary>
	/// Players, other breakables, growing things, ambient decorations and items whose names contain
	/// plank, driftwood or explosion_crate, in any case, are never swallowed.
	/// </summary>
	public bool validForContaining(Item i) {
		if(i.hasProperty("Player")) {
			return false;
		}
		if(i.hasProperty("Breakable")) {
			return false;
		}
		if(i.hasProperty("Grow")) {
			return false;
		}
		if(i.hasProperty("GrowChildren")) {
			return false;
		}
		if(i.hasProperty("AmbientWorld")) {
			return false;
		}
		if(i.name.ToLower().Contains("plank")) {
			return false;
		}
		if(i.name.ToLower().Contains("driftwood")) {
			return false;
		}
		if(i.name.ToLower().Contains("explosion_crate")) {
			return false;
		}
		return true;
	}
	public override void update() {
		if(ticks==1&&containNearbyObjects) {
			foreach(Item i in Item.allItems) {
				if(i!=null&&i!=item&&i.distanceTo(item)<2) {
					if(validForContaining(i)) {
						i._shouldRemove = true;
						objects = ArrayTools.concat(objects,new string[]{i.name});
					}
				}
			}
		}
		if(item.rigidbody==null) {
			return;
		}
		float yVelocity = item.gameObject.rigidbody.velocity.y;
		// Treats a fall as stopped when the previous y velocity was below -10 and the current one
		// is higher, for example -12 then -3. Dragged or stored items and a collision without a
		// collider are skipped.
		if(!item.isReallyDragging()&&!Inventory.containsItem(item)&&lastYVelocity<-10&&yVelocity>lastYVelocity&&lastCollision!=null&&lastCollision.collider!=null) {
			Particles.spawnOnce("ImpactParticles",lastCollision.transform.position);
		}
		lastYVelocity = yVelocity;
	}

	public UnityEngine.Collision lastCollision;
	private float lastYVelocity = 0;
	public override void handleCollision(UnityEngine.Collision c) {
		lastCollision = c;
	}
	public void hit() {
		if(breakIntoChildPieces) {
			List<GameObject> children = GameObjectTools.getChildrenList(item.gameObject);
			int c = 0;
			foreach(GameObject g in children) {
				g.transform.parent = null;
				CachedAccess.reset(g);
				Item newItem = Item.CreateItem(g);
				c++;
				// c is raised before the check, so the loop stops after the third child: at most
				// three pieces per hit.
				if(c>2) {
					break;
				}
			}
			// childCount is read after detaching, so breaking up happens only on the hit that
			// frees the last child.
			if(item.transform.childCount==0) {
				breakUp();
				if(item.definition.breakSound!=string.Empty) {
					Audio.playSound(item.definition.breakSound,item.gameObject);
				}
			}
		}
		else {
			breakUp();
		}
	}

	public void breakUp() {
		foreach(string sp in objects) {
			Item newItem = Item.CreateItem(sp,item.transform.position.x+Random.Range(-0.5f,0.5f),item.transform.position.y+Random.Range(-0.5f,0.5f));
			newItem.rigidbody.AddForce(Tools.randomBetweenVectors(-Vector3.one,Vector3.one)*15f,ForceMode.VelocityChange);
		}
		item.destroy();
	}
}
