/*
 * Crab behaviour. While not paused, the crab steps its walk movement, wanders, bites the player
 * for 20 when close and then runs the shared update. It collides only with the player.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalCrab:ItemPropertyAnimal{
	public ItemPropertyProtect protect;
	
	public bool hasBeenDamaged;
	
	public ItemPropertyAnimalCrab(){}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"protect"});
	}
	
	public override string baseAnimalName (){
		return "crab";
	}
	
	public override void update (){
		if(paused()){
			return;
		}
		
		AnimalMovementWalk walk = movement as AnimalMovementWalk;
		walk.updateMovement();
		
		walk.walkRandomly(2);
		
		// damagePlayerIfClose skips dead crabs itself, so the bite can safely come before
		// base.update.
		damagePlayerIfClose(20);
		
		base.update ();
		
		if(dead){
			return;
		}
	}
	
	public override void added (){
		base.added ();
		
		item.gameObject.transform.localScale *=  UnityEngine.Random.Range(0.8f,1.2f); 
		
		AnimalMovementWalk o = new AnimalMovementWalk();	
		o.item = item;
		movement = o;
	}
	
	public override bool ignorePhysics (Item other){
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
