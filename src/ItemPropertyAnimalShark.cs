/*
 * Moves a shark using swim movement. It roams to random points within 20 units of the player, and
 * the target height is capped so it stays submerged. When the player has spent time underwater,
 * the shark targets the player instead. Once the player is dead, the target becomes a point 20
 * units below them.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyAnimalShark : ItemPropertyAnimal
{
	public float bodyRotation = 0.0f;
	public Vector3 destination = new Vector3(0.0f,0.0f,0.0f);

	public ItemPropertyAnimalShark ()
	{
	}
	public override void added ()
	{
		base.added ();
		AnimalMovementSwim swimmove = new AnimalMovementSwim();
		swimmove.item = item;
		movement = swimmove;
	}
	public override void update ()
	{
		base.update ();
		AnimalMovementSwim swimmove = (movement as AnimalMovementSwim);
		swimmove.rotateSpeed = 0.05f;
		swimmove.rotateVector = Vector3.right * 90.0f;

		if(destination.magnitude < 0.0f || Vector3.Distance(item.transform.position,destination) < 1.0f)
		{
			destination = new Vector3(Player.current.transform.position.x + UnityEngine.Random.Range(-20.0f,20.0f),Player.current.transform.position.y + UnityEngine.Random.Range(-20.0f,20.0f),10.0f + UnityEngine.Random.Range(0.0f,0.0f));
			// Caps the target height at 2 units below the water level.
			if(destination.y > Level.current.waterLevel-2.0f)
			{
				destination.y = Level.current.waterLevel-2.0f;
			}
		}


		// While the player is underwater the shark chases them instead of its roaming target.
		if(Player.current.underwaterTime > 0.0f)
		{
			destination = Player.current.transform.position;
			damagePlayerIfClose(10000.0f);
			if(Player.current.dead())
			{
				destination = Player.current.transform.position + Vector3.down * 20.0f;
			}
		}
		// The swim runs after both target choices, so the chase target overrides the roaming one
		// on the same update.
		swimmove.swimTowards(destination,0.05f);

	}
	public override void lateUpdate ()
	{

	}
	public override void handleCollision(Collision c)
	{
	}
}
