/*
 * Property that adds nothing of its own; its update only calls the base update.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDragNormal : ItemProperty
{
	public ItemPropertyDragNormal ()
	{
	}
	public override void update ()
	{
		base.update ();
	}
}
