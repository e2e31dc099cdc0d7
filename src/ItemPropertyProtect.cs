/*
 * Protection property that holds an animal reference and adds its field name to the list returned
 * by exceptFields.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyProtect : ItemProperty
{
	public ItemPropertyAnimal animal;
	public ItemPropertyProtect ()
	{
	}
	public override string[] exceptFields ()
	{
		return ArrayTools.concat(base.exceptFields(),new string[]{"animal"});
	}
	public override void update ()
	{
		if(Vector3.Distance(item.gameObject.transform.position,Player.current.transform.position) < 10.0f)
		{

		}
	}
}
