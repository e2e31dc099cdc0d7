/*
 * Chicken behaviour. The chicken wanders randomly until the environment reports a hunter. It then
 * shows "surprised" for 30 updates before fleeing with "running". The shared update runs first,
 * even when paused; movement happens only when unpaused and alive.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalChicken:ItemPropertyAnimal{
	/// <summary>
	/// Once found, the hunter is never cleared in this class, so the chicken keeps fleeing the same
	/// item; it is not saved.
	/// </summary>
	public Item hunter;
	public int surprisedTicks;
	public bool hasBeenDamaged;

	public ItemPropertyAnimalChicken(){}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"protect","hunter"});
	}
	
	public override string baseAnimalName (){
		return "chicken";
	}
	
	public override void update (){
		base.update ();
		
		if(paused()){
			return;
		}
		
		AnimalMovementWalk walk = movement as AnimalMovementWalk;
		walk.updateMovement();
		
		if(dead){
			return;
		}
		
		
		if(hunter == null){
			hunter = environment.getHunter();
		}
		
		if(hunter != null){
			// The chicken flees on the 31st update after spotting the hunter.
			surprisedTicks++;
			if(surprisedTicks > 30){
				emote("running");
				walk.walkAwayFromTarget(hunter);
			}
			else{
				emote("surprised");
			}
		}
		else{
			walk.walkRandomly(8);
		}
		
		if(dead){
			return;
		}
	}
	
	public override void added (){
		base.added ();
		item.gameObject.transform.localScale *=  UnityEngine.Random.Range(0.8f,1.2f); 
		
		AnimalMovementWalk w = new AnimalMovementWalk();	
		w.item = item;
		movement = w;
	}
	
	/// <summary>
	/// Collides only with the player; all other items pass through.
	/// </summary>
	public override bool ignorePhysics (Item other){
		//chickens run from the player. 
		if(other.hasProperty("Player")){
			return false;
		}
		return true;
	}
	
	public override void damaged (){
		hasBeenDamaged = true ;
	}
	
	public override bool canEat (Item i){
		return false;
	}
}
