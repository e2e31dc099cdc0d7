/*
 * Makes a worm creep. From tick 3, while it is alive, on the ground and not kinematic, its x
 * velocity is set to 0.1 and its animation is kept playing. A hit from an item moving faster than
 * 5 kills it, which stops the animation and prefixes its name with "dead".
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyAnimalWorm : ItemPropertyAnimal
{
	public ItemPropertyAnimalWorm ()
	{
	}
	public override void added ()
	{
		base.added();
	}
	public override void update ()
	{
		base.update ();
		dir = 0.001f;
		if(ticks == 2)
		{
			startx = item.transform.position.x;
			starty = item.transform.position.y;
		}
		if(ticks > 2)
		{
			startx += dir;
			if(!dead && item.standingOnGround() && !item.rigidbody.isKinematic)
			{

				// Velocity is a struct, so it is copied, its x is changed, and it is written back.
				var v = item.rigidbody.velocity;
				v.x = 0.1f;
				item.rigidbody.velocity = v;
			}
			if(dead)
			{
				item.gameObject.animation.Stop();
			}
			else if(!item.gameObject.animation.isPlaying)
			{
				item.gameObject.animation.Play();
			}
		}
	}
	public override void handleHit (Item other)
	{
		var speed = other.lastVelocity.magnitude;
		if(speed > 5.0f)
		{
			dead = true;
		}
	}
	public override bool ignorePhysicsProperty (ItemProperty other)
	{
		return false;
	}
	public override string modifyName (string name)
	{
		if(dead)
		{
			return "dead " + name;
		}
		return base.modifyName (name);
	}
}
