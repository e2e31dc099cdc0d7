using UnityEngine;

public class ItemPropertySail : ItemProperty
{
	public override void update()
	{
		float z = base.item.transform.eulerAngles.z;
		// sin of the z angle; only upright angles between 0° and 180° catch wind, up to six times
		// windModifier at 90°.
		float num = Mathf.Sin(z / 180f * 3.14159274f);
		// Computed but not used.
		float num2 = Mathf.Cos(z / 180f * 3.14159274f);
		if (num > 0f)
		{
			Level.current.addWindForce(base.item._rigidbody, base.item.definition.windModifier * num * 6f);
		}
	}
}
