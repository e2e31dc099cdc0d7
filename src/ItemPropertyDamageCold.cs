/*
 * Cold damage that, on the player, plays a cough at random on roughly one unpaused update in 200,
 * at least 50 ticks after the last cough. Label and slot thresholds differ: labels change at 25,
 * 50 and 80, while slots change at 25 and 66.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageCold : ItemPropertyDamage
{
	public int lastCough = 0;
	public ItemPropertyDamageCold ()
	{
	}
	public override void update ()
	{
		base.update ();
		if(!paused() && item.hasProperty("Player") && UnityEngine.Random.Range(0,200) == 25 && ticks-lastCough>50)
		{
			lastCough = ticks;
			Audio.playSound("player_cough_**",item.gameObject);
		}
	}
	public override string iconName ()
	{
		if(severity < 25.0f)
		{
			return "Sniffling\nNose";
		}
		else if(severity < 50.0f)
		{
			return "Sore Throat";
		}
		else if(severity < 80.0f)
		{
			return "Fever";
		}
		else
		{
			return "Pneumonia";
		}
	}
	public override int iconSlot ()
	{
		if(severity < 25.0f)
		{
			return 2;
		}
		else if(severity < 66.0f)
		{
			return 3;
		}
		else
		{
			return 24;
		}
	}
}
