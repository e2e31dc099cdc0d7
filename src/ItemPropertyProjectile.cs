using UnityEngine;

public class ItemPropertyProjectile : ItemProperty
{
	public Vector3 velocity;

	public override void update()
	{
		this.item.definition.ignoreMouse = true;
		// Moves in ten substeps of a tenth of velocity so fast bullets do not skip past targets.
		for (int i = 0; i < 10; i++)
		{
			base.item.transform.position += this.velocity * 0.1f;
			foreach (Item current in Item.allItems)
			{
				if (!(current == this.item))
				{
					// Hits animals and explosives but never rifles or the player.
					if ((current.hasProperty("Animal") || current.hasProperty("Explosive")) && !current.hasProperty("Rifle"))
					{
						if (!current.hasProperty("Player") && current.distanceTo(this.item) < 2f)
						{
							// Removes the bullet and returns after the first hit, so a bullet
							// damages one target.
							this.item._shouldRemove = true;
							ItemPropertyDamageShot itemPropertyDamageShot = new ItemPropertyDamageShot();
							itemPropertyDamageShot.severity = 1000f;
							current.damage(itemPropertyDamageShot);
							ItemPropertyDamageBleeding itemPropertyDamageBleeding = new ItemPropertyDamageBleeding();
							itemPropertyDamageBleeding.severity = 1f;
							current.damage(itemPropertyDamageBleeding);
							this.doImpact(current);
							return;
						}
					}
				}
			}
		}
	}

	public void doImpact(Item i)
	{
		// A null target means a wall hit; the effect spawns at the bullet.
		if (i == null)
		{
			Particles.spawnOnce("BulletImpact", this.item.gameObject.transform.position);
			return;
		}
		Vector3 position = this.item.gameObject.transform.position;
		Vector3 position2 = i.gameObject.transform.position;
		// The effect goes halfway between bullet and target.
		position = (position + position2) / 2f;
		if (i != null)
		{
			if (!i.hasProperty("Animal"))
			{
				Particles.spawnOnce("BulletImpact", position);
			}
			else
			{
				Particles.spawnOnce("BulletImpactFlesh", position);
			}
		}
		else
		{
			Particles.spawnOnce("BulletImpact", position);
		}
	}

	public override void handleCollision(Collision c)
	{
		// Any Block collision stops the bullet.
		if (c.gameObject.GetComponent("Block") != null)
		{
			this.item._shouldRemove = true;
			this.doImpact(null);
		}
	}
}
