/*
 * Moves a bullet item by its velocity in ten 0.1 substeps per tick. Each substep looks for an
 * animal or explosive item within 2 units, excluding rifles and the player. A hit removes the
 * bullet, deals shot damage 1000 and bleeding 1, and shows impact particles. Touching a Block also
 * removes it with a plain impact.
 */
using UnityEngine;

public class ItemPropertyProjectile : ItemProperty
{
	public Vector3 velocity;

	public override void update()
	{
		this.item.definition.ignoreMouse = true;
		// Substeps keep fast bullets from skipping over the 2-unit check; the full velocity is
		// still covered each tick.
		for (int i = 0; i < 10; i++)
		{
			base.item.transform.position += this.velocity * 0.1f;
			foreach (Item other in Item.allItems)
			{
				if (!(other == this.item))
				{
					if ((other.hasProperty("Animal") || other.hasProperty("Explosive")) && !other.hasProperty("Rifle"))
					{
						if (!other.hasProperty("Player") && other.distanceTo(this.item) < 2f)
						{
							this.item._shouldRemove = true;
							ItemPropertyDamageShot shot = new ItemPropertyDamageShot();
							shot.severity = 1000f;
							other.damage(shot);
							ItemPropertyDamageBleeding bleeding = new ItemPropertyDamageBleeding();
							bleeding.severity = 1f;
							other.damage(bleeding);
							this.doImpact(other);
							return;
						}
					}
				}
			}
		}
	}

	public void doImpact(Item i)
	{
		if (i == null)
		{
			Particles.spawnOnce("BulletImpact", this.item.gameObject.transform.position);
			return;
		}
		Vector3 position = this.item.gameObject.transform.position;
		Vector3 targetPosition = i.gameObject.transform.position;
		// The impact shows halfway between bullet and target, with flesh particles for animals.
		position = (position + targetPosition) / 2f;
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
		if (c.gameObject.GetComponent("Block") != null)
		{
			this.item._shouldRemove = true;
			this.doImpact(null);
		}
	}
}
