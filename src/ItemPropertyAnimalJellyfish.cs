/*
 * Runs the fish update, then sets the speed multiplier to 0.1, calls damagePlayerIfClose, and pins
 * every water bound's z to 10.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyAnimalJellyfish : ItemPropertyAnimalFish
{
	public ItemPropertyAnimalJellyfish ()
	{
	}
	public override void update ()
	{
		base.update ();
		speedMult = 0.1f;
		damagePlayerIfClose(10.0f);
		waterBoundsMin.z = 10.0f;
		waterBoundsMax.z = 10.0f;
		waterBoundsMinScared.z = 10.0f;
		waterBoundsMaxScared.z = 10.0f;
	}
}
