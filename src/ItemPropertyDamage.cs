/*
 * Base for damage kinds, where severity measures the damage and grows by the other severity when
 * applyDamage is called. On the player, severity falls by 1 per update while
 * Player.current.content() is true, and the property flags itself for removal once severity drops
 * below zero. The icon appears above severity 5 and fills at severity/100.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamage : ItemProperty
{
	public ItemPropertyAnimal animal;
	public string location;
	public bool treated = false;
	public float severity = 20.0f;
	public ItemPropertyDamage ()
	{
	}
	public override string[] exceptFields ()
	{
		return ArrayTools.concat(base.exceptFields(),new string[]{"display"});
	}
	public virtual float limpAmount()
	{
		return 0.0f;
	}
	public bool paused()
	{
		return GameManager.isPaused();
	}
	public override void update ()
	{
		if(item.hasProperty("Player") && Player.current.content())
		{
			severity-=1.0f;
			if(severity < 0.0f)
			{
				_shouldRemove = true;
			}
		}
	}
	public virtual void applyDamage(ItemPropertyDamage other)
	{
		severity += other.severity;
	}
	public override string modifyName (string name)
	{
		return name;
	}
	public virtual string displayName()
	{
		return string.Empty;
	}
	/// <summary>
	/// Appending location gives each body location its own type name, which iconName reuses.
	/// </summary>
	public override string getTypeName ()
	{
		return (this.GetType()).Name + location;
	}
	public override bool showIcon ()
	{
		return severity > 5.0f;
	}
	public override float iconProgress ()
	{
		return (severity / 100.0f);
	}
	public override string iconName ()
	{
		return getTypeName();
	}
}
