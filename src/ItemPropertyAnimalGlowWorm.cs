/*
 * Glow worm behaviour. A floating creature is pushed on each update by a force whose direction
 * cycles with two phase counters. Agitation from dragging enlarges the force and speeds the cycle.
 * A child glow emitter is created on add and on load, and it switches off when the item is dead or
 * behind z 0. Dead glow worms stop animating, and drag rises to 5 above speed 10.
 */
using System;
using UnityEngine;

public class ItemPropertyAnimalGlowWorm:ItemPropertyAnimal{
	public float agitation;
	
	public float xticks;
	public float yticks;
	
	public GameObject particles;
	
	public ItemPropertyAnimalGlowWorm(){}
	
	public override string[] exceptFields (){
		return ArrayTools.concat (base.exceptFields(), new string[]{"particles"});
	}
	
	public override void added (){
		base.added ();		
		xticks = UnityEngine.Random.Range(0f,10000f);
		yticks = UnityEngine.Random.Range(0f,10000f);
	}
	
	public override void addedOrUnserialized (){
		base.addedOrUnserialized ();
		// Clones GlowWormParticles, parents it at the item's origin and resets the cached access
		// after the hierarchy changes.
		particles = GameObject.Instantiate(GameObject.Find("GlowWormParticles")) as GameObject;
		particles.transform.parent = item.transform;
		particles.transform.localPosition = Vector3.zero;
		CachedAccess.reset(item.gameObject);
	}
	
	public override void update (){
		base.update ();
		
		if(particles!=null){
			Vector3 pos = item.transform.position;
			if(pos.z < 0 || item.dead()){
				particles.particleEmitter.emit = false;
			}
			else{
				particles.particleEmitter.emit = true;
			}
		}
		
		if(dead){
			item.animation.Stop();
			return;
		}
		if(item.rigidbody.velocity.magnitude>10){
			item.definition.drag = 5;
		}
		else{
			item.definition.drag = 1;
		}
		
		Vector3 tempTarget=new Vector3();
		// The force has a magnitude from 1 up to 11 per axis; for example, when calm with xticks
		// 90 and yticks 0, it is (1, 1).
		float distRange = 1 + agitation * 10;
		tempTarget.x = Mathf.Sin(xticks * Mathf.Deg2Rad) * distRange;
		tempTarget.y = Mathf.Cos(yticks * Mathf.Deg2Rad) * distRange;
		
		item.gameObject.rigidbody.AddForce(tempTarget);
		
		
		// Phase advance per update: 1 degree when calm, up to 11 (x) and 4 (y) at full agitation.
		xticks += 1 + agitation * 10;
		yticks += 1 + agitation * 3;
		
		// Dragging sets agitation to 1, which decays to 0 over 100 updates.
		if(item.dragging){
			agitation = 1;	
		}
		agitation-=0.01f;
		if(agitation<0){
			agitation = 0;	
		}
	}
	
	public override void handleHit (Item other){
		
	}
	
	/// <summary>
	/// Takes part in physics with every property.
	/// </summary>
	public override bool ignorePhysicsProperty (ItemProperty other){
		return false;
	}
	public override string modifyName (string name){
		if(dead){
			return "dead " + name;
		}
		return base.modifyName (name);
	}
	
	public override bool shouldFloat (){
		// Floats while alive; dead glow worms fall.
		return !dead;	
	}
}
