/*
 * Bear behaviour. While not paused, the bear steps its walk movement and runs the shared animal
 * update. If alive, it then walks at its target or growls at nearby candidates. When added, it
 * locks rotation, attaches a protect property pointing back to itself, randomises its size and
 * creates its walk movement. Striking the player at speed inflicts bleeding, break and phobia
 * damage.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalBear:ItemPropertyAnimal{
	public ItemPropertyProtect protect;
	
	public bool hasBeenDamaged;
	
	public ItemPropertyAnimalBear(){}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"protect"});
	}
	
	public override string baseAnimalName (){
		return "bear";
	}
	
	public override void update (){
		if(paused()){
			return;
		}
		
		// Requires movement to be the AnimalMovementWalk created in added.
		AnimalMovementWalk walk = movement as AnimalMovementWalk;
		walk.updateMovement();
		
		base.update ();
		
		if(dead){
			return;
		}
		
		if(target!=null){
			walk.walkTowardsTarget(target);	
		}
		else{
			walk.growlAtTargets();
		}
	}
	
	public override void added (){
		base.added ();
		// Freezes all rotation axes so collisions cannot tip the bear over.
		item.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		ItemPropertyProtect prot = new ItemPropertyProtect();
		prot.animal = this;
		item.addProperty(prot);
		
		// Random scale between 0.8 and 1.2 of the prefab size.
		item.gameObject.transform.localScale *=  UnityEngine.Random.Range(0.8f,1.2f); 
		
		AnimalMovementWalk o = new AnimalMovementWalk();	
		o.item = item;
		movement = o;
	}
	
	public override void handleHit (Item other){
		//damage player if we hit them.
		if(other.GetComponent("Player")!=null && item.lastVelocity.magnitude>1){
			Player.current.item.damage(new ItemPropertyDamageBleeding());
			Player.current.item.damage(new ItemPropertyDamageBreak());
			Player.current.item.damage(new ItemPropertyDamagePhobia(),20);			
		}
		
		base.handleHit (other);
	}
	
	public override void damaged (){
		hasBeenDamaged = true;
	}
	
	public override bool canEat (Item i)
	{
		// Only the player counts as food, at any distance.
		return i.hasProperty("Player");
	}
}
