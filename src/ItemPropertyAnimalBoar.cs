/*
 * Boar behaviour. While not paused, the boar steps its walk movement and runs the shared animal
 * update. If alive, it charges a living target with an "Attacking" emoticon, or growls at
 * candidates and shows "Looking" while growling. When added, it locks rotation, gets a protect
 * property and random size, and creates a walk movement. Hitting the player at speed inflicts
 * bleeding, break and phobia damage.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalBoar:ItemPropertyAnimal{
	public ItemPropertyProtect protect;
	
	public bool hasBeenDamaged;
	
	public ItemPropertyAnimalBoar(){}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"protect"});
	}
	
	public override string baseAnimalName (){
		return "boar";
	}
	
	public override void update (){
		if(paused()){
			return;
		}
		
		AnimalMovementWalk walk = movement as AnimalMovementWalk;
		walk.updateMovement();
		
		base.update ();
		
		if(dead){
			return;
		}
		
		if(target!=null){
			// A dead target is kept but ignored, so the boar neither charges nor growls while it
			// holds one.
			if(!target.dead()){
				emote("Attacking");
				walk.walkTowardsTarget(target);	
			}
		}
		else{
			walk.growlAtTargets();
			// growling is read after growlAtTargets, so the emoticon follows this update's result.
			if(walk.growling){
				emote("Looking");
			}
		}
	}
	
	public override void added (){
		base.added ();
		// Freezes rotation so the boar stays upright.
		item.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		ItemPropertyProtect prot = new ItemPropertyProtect();
		prot.animal = this;
		item.addProperty(prot);
		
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
		hasBeenDamaged = true ;
	}
	public override bool canEat (Item i)
	{
		return i.hasProperty("Player");
	}
}
