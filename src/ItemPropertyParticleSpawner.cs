/*
 * Spawns the named particle every frequency*50 ticks; for example, frequency 0.5 spawns on every
 * 26th tick.
 */
using UnityEngine;

public class ItemPropertyParticleSpawner : ItemProperty
{
	public string particleName;

	public int lastSpawned;

	public float frequency = 1f;

	public override void update()
	{
		this.lastSpawned++;
		if (this.lastSpawned > this.frequency * 50f)
		{
			this.lastSpawned = 0;
			Particles.spawnOnce(this.particleName, base.item.gameObject);
		}
	}

	public void addParticle(string _name, float _frequency)
	{
		this.particleName = _name;
		this.frequency = _frequency;
	}
}
