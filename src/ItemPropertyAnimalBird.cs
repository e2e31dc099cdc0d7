/*
 * Bird behaviour. The bird picks random destinations within 20 units of the player on each axis,
 * at depth 10 to 15, and lifts them to at least 5 above the water line. It then flies toward each
 * one until near. While alive it chirps every 50–149 updates. At 100 damage it stops flying and
 * floating, and its death animation plays or stops depending on its speed.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalBird:ItemPropertyAnimal{
	
	public int nextChirp = UnityEngine.Random.Range(50,150);
	/// <summary>
	/// Zero means no destination yet; a magnitude of 0.1 or less forces a new pick.
	/// </summary>
	public Vector3 destination = new Vector3(0,0,0);
	
	public ItemPropertyAnimalBird(){}
	
	public override void added (){
		base.added ();
		AnimalMovementFly fly = new AnimalMovementFly();
		fly.item = item;
		movement = fly;
	}
	
	public override string baseAnimalName (){
		return baseName;
	}
	
	
	public override void update (){
		AnimalMovementFly fly = movement as AnimalMovementFly;
		// base.update runs even while paused; only the bird's own steering is skipped.
		base.update ();
		
		if(paused()){
			return;
		}
		
		nextChirp--;
		if(nextChirp<0 && !dead){
			Audio.playSound("bird_idle_**",item.gameObject);
			nextChirp = UnityEngine.Random.Range(50,150);
		}
		
		// Re-picks when unset or within 1 unit; for example, with a water level of 2, a picked y
		// of -10 is raised to 7.
		if(destination.magnitude <= 0.1f || Vector3.Distance(item.transform.position,destination)<1){
			destination = new Vector3(Player.current.transform.position.x + UnityEngine.Random.Range(-20f,20f), Player.current.transform.position.y + UnityEngine.Random.Range(-20f,20f), 10 + UnityEngine.Random.Range(0f,5f));
			if(destination.y<WaterController.current.levelFor(destination.x) + 5){
				destination.y = WaterController.current.levelFor(destination.x) + 5;
			}
		}
		
		Vector3 itempos = item.transform.position;
		
		// Below the water line plus 5, it retargets 5 units straight up to climb out.
		if(itempos.y < WaterController.current.levelFor(item.transform.position.x) + 5){
			//we're falling. 
			destination = item.transform.position + Vector3.up * 5;
		}
		
		// Flight stops at 100 damage, whatever the dead flag says.
		if(item.getDamage() < 100){
			fly.flyTowards(destination,0.1f);
			if(item.gameObject.animation["idle"]!=null){
				item.gameObject.animation.Play ("idle");
			}
		}
		else{
			if(item.gameObject.animation["death"]!=null){
				// The death animation plays while the bird moves faster than 1 and stops once it
				// is nearly still.
				if(item.lastVelocity.magnitude < 1){
					item.gameObject.animation.Stop();
				}
				else{
					item.gameObject.animation.Play("death");
				}
			}
		}
	}
	
	public override void handleCollision (UnityEngine.Collision c){
		// Any collision re-picks the destination at once, with the floor taken from the level's
		// single waterLevel plus 5.
		destination = new Vector3(Player.current.transform.position.x + UnityEngine.Random.Range(-20f,20f), Player.current.transform.position.y + UnityEngine.Random.Range(-20f,20f), 10 + UnityEngine.Random.Range(0f,5f));
		if(destination.y<Level.current.waterLevel + 5){
			destination.y = Level.current.waterLevel + 5;
		}
	}
	
	public override bool shouldFloat (){
		if(item.getDamage() >= 100){
			return false;
		}
		return true;	
	}
}
