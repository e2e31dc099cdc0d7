/*
 * Tracks breath from 0 to 1, but not in the main menu or the modification screen. When more than
 * 0.3 of the item is underwater, breath drains by 0.0003 per update; otherwise it refills by 0.05.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyBreathing : ItemProperty
{
	public float breath = 0.0f;
	public ItemPropertyBreathing ()
	{
	}
	public override void update ()
	{
		if(MainMenu.inMainMenu)
		{
			return;
		}
		if(ModificationScreen.current != null)
		{
			return;
		}
		if(item.underWaterAmount() > 0.3f)
		{
			breath -= 0.0003f;
		}
		else
		{
			breath += 0.05f;
		}
		// Breath is clamped to 0 at the end of each update, so this fires only while an empty item
		// stays underwater; it then deals severity-10 asphyxia on every 100th tick.
		if(breath < 0.0f && ticks % 100 == 0)
		{
			var asphyxia = new ItemPropertyDamageAsphyxia();
			asphyxia.severity = 10.0f;
			item.damage(asphyxia);
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.LeftControl))
		{
			var asphyxia = new ItemPropertyDamageAsphyxia();
			asphyxia.severity = 1000.0f;
			item.damage(asphyxia);
		}
		breath = Tools.lockFloat(breath,0.0f,1.0f);
	}
	public override bool showIcon ()
	{
		return iconProgress() < 1.0f;
	}
	public override float iconProgress ()
	{
		return breath;
	}
	public override int iconSlot ()
	{
		return 11;
	}
	public override string iconName ()
	{
		return "Breath";
	}
}
