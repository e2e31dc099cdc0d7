/*
 * Makes an insect wander near the player. When added, it installs a fly movement. On each update
 * it picks a new random target if it has none or is within 1 unit of the current one, then flies
 * toward it.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyAnimalInsect : ItemPropertyAnimal
{
	public bool flies = false;
	public Vector3 destination = new Vector3(0.0f,0.0f,0.0f);

	public ItemPropertyAnimalInsect ()
	{
	}
	public override void added ()
	{
		AnimalMovementFly flymove = new AnimalMovementFly();
		flymove.item = item;
		movement = flymove;
	}
	public override void update ()
	{
		AnimalMovementFly flymove = (movement as AnimalMovementFly);
		if(destination.magnitude <= 0.1f || Vector3.Distance(item.transform.position,destination) < 1.0f)
		{
			destination = new Vector3(Player.current.transform.position.x + UnityEngine.Random.Range(-20.0f,20.0f),Player.current.transform.position.y + UnityEngine.Random.Range(-20.0f,20.0f),10.0f + UnityEngine.Random.Range(0.0f,5.0f));
			// Keeps the target at least 5 units above the water level, so insects stay in the air.
			if(destination.y < Level.current.waterLevel + 5.0f)
			{
				destination.y = Level.current.waterLevel + 5.0f;
			}
		}
		flymove.flyTowards(destination,0.01f);
	}
	public override bool shouldFloat ()
	{
		return flies;
	}
}
