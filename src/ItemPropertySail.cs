/*
 * Adds wind force scaled by the sine of z rotation, only when positive; 90 degrees gives full
 * strength.
 */
using UnityEngine;

public class ItemPropertySail : ItemProperty
{
	public override void update()
	{
		float z = base.item.transform.eulerAngles.z;
		float sine = Mathf.Sin(z / 180f * Mathf.PI);
		if (sine > 0f)
		{
			Level.current.addWindForce(base.item._rigidbody, base.item.definition.windModifier * sine * 6f);
		}
	}
}
