/*
 * Shared behaviour for every animal item. When attached, it adds hunger, thirst and temperature
 * properties to the same item. On each update it resets draggability, steps the behaviour
 * environment, positions any emoticon, plays an idle sound from time to time and decides death.
 * Death comes from the summed severity of the item's damage properties exceeding health, or from
 * poison draining health below zero. Subclasses provide a sound prefix, a movement object and
 * their own update, which calls this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPropertyAnimal:ItemProperty{
	
	/// <summary>
	/// Anchor position; the fish subclass records it on its second tick and builds its swim bounds
	/// around it.
	/// </summary>
	public float startx;
	public float starty;
	
	public bool dead;
	public int state;
	
	/// <summary>
	/// The fish subclass sets this to +0.01 or -0.01 from the side a block collision comes from.
	/// </summary>
	public float dir=0.01f;
	
	public ItemPropertyHunger hunger;
	public ItemPropertyThirst thirst;
	public ItemPropertyTemperature temperature;
	/// <summary>
	/// Threshold for total damage severity; poison lowers it by one per update, so it can go below
	/// zero.
	/// </summary>
	public int health=100;
	
	public Item target;
	
	/// <summary>
	/// Counts updates until the next idle sound; it starts at 0, so the first update plays one at
	/// once.
	/// </summary>
	public int nextRandomIdle;
	
	public AnimalMovement movement;
	
	public List<ItemPropertyDamage> Injuries = new List<ItemPropertyDamage>();
	
	public AnimalBehaviourEnvironment environment;
	
	public Emoticon emoticon;
	
	public string baseName=string.Empty;
	
	/// <summary>
	/// Random offset added to the hover point; it is replaced each time the item gets close, so
	/// hovering drifts between nearby spots.
	/// </summary>
	public Vector3 hoverOffset = Vector3.zero;
	
	public bool draggableWhenAlive;
	
	public int lastDamaged;
	
	public ItemPropertyAnimal(){
		environment = new AnimalBehaviourEnvironment();
		environment.animal = this;
	}
	
	public static int stateNormal=1;
	public static int stateHunting=2;
	public static int stateMoving=3;
	public static int stateFleeing=4;
	public static int stateDead=5;
	
	/// <summary>
	/// Relinks movement and environment to this item; movement stays null until a subclass's added
	/// assigns it.
	/// </summary>
	public override void addedOrUnserialized(){
		if(movement!=null){
			movement.item = item;
		}
		environment.animal = this;
	}
	
	public bool paused(){
		return ModificationScreen.current != null;
	}
	
	/// <summary>
	/// Prefix for sound names such as "&lt;name&gt;_idle_**"; empty in the base class.
	/// </summary>
	public virtual string baseAnimalName(){
		return string.Empty;
	}

	public override void deserialized (){
		if(movement!=null){
			movement.item = item;
		}
		environment.animal = this;
	}
	
	public override void added (){
		hunger = new ItemPropertyHunger();
		item.addProperty(hunger);
		thirst = new ItemPropertyThirst();
		item.addProperty(thirst);
		temperature = new ItemPropertyTemperature();
		item.addProperty(temperature);
		
		// A definition without a drag sound gets one built from the animal name, e.g.
		// "bear_drag_**".
		if(item.definition.dragSound == string.Empty){
			item.definition.dragSound = baseAnimalName() + "_drag_**";
		}
	}
	
	/// <summary>
	/// Names listed here are left out of saved data.
	/// </summary>
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"target","emoticon"});
	}
	
	public override void update (){
		// Only dead animals, or ones flagged draggableWhenAlive, can be dragged; this is rewritten
		// on every update.
		if(dead || draggableWhenAlive){
			item.definition.draggable = true;
		}
		else{
			item.definition.draggable = false;
		}
		
		environment.animal = this;
		environment.update();

		updateEmoticon();
		
		
		item.definition.windModifier = 0;
		item.definition.driftMultiplier = 0;
		
		// Idle sound every 100–149 updates, because Unity's integer Random.Range excludes the
		// upper bound.
		nextRandomIdle--;
		if(nextRandomIdle < 0){
			nextRandomIdle = UnityEngine.Random.Range(100,150);
			Audio.playSound(baseAnimalName() + "_idle_**",item.gameObject);
		}
		
		base.update ();
		
		// Sums severity over all damage properties; for example, wounds of 60 and 50 give 110,
		// which beats the default health of 100.
		float damage = 0;
		foreach(ItemProperty p in item.properties){
			if(p is ItemPropertyDamage){
				ItemPropertyDamage d = (ItemPropertyDamage)p;
				damage += d.severity;
			}
		}
		
		if(damage > health){
			// The death sound plays only on the change to dead.
			if(!dead)
				Audio.playSound(baseAnimalName() + "_die_**",item.gameObject);
			
			dead = true;
		}
		
		// Poison drains one health per update, so from 100 the animal dies on the 101st poisoned
		// update unless damage kills it first.
		if(item.hasProperty("Poisoned")){
			health -= 1;
			if(health < 0){
				dead = true;
			}
		}
		// A hunting animal with no target asks the environment for one; a null result is retried
		// next update.
		if(state == stateHunting && target==null){
			target = getTarget();
		}
	}
	
	public override bool ignorePhysics (Item other){
		if(other.hasProperty("Player")){
			return false;
		}
		return other.definition.ignoreCollisionWithPlayer;	
	}
	
	/// <summary>
	/// Only the first contact is examined, and only items with a rigidbody take impact damage.
	/// </summary>
	public override void handleCollision (UnityEngine.Collision c){
		foreach(ContactPoint cp in c.contacts){
			if(item.gameObject.rigidbody!=null){
				ItemPropertyDamage d = getDamageFromContact(cp,item.lastVelocity);
				if(d!=null){
					item.damage(d);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Bites the player when within one unit, with vertical distance counted at half weight, and at
	/// most once every 21 ticks; for example, an offset of (0.5, 1.6) counts as 0.94 and bites.
	/// </summary>
	public void damagePlayerIfClose(float damage){
		if(dead){
			return;
		}
		
		Vector3 pos = item.transform.position - Player.current.transform.position;
		pos.y = pos.y / 2;
		
		if(pos.magnitude < 1 && ticks - lastDamaged > 20){
			Player.current.item.damage(new ItemPropertyDamageBleeding(),damage);
			lastDamaged = ticks;
		}	
	}
	
	public ItemPropertyDamage getDamageFromContact(ContactPoint cp, Vector3 velocity){
		ItemPropertyDamageBreak d = new ItemPropertyDamageBreak();
		
		// Severity is half the absolute vertical speed, so falls slower than 30 units/s do
		// nothing.
		d.severity = Mathf.Abs(item.lastVelocity.y / 2);
		
		if(d.severity < 15){
			return null;
		}
		
		Vector3 contactPoint = cp.point - item.transform.position;
		
		// The region comes from the contact offset: y below 1 is Foot, above 2 is Head, otherwise
		// an x beyond ±1 is Hand, else Chest; for example, (1.5, 1.2) gives Hand.
		if(contactPoint.y < 1){
			//foot
			d.location = "Foot";
		}
		else if(contactPoint.y > 2){
			//head
			d.location = "Head";
		}
		else if(contactPoint.x < -1 || contactPoint.x > 1){
			d.location = "Hand";
		}
		else{
			d.location = "Chest";
		}
		return d;
	}
	
	public override string modifyName(string name){
		if(dead){
			return "Dead " + base.modifyName(name);
		}
		return base.modifyName (name);
	}
	
	public Item getTarget(){
		return environment.getTarget();
	}
	
	
	public bool markedForEating(Item i){
		return false;
	}
	
	/// <summary>
	/// The default diet is worms within 30 units; subclasses replace it entirely.
	/// </summary>
	public virtual bool canEat(Item i){
		if(Vector3.Distance(i.gameObject.transform.position,item.gameObject.transform.position)>30){
			return false;
		}
		return i.hasProperty("AnimalWorm");
	}
	
	public void hoverAround(Vector3 target,float speed){
		GameObjectTools.moveTowardsPoint(item.gameObject,target + hoverOffset,speed);
		// Once within ten steps of the goal, a new offset is picked from a ±1 box in XY scaled by
		// 1 to 4.
		if(Vector3.Distance(item.gameObject.transform.position,target + hoverOffset)<speed*10)
		{
			hoverOffset = new Vector3(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f),0);
			hoverOffset *= UnityEngine.Random.Range(1f,4f);
		}
	}
	
	public void updateEmoticon(){
		if(emoticon!=null){
			emoticon.gameObject.transform.position = item.transform.position +Vector3.up * 2;
			if(dead){
				// A dead animal's emoticon is moved far away instead of being destroyed.
				emoticon.gameObject.transform.position += Vector3.up * 10000;
			}
		}
	}
	
	public void emote(string name){
		if(emoticon == null){
			emoticon = Emoticon.create(name);
		}
		else if(emoticon.name != name){
			emoticon.destroy();
			emoticon = Emoticon.create(name);	
		}
	}
	
	/// <summary>
	/// Scans all items on each call.
	/// </summary>
	public static List<ItemPropertyAnimal> allAnimals(){
		List<ItemPropertyAnimal> r = new List<ItemPropertyAnimal>();
		foreach(Item i in Item.allItems){
			if(i.hasProperty("Animal")){
				r.Add(i.getProperty ("Animal") as ItemPropertyAnimal);
			}
		}
		return r;
	}
	
	public override void removed (){
		if(emoticon!=null){
			emoticon.destroy();
		}
	}
}
