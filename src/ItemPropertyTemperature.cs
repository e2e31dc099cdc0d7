/*
 * Models an item's temperature in the range -1 to 1. On every tenth randTicks value it recomputes
 * a target from rain, the Level.ticks edges, wetness and nearby burning items. Each update, the
 * internal temperature eases 1% toward that target, and adding extraTemperature (lowered by hail)
 * gives the temperature, which is clamped. Below -0.5 it applies cold damage, above 0.5 burn
 * damage, and above 0.1 it dries the item.
 */
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyTemperature : ItemProperty
{
	public float temperature = 0.0f;
	public float internalTemperature = 0.0f;
	public float targetTemperature = 0.0f;
	public float extraTemperature = 0.0f;
	public ItemPropertyTemperature ()
	{
	}
	public void reset()
	{
		temperature = 0.0f;
		internalTemperature = 0.0f;
		targetTemperature = 0.0f;
		extraTemperature = 0.0f;
	}
	public void updateTargetTemperature()
	{
		extraTemperature *= 0.999f;
		targetTemperature = 0.0f;
		if(Level.raining())
		{
			targetTemperature = -0.1f;
		}
		// The first and last tenth of Level.ticks lower the target by 0.05.
		if(Level.ticks < 0.1f || Level.ticks > 0.9f)
		{
			targetTemperature -= 0.05f;
		}
		ItemPropertyWetness wet = item.getProperty("Wetness") as ItemPropertyWetness;
		if(wet != null && wet.wetness > 0.0f)
		{
			targetTemperature -= wet.wetness / 5.0f;
		}
		foreach(var i in Item.allItems)
		{
			if(i == null || item == null)
			{
				continue;
			}
			float distance = Vector3.Distance(i.transform.position,item.transform.position);
			if(distance < 5.0f)
			{
				if(i.hasProperty("OnFire"))
				{
					// A burning item within 5 units adds up to 0.3, scaled by how close it is; at
					// 2.5 units, for example, it adds 0.15. Each such item also shrinks
					// extraTemperature.
					targetTemperature += 0.3f * (1.0f-(distance/5.0f));
					extraTemperature *= 0.99f;
				}
			}
		}
		if(item.hasProperty("Player"))
		{
		}
	}
	public override void update ()
	{
		if(randTicks % 10 == 0)
		{
			updateTargetTemperature();
		}

		extraTemperature = Mathf.Clamp(extraTemperature,-1.0f,1.0f);

		// This is exponential smoothing: with a steady target of 0.3 starting from 0, the internal
		// temperature reaches about 0.1 after 40 updates.
		internalTemperature = internalTemperature * 0.99f + targetTemperature * 0.01f;
		temperature = internalTemperature + extraTemperature;
		temperature = Mathf.Clamp(temperature,-1.0f,1.0f);

		if(item.hasProperty("Player"))
		{
		}

		if(temperature < -0.5f)
		{
			// Cold is scaled far lower than burns here: at -1 the second argument is 0.004, versus
			// 0.2 for burns at 1.
			item.damage(new ItemPropertyDamageCold(),(Mathf.Abs(temperature)/250.0f));
		}
		if(temperature > 0.5f)
		{
			item.damage(new ItemPropertyDamageBurned(),(Mathf.Abs(temperature)/5.0f));
		}
		if(hotDisplay() > 0.1f)
		{
			(item.getProperty("Wetness") as ItemPropertyWetness).wetness-=0.01f;
		}

	}
	public float coldDisplay()
	{
		if(temperature < 0.0f)
		{
			return -temperature;
		}
		return 0.0f;
	}
	public float hotDisplay()
	{
		if(temperature > 0.0f)
		{
			return temperature;
		}
		return 0.0f;
	}
	public override bool showIcon ()
	{
		return coldDisplay() > 0.1f || hotDisplay() > 0.1f;
	}
	public override float iconProgress ()
	{
		return Mathf.Max(hotDisplay(),coldDisplay());
	}
	public override string iconName ()
	{
		if(hotDisplay() > 0.0f)
		{
			if(hotDisplay() < 0.3f)
			{
				return "Warm";
			}
			else if(hotDisplay() < 0.6f)
			{
				return "Hot";
			}
			else
			{
				return "Boiling\nHot";
			}
		}
		else
		{
			if(coldDisplay() < 0.3f)
			{
				return "Chilly";
			}
			else if(coldDisplay() < 0.6f)
			{
				return "Cold";
			}
			else
			{
				return "Freezing";
			}
		}
	}
	public override int iconSlot ()
	{
		if(hotDisplay() > 0.0f)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	public void handleHail()
	{
		extraTemperature -= 0.2f;
	}
}
