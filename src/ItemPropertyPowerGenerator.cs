/*
 * Turns spin about z into power: the absolute angular velocity, 0 without a ConstructionJoint,
 * capped at 4.
 */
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
		float power = Mathf.Abs(base.item.rigidbody.angularVelocity.z);
		if (!base.item.hasProperty("ConstructionJoint"))
		{
			power = 0f;
		}
		if (power > 4f)
		{
			power = 4f;
		}
		this._currentPower = power;
		// An exponential average with 1% weight per tick: a steady 4 reaches about 2.5 after 100
		// ticks.
		this.averagePower = this.averagePower * 0.99f + power * 0.01f;
	}

	public float currentPower()
	{
		return this.averagePower;
	}
}
