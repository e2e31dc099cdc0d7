/*
 * Keeps bees around a hive and angers them when the hive is handled roughly. Each update plays
 * ambience and adds one bee every tenth tick while fewer than 20 exist. When the hive slows below
 * 5 after its last velocity exceeded 20, every bee becomes angry. Five bees are released once a
 * throw ends. emitBees spawns bees at the hive with a random push and links each one back to this
 * hive.
 */
using UnityEngine;
public class ItemPropertyBeeHive : ItemProperty {
	public bool hasBeenThrowing = false;
	private float lastYVelocity;
	public override void update() {
		Audio.setSoundPlaying("bees_ambience_**",item.gameObject,true);
		float yVelocity = item.gameObject.rigidbody.velocity.y;
		if(item.dragging) {
			item.definition.kinematic = false;
		}
		base.update();
		if(!item.inInventory()) {
			if(item.lastVelocity.magnitude>20) {
				if(item.rigidbody.velocity.magnitude<5) {
					Audio.playSound("bees_attack_**",item.gameObject);
					foreach(Item i in Item.allItems) {
						if(i.hasProperty("AnimalBee")) {
							ItemPropertyAnimalBee ipab = i.getProperty("AnimalBee") as ItemPropertyAnimalBee;
							ipab.angry = true;
						}
					}
				}
			}
		}
		lastYVelocity = yVelocity;
		// countBees scans every item, so the cap of 20 covers all bees in the world, not only this
		// hive's.
		if(countBees()<20&&ticks%10==0) {
			emitBees(1,false);
		}
		// The hive needs a Throwable property here, since its throwing flag drives the release
		// below.
		ItemPropertyThrowable ipt = (ItemPropertyThrowable)item.getProperty("Throwable");
		if(ipt.throwing) {
			hasBeenThrowing = true;
		}
		else {
			// hasBeenThrowing turns the end of a throw into a single event: five bees on the first
			// update after throwing stops.
			if(hasBeenThrowing) {
				hasBeenThrowing = false;
				emitBees(5,true);
			}
		}
	}
	public int countBees() {
		int beeCount = 0;
		foreach(Item i in Item.allItems) {
			if(i.hasProperty("AnimalBee")) {
				beeCount++;
			}
		}
		return beeCount;
	}
	public void emitBees(int amount,bool angry) {
		for(int i=0;i<amount;i++) {
			Item bee = Item.CreateItem("bee",item.transform.position.x,item.transform.position.y);
			ItemPropertyAnimalBee beeProp = (ItemPropertyAnimalBee)bee.getProperty("AnimalBee");
			// Only about half the bees get the given angry value; the rest keep whatever the bee
			// was created with.
			if(Random.Range(0,2)==0) {
				beeProp.angry = angry;
			}
			beeProp.hive = this;
			Vector3 emitVelocity = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),0);
			emitVelocity *= 1000;
			bee.gameObject.rigidbody.AddForce(emitVelocity);
			// Stops the new bee from colliding with the hive it spawns inside.
			GameObjectTools.IgnoreCollisionNotStupid(beeProp.item.gameObject.collider,item.gameObject.collider);
		}
	}
}
