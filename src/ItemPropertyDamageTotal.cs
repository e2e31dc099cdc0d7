/*
 * Copies Player.current.getDamage() into damage on each update, but only for items that have an
 * Animal property. The Passing Out icon shows above 50 and fills at damage/100.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageTotal : ItemProperty
{
	public float damage = 0.0f;
	public ItemPropertyDamageTotal ()
	{
	}
	public override void update ()
	{
		ItemPropertyAnimal animal = item.getProperty("Animal") as ItemPropertyAnimal;
		if(animal == null)
		{
			Debug.Log("null animal");
			return;
		}

		damage = Player.current.getDamage();
	}
	public override string iconName ()
	{
		return "Passing Out";
	}
	public override bool showIcon ()
	{
		return damage > 50.0f;
	}
	public override float iconProgress ()
	{
		return damage / 100.0f;
	}
	public override int iconSlot ()
	{
		return 28;
	}
}
