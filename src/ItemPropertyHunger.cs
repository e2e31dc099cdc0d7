/*
 * Hunger rises by 1 per update up to capacity, which is 2000 by default, and the developer F9 key
 * resets it. The item counts as hungry past a quarter of capacity (for example, 501 of 2000),
 * which prefixes its name and shows the icon filled at hunger/capacity.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyHunger : ItemProperty
{
	public float hunger = 0.0f;
	public float capacity = 2000.0f;
	public ItemPropertyHunger ()
	{
	}
	public override void update ()
	{
		hunger += 1.0f;
		if(hunger > capacity)
		{
			hunger = capacity;
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.F9))
		{
			hunger = 0.0f;
		}

	}
	public override string modifyName (string name)
	{
		if(isHungry())
		{
			return "hungry " + name;
		}
		return name;
	}
	public bool isHungry()
	{
		return hunger > capacity/4.0f;
	}
	public float hungerAmount()
	{
		return hunger/capacity;
	}
	public override bool showIcon ()
	{
		return isHungry();
	}
	public override float iconProgress ()
	{
		return hungerAmount();
	}
	public override int iconSlot ()
	{
		return 13;
	}
	public override string iconName ()
	{
		return "Hungry";
	}

}
