/*
 * Burns an item each tick. A fire amount grows or decays, and it drives the fire, smoke and
 * smouldering emitters and a light. Nearby wet items lose wetness and get heat, and flammable
 * items it touches catch fire. The emitters and light are created in addedOrUnserialized and
 * destroyed in removed. The fire ends through _shouldRemove when the amount drops below zero, when
 * the item sinks under the water level, or when char damage passes 100.
 */
using System;
using UnityEngine;

public class ItemPropertyOnFire : ItemProperty
{
	private GameObject light;

	private Particles smokeParticles;

	private Particles smoulderingParticles;

	private Particles particles;

	/// <summary>
	/// Fire strength, capped at 1; below 0.2 it dies out, from 0.2 upward it grows.
	/// </summary>
	public float amount = 0.1f;

	public override void addedOrUnserialized()
	{
		this.particles = Particles.create("FireParticles", base.item.gameObject);
		this.particles.positionOffset = Vector3.back;
		this.smokeParticles = Particles.create("SmokeParticles", base.item.gameObject);
		this.smoulderingParticles = Particles.create("SmoulderingParticles", base.item.gameObject);
		this.light = UnityEngine.Object.Instantiate(GameObject.Find("FireLight")) as GameObject;
	}

	public override void removed()
	{
		if (this.particles != null)
		{
			this.particles.destroy();
		}
		if (this.smokeParticles != null)
		{
			this.smokeParticles.destroy();
		}
		if (this.smoulderingParticles != null)
		{
			this.smoulderingParticles.destroy();
		}
		UnityEngine.Object.Destroy(this.light);
	}

	public override void update()
	{
		if (!base.item.hasProperty("Campfire"))
		{
			base.item.addProperty(new ItemPropertyCampfire());
		}
		// 0.2 is the tipping point. A spread fire starting at 0.002 loses 0.001 per tick and ends
		// after about 3 ticks unless more contact raises it. A fire at 0.25 climbs to 1 in about
		// 750 ticks.
		if (this.amount < 0.2f)
		{
			this.amount -= 0.001f;
		}
		else
		{
			this.amount += 0.001f;
		}
		if (this.amount > 1f)
		{
			this.amount = 1f;
		}
		if (this.amount < 0f)
		{
			this._shouldRemove = true;
		}
		Bounds bounds = CachedBounds.getBounds(base.item.gameObject);
		Vector3 size = bounds.max - bounds.min;
		if (this.particles != null)
		{
			// Jitters the emitter within a quarter of the item's bounds each tick, one unit along
			// -z.
			this.particles.positionOffset = Tools.randomBetweenVectors(-size / 4f, size / 4f) + Vector3.back;
		}
		if (base.item.name.IndexOf("tree") != -1)
		{
			this.particles.positionOffset = GameObjectTools.getRandomChild(base.item.gameObject).transform.position - base.item.transform.position;
		}
		if (this.smoulderingParticles != null)
		{
			this.smoulderingParticles.positionOffset = this.particles.positionOffset;
		}
		if (this.particles != null)
		{
			// Maps amount 0..1 to frequency 0.2..0.5; smouldering reaches full frequency from
			// amount 0.2.
			this.particles.frequency = Interpolation.linearRangeClamp(0f, 1f, 0.2f, 0.5f, this.amount);
			this.smokeParticles.frequency = this.particles.frequency;
			this.smoulderingParticles.frequency = Interpolation.clamp(this.amount * 5f, 0f, 1f);
			if (base.item.transform.position.z < 7f)
			{
				this.particles.size = 0.5f;
				this.smoulderingParticles.size = 0.5f;
				this.smokeParticles.size = 0.5f;
			}
			else
			{
				this.particles.size = 1f;
				this.smoulderingParticles.size = 1f;
				this.smokeParticles.size = 1f;
			}
		}
		Audio.setSoundPlaying("fire_ambience_**", base.item.gameObject, true);
		if (this.light != null)
		{
			this.light.transform.position = base.item.transform.position + Vector3.back * 4f;
		}
		// Only items within 3 units that have a Wetness property are affected: wetness drops by
		// 0.01 and every property gets applyHeat(distance/3), e.g. 0.5 at 1.5 units.
		foreach (Item other in Item.allItems)
		{
			if (!(other == null))
			{
				if (!(this == null))
				{
					float distance = Vector3.Distance(other.gameObject.transform.position, base.item.gameObject.transform.position);
					if (distance < 3f && other.hasProperty("Wetness"))
					{
						ItemPropertyWetness wetness = other.getProperty("Wetness") as ItemPropertyWetness;
						wetness.wetness -= 0.01f;
						foreach (ItemProperty property in other.properties)
						{
							property.applyHeat(distance / 3f);
						}
					}
				}
			}
		}
		if (base.item.gameObject.transform.position.y < Level.current.waterLevel)
		{
			this._shouldRemove = true;
		}
		// Spreading needs an amount over 0.5 and more than 10 ticks. Touched flammable items not
		// in a slot either get a new 0.002 fire or add 0.002 to an existing one.
		if (this.amount > 0.5 && base.ticks > 10)
		{
			foreach (Collision collision in base.item.collisions.Values)
			{
				if (collision != null && collision.collider != null && collision.gameObject != null && collision.gameObject.GetComponent("Item") != null)
				{
					Item item = collision.gameObject.GetComponent("Item") as Item;
					if (item.slot == null && item.hasProperty("Flammable"))
					{
						if (!item.hasProperty("ItemPropertyOnFire"))
						{
							ItemPropertyOnFire fire = new ItemPropertyOnFire();
							fire.amount = 0.002f;
							item.addProperty(fire);
						}
						else
						{
							ItemPropertyOnFire fire = item.getProperty("OnFire") as ItemPropertyOnFire;
							fire.amount += 0.002f;
						}
					}
				}
			}
		}
		ItemPropertyFlammable flammable = this.item.getProperty("Flammable") as ItemPropertyFlammable;
		if (flammable != null)
		{
			// The char step per tick is inversely proportional to fireLife. When severity passes
			// 100 the fire ends, and the item also ends if it is destroyedByFire.
			this.item.damage(new ItemPropertyDamageCharred(), 1f / (flammable.fireLife * 50f));
			ItemPropertyDamageCharred charred = this.item.getProperty("DamageCharred") as ItemPropertyDamageCharred;
			if (charred != null && charred.severity > 100f)
			{
				if (flammable.destroyedByFire)
				{
					this.item._shouldRemove = true;
				}
				this._shouldRemove = true;
			}
		}
		this.updateFireplace();
	}

	/// <summary>
	/// Only for parented items: each kinematic Construction item named fireplacetop moves the smoke
	/// and smouldering emitters to its smokenode, so with several of them the last one in allItems
	/// wins.
	/// </summary>
	public void updateFireplace()
	{
		if (base.item.transform.parent != null)
		{
			foreach (Item other in Item.allItems)
			{
				if (other.name.Contains("fireplacetop") && this.validChimney(other))
				{
					Vector3 smokeNode = GameObjectTools.findChild(other.gameObject, "smokenode").transform.position;
					if (this.smokeParticles != null)
					{
						this.smokeParticles.positionOffset = smokeNode - base.item.transform.position;
						this.smoulderingParticles.positionOffset = smokeNode - base.item.transform.position;
					}
				}
			}
		}
	}

	public bool validChimney(Item i)
	{
		if (!i.hasProperty("Construction"))
		{
			return false;
		}
		if (!i.kinematic())
		{
			return false;
		}
		
		return true;
	}

	public override string modifyName(string name)
	{
		return name + " on fire";
	}
}
