/*
 * Fish behaviour. On its second tick a fish records its position and derives a normal swim box and
 * a wider "scared" box around it. It then picks random points in the box, turns toward each with a
 * slerp and swims to it. A player splash sends it to a point in the scared box at higher speed,
 * and a hungry fish targets submerged worms. A bubble emitter follows it, and its alpha fades with
 * depth.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalFish:ItemPropertyAnimal{
	public Vector3 waterBoundsMinScared;
	public Vector3 waterBoundsMaxScared;
	
	public Vector3 waterBoundsMin;
	public Vector3 waterBoundsMax;
	public Vector3 nextPoint;
	
	public GameObject bubbleParticles;
	
	
	/// <summary>
	/// Random 0.4–1.2 per leg; swim speed is 0.05 times this.
	/// </summary>
	public float speedMult=1;
	/// <summary>
	/// Number of updates the turn slerp takes: 20–29 per normal leg, 5 when scared.
	/// </summary>
	public int switchDirectionTime=20;
	
	/// <summary>
	/// Updates since the leg began; the slerp fraction is this divided by switchDirectionTime.
	/// </summary>
	public int switchedDirection;
	
	public Quaternion oldRotation;
	
	public float animSpeed=1;
	public float nextAnimSpeedChange=1;
	
	public float dying = 1;
	
	
	public bool scared;
	
	public ItemPropertyAnimalFish(){}
	
	public override void added (){
		base.added ();		
		// Clones a scene object named BubbleParticles, which must exist.
		if(bubbleParticles==null){
			bubbleParticles = GameObject.Instantiate(GameObject.Find ("BubbleParticles")) as GameObject;
		}
	}
	
	public override void addedOrUnserialized (){
		// The emitter is not saved, so it is recreated after loading.
		if(bubbleParticles==null){
			bubbleParticles = GameObject.Instantiate(GameObject.Find ("BubbleParticles")) as GameObject;
		}
	}
	
	public override void removed (){
		base.removed ();
		GameObject.Destroy(bubbleParticles);
	}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"bubbleParticles"});
	}
	
	public override void update (){
		// Poison kills a fish at once, unlike the base class's gradual drain.
		if(item.hasProperty("Poisoned")){
			dead = true;
		}
		if(bubbleParticles!=null){
			bubbleParticles.transform.position = item.transform.position; 
			if(dead || CraftingScreen.current != null){
				bubbleParticles.particleEmitter.emit = false;
			}
			else{
				bubbleParticles.particleEmitter.emit = true;
			}
		}
		
		base.update ();
		
		// Alpha falls with depth: z 10 is opaque, z 15 half, z 20 transparent.
		GameObjectTools.setAlpha(item.gameObject,1-(item.gameObject.transform.position.z - 10)/10);
		
		if(!dead && item!=null && target!=null && !scared){
			nextPoint = target.transform.position;	
		}
		
		// Seeks food only when hunger is above 0.2, and drops any target the environment no longer
		// rates edible.
		if(hunger.hungerAmount() > 0.2f && target==null){
			target = getTarget();	
		}
		if(target!=null && !environment.canEat(target)){
			target = null;
		}
		
		// For example, a start of (3, -4) gives a swim box of x -2..8, y -6..-4, z 12..15 and a
		// scared box of x -12..18, y -14..-4, z 15.
		if(ticks == 2){
			startx = item.transform.position.x;
			starty = item.transform.position.y;
			waterBoundsMin = new Vector3(startx - 5,starty - 2,12);
			waterBoundsMax = new Vector3(startx + 5,starty,15);
			waterBoundsMinScared = new Vector3(startx - 15,starty - 10,15);
			waterBoundsMaxScared = new Vector3(startx + 15,starty,15);
			nextPoint = getPointInBounds(waterBoundsMin,waterBoundsMax);
		}
		
		nextAnimSpeedChange--;
		if(nextAnimSpeedChange<0){
			nextAnimSpeedChange = UnityEngine.Random.Range(20,60);
			animSpeed = UnityEngine.Random.Range(0.5f,4);
		}
		
		// While parented with the crafting screen open, the fish takes 0.5 damage per update.
		if(item.gameObject.transform.parent!=null && CraftingScreen.current!=null){
			//if this fish is in an aquarium, just destroy it after a few days
			item.damage(new ItemPropertyDamage(),0.5f);
		}
		
		// Above 75 damage, speed scales down to zero at 100; for example, 85 gives
		// 1-(0.85-0.75)/0.25 = 0.6.
		float damageSpeedMultiplier = 1;
		if(item.getDamage() > 75){
			damageSpeedMultiplier = 1-((item.getDamage()/100 - 0.75f)/0.25f);
			if(damageSpeedMultiplier<0){
				damageSpeedMultiplier = 0;
			}
		}
		
		if(item.transform.parent!=null || dead)
			foreach(AnimationState s in item.animation){
				s.speed = animSpeed * damageSpeedMultiplier;	
			}
		
		
		if(item.gameObject.animation["swim"]){
			item.gameObject.animation.Play("swim");
		}
		
		
		// Steers only unparented, living fish after tick 2, once the bounds exist.
		if(item.transform.parent==null && !dead && ticks > 2){
			Quaternion startRotation = item.gameObject.transform.rotation;
			item.gameObject.transform.LookAt(nextPoint);
			item.gameObject.transform.Rotate(Vector3.up * 90);
			
			Quaternion targetRotation = item.gameObject.transform.rotation;
			
			// Blends from the leg's starting rotation toward facing nextPoint (LookAt plus 90°
			// about up) by the elapsed fraction of the turn time.
			item.gameObject.transform.rotation = Quaternion.Slerp(oldRotation,targetRotation,(float)switchedDirection/switchDirectionTime);
			
			//to iterate over all the rotation points, store a Quaternion and then use Quaternion.slerp(a,b,time);
			//where time is 0-1.
			
			float angle = 0;
			Vector3 axis;
			Vector3 axis2;
			startRotation.ToAngleAxis(out angle, out axis);
			targetRotation.ToAngleAxis(out angle, out axis2);
			
			switchedDirection+=1;
			
			float speed = 0.05f*speedMult;
			if(scared && target==null){
				speed = 0.15f;
			}
			
			// Swims when the rotation axes are within 5°, once the turn time has passed, or at any
			// time while scared.
			if(Vector3.Angle(axis,axis2) < 5 || switchedDirection > switchDirectionTime || scared){
				//only swim forwards once we're facing the next point.
				item.gameObject.transform.position = Vector3.MoveTowards(item.gameObject.transform.position, nextPoint,speed);
			}
			
			// Reaching a point ends a scared flight and picks a normal one; scared is cleared
			// first so switchToPoint uses normal settings.
			if(Vector3.Distance(nextPoint,item.gameObject.transform.position) < 0.1f){
				scared = false;
				switchToPoint(getPointInBounds(waterBoundsMin,waterBoundsMax));
			}
			
			WaterObject waterObj = Player.current.GetComponent("WaterObject") as WaterObject;
			// A splash within the last 4 ticks scares the fish only if it is not already scared.
			if(waterObj.lastSplashed < 4 && !scared){
				//the player just splashed and has scared the fish away.
				scared = true;
				switchToPoint(getPointInBounds(waterBoundsMinScared,waterBoundsMaxScared));
			}
		}
		
		foreach(Collision c in item.collisions.Values){
			if(c == null){
				continue; 
			}
			if(c.collider == null){
				continue;
			}
			if(c.gameObject == null){
				continue;
			}
			// Touching a Block sets dir from the sign of the first contact normal's x.
			if(c.gameObject.GetComponent("Block") != null){
				if(c.contacts[0].normal.x > 0){
					dir = 0.01f;
				}
				else{
					dir = -0.01f;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a new leg: records the current rotation as the slerp origin, resets the turn counter,
	/// and randomises speed and turn time, or uses fixed values when scared.
	/// </summary>
	public void switchToPoint(Vector3 dest){
		oldRotation = item.gameObject.transform.rotation;
		switchedDirection = 0;
		nextPoint = dest;
			speedMult = UnityEngine.Random.Range(0.4f,1.2f);
		switchDirectionTime = UnityEngine.Random.Range(20,30);
		
		if(scared){
			speedMult = 1;
			switchDirectionTime = 5;
		}
	}
	
	public override bool canEat (Item i){
		//eat only worms
		if(i.underWaterAmount()<0.2f){
			return false;
		}
		return i.hasProperty("AnimalWorm");
	}
	
	public Vector3 getPointInBounds(Vector3 a,Vector3 b){
		float x = UnityEngine.Random.Range(a.x,b.x);
		float y = UnityEngine.Random.Range(a.y,b.y);
		float z = UnityEngine.Random.Range(a.z,b.z);
		return new Vector3(x,y,z);
	}
	
	public override void handleHit (Item other){
		//no idea how fish handle hitting stuff. 
	}
	
	/// <summary>
	/// The name stays unchanged even when the fish is dead.
	/// </summary>
	public override string modifyName (string name){
		return name;
	}
}
