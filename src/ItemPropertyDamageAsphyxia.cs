/*
 * Asphyxia damage that records, on each unpaused update, whether severity rose since the last one.
 * While the player's breath is below full, its icon reads Drowning in slot 11; otherwise it reads
 * Short of Breath in slot 5.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageAsphyxia : ItemPropertyDamage
{
	public float oldSeverity = 0.0f;
	public bool rising = false;
	public ItemPropertyDamageAsphyxia ()
	{
	}
	public override string modifyName (string name)
	{
		return "Drowning " + name;
	}
	public override string displayName ()
	{
		return "Asphyxia";
	}
	public override void update ()
	{
		base.update ();
		if(!paused())
		{
			rising = severity > oldSeverity;
			oldSeverity = severity;
		}
	}
	public override string iconName ()
	{
		if(Player.current.breathing.breath < 1.0f)
		{
			return "Drowning";
		}
		return "Short of Breath";
	}
	public override int iconSlot ()
	{
		if(Player.current.breathing.breath < 1.0f)
		{
			return 11;
		}
		return 5;
	}
}
