/*
 * Break damage whose severity also serves as its limp amount. Names use three levels with
 * flesh-specific wording: level 2 above 100, level 1 above 50, otherwise level 0; for example,
 * severity 60 on flesh gives Sprained. Icons use lower cut-offs of 25 and 50, so severity 60
 * already shows Broken.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageBreak : ItemPropertyDamage
{
	public ItemPropertyDamageBreak ()
	{
	}
	public override void update ()
	{
		base.update();
	}
	public string getSeverityDescription(int level)
	{
		if(item.definition.material == "flesh")
		{
			if(level == 2)
			{
				return "Broken";
			}
			else if(level == 1)
			{
				return "Sprained";
			}
			else
			{
				return "Sore";
			}
		}
		else
		{
			if(level == 2)
			{
				return "Broken";
			}
			else if(level == 1)
			{
				return "Heavily Damaged";
			}
			else
			{
				return "Damaged";
			}
		}
	}
	public override string modifyName (string name)
	{
		// The location is joined directly after the description with no space, followed by a space
		// and the name.
		if(severity > 100.0f)
		{
			return getSeverityDescription(2) + location + " " + name;
		}
		else if(severity > 50.0f)
		{
			return getSeverityDescription(1) + location + " " + name;
		}
		return getSeverityDescription(0) + location + " " + name;
	}
	public override float limpAmount ()
	{
		return severity;
	}
	public override string iconName ()
	{
		if(severity < 25.0f)
		{
			return "Sore\n" + location;
		}
		else if(severity < 50.0f)
		{
			return "Sprained\n" + location;
		}
		else
		{
			return "Broken\n" + location;
		}
	}
	public override int iconSlot ()
	{
		if(severity < 25.0f)
		{
			return 16;
		}
		else if(severity < 50.0f)
		{
			return 16;
		}
		else
		{
			return 15;
		}
	}
}
