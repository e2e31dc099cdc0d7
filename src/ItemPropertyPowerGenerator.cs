using UnityEngine;

public class ItemPropertyPowerGenerator : ItemProperty
{
	public float averagePower;

	public float _currentPower;

	public override void update()
	{
		if (base.item.rigidbody == null)
		{
			this.averagePower = 0f;
			return;
		}
		float z = base.item.rigidbody.angularVelocity.z;
		float num = Mathf.Abs(z);
		// Spinning only counts when the item is a joined construction part.
		if (!base.item.hasProperty("ConstructionJoint"))
		{
			num = 0f;
		}
		if (num > 4f)
		{
			num = 4f;
		}
		this._currentPower = num;
		// Moving average with a 1% weight per tick, so output builds and fades over a few hundred
		// ticks.
		this.averagePower = this.averagePower * 0.99f + num * 0.01f;
	}

	public float currentPower()
	{
		return this.averagePower;
	}
}
