/*
 * Thirst rises by 1 per update up to capacity, which is 2000 by default, and the developer F10 key
 * resets it. The icon appears past half capacity (for example, above 1000) and fills at
 * thirst/capacity.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyThirst : ItemProperty
{
	public float thirst;
	public float capacity = 2000.0f;
	public ItemPropertyThirst ()
	{
	}
	public override void update ()
	{
		thirst += 1.0f;
		if(thirst > capacity)
		{
			thirst = capacity;
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.F10))
		{
			thirst = 0.0f;
		}
	}
	public float thirstAmount()
	{
		return thirst / capacity;
	}

	public override bool showIcon ()
	{
		return thirst > capacity/2.0f;
	}
	public override float iconProgress ()
	{
		return thirstAmount();
	}
	public override int iconSlot ()
	{
		return 12;
	}
	public override string iconName ()
	{
		return "Thirsty";
	}
}
