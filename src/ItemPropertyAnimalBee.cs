/*
 * Bee behaviour. A floating insect finds a hive once and hovers around it. When angry, it homes in
 * on a target, stings it within one unit and destroys itself. Dragging the bee sets agitation to
 * 1, which decays by 0.01 per update and speeds up the phase counters. Dead bees skip all of this,
 * including the shared update.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalBee:ItemPropertyAnimal{
	
	public ItemPropertyBeeHive hive;
	public float agitation;
	
	/// <summary>
	/// Phase angles in degrees, randomised in added so bees are out of step.
	/// </summary>
	public float xticks;
	public float yticks;
	
	public bool angry;
	
	public ItemPropertyAnimalBee(){}
	public override void added (){
		base.added ();
		
		xticks = UnityEngine.Random.Range(0f,10000f);
		yticks = UnityEngine.Random.Range(0f,10000f);
	}
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"hive"});
	}
	public override void update (){
		if(dead){
			return;
		}
		// The hive is searched only while none is known; if there are several hives, the last one
		// in allItems wins.
		if(hive == null){
			foreach(Item i in Item.allItems){
				if(i.hasProperty("BeeHive")){
					hive = i.getProperty ("BeeHive") as ItemPropertyBeeHive;
				}	
			}
		}
		Vector3 tempTarget=new Vector3();
		float distRange = 1 + agitation * 10;
		tempTarget.x = Mathf.Sin(xticks * Mathf.Deg2Rad) * distRange;
		tempTarget.y = Mathf.Cos(yticks * Mathf.Deg2Rad) * distRange;
		
		// Phase advance per update: 1 degree when calm, up to 11 (x) and 4 (y) at full agitation.
		xticks += 1 + agitation * 10;
		yticks += 1 + agitation * 3;
		
		if(item.dragging){
			agitation = 1;	
		}
		agitation-=0.01f;
		if(agitation<0){
			agitation = 0;	
		}
		
		base.update ();
		
		// A target is kept only while angry and is cleared on every update otherwise.
		if(angry){
			target = getTarget ();
		}
		
		if(!angry){
			target = null;	
		}
		
		state = stateHunting;
		if(target!=null){
			GameObjectTools.moveTowardsPoint(item.gameObject,target.transform.position,0.1f);
			
			// On contact the bee damages the target, spawns sting particles and destroys itself.
			if(Vector3.Distance(item.gameObject.transform.position, target.transform.position)<1){
				Item other = target.GetComponent("Item") as Item;
				
				other.damage(new ItemPropertyDamageSting());
				
				Particles.spawnOnce("Sting",target.gameObject);
				item.destroy();
				
			}
			
		}
		else if(hive!=null){
			
			hoverAround(hive.item.transform.position, 0.1f);
		}
	}
	
	public override void handleHit (Item other){
		
	}
	
	/// <summary>
	/// Ignores physics against every property.
	/// </summary>
	public override bool ignorePhysicsProperty (ItemProperty other){
		return true;
	}
	public override string modifyName (string name){
		if(dead){
			return "dead " + name;
		}
		return base.modifyName (name);
	}
	
	/// <summary>
	/// Floats while alive; dead bees fall.
	/// </summary>
	public override bool shouldFloat (){
		return !dead;	
	}
	
	public override bool canEat (Item i){
		return i.hasProperty("Player") || i.hasProperty("AnimalBoar");	
	}
}
