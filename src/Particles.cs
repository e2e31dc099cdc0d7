/*
 * Runs particle effects that are copies of template objects found in the scene by name. A template
 * X can have numbered companions X1 to X9, which are created and spawned along with it. create
 * clones a template and tracks it in allParticles. Each frame, the static update moves every copy
 * relative to its parent and scales legacy emitters by the group root's frequency and size. It
 * also destroys copies that are orphaned or whose fade has run out. spawnOnce instead bursts the
 * templates in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class Particles {
	public static List<Particles> allParticles = new List<Particles>();
	/// <summary>
	/// Caches GameObject.Find results by name, misses included, so a name that was once missing
	/// keeps returning null.
	/// </summary>
	public static Dictionary<string, GameObject> particleMap = new Dictionary<string, GameObject>();
	/// <summary>
	/// Lets spawnOnce build the suffixed companion names without converting the index each time.
	/// </summary>
	public static string[] intToString = new string[]{ "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

	public string name;
	public GameObject parent;

	public GameObject particles;
	public Vector3 positionOffset = Vector3.zero;

	/// <summary>
	/// localOffset is in the parent's local space and positionOffset is in world space. Only the
	/// root's values are read, through parentParticles.
	/// </summary>
	public Vector3 localOffset = Vector3.zero;
	public Vector3 originalPosition = Vector3.zero;
	public float frequency = 1;
	public float size = 1;

	public bool fadeOut;
	/// <summary>
	/// Counts updates since the effect was last refreshed; the effect is removed once the count
	/// exceeds fadeOutTime.
	/// </summary>
	public int fadeOutTicks;
	public int fadeOutTime;

	/// <summary>
	/// Points to the root of a numbered group; a root points to itself.
	/// </summary>
	public Particles parentParticles;

	// set internal
	public bool _toRemove;
	public float _minEmission;
	public float _maxEmission;
	public float _minSize;
	public float _maxSize;

	
	public static void setParticlesAttached (string name, GameObject go, bool attached) {

		// Nothing is stopped directly here; the fade does that. With fadeOutTime 1, the effect is
		// removed on the second update after the last call, so it must be called about every frame
		// to stay alive.
		if (!attached) {
			return;

		}


		// Suffixed children name1..name9 are followed once the effect exists (create makes them
		// with it); a gap at 1 is allowed, but a gap at 2 or later ends the search.
		Particles existing = getParticles(name, go);
		for (var i = 1; i < 10; i++) {
			if (existing != null && GameObjectTools.staticCachedFind(name + i) != null) {
				setParticlesAttached(name + i, go, attached);
			} else if (i >= 2) {
				break;
			}
		}

		if (existing != null) {
			existing.fadeOutTicks = 0;
		} else {
			var p = create(name, go);

			p.fadeOut = true;
			p.fadeOutTime = 1;

		}
	}

	public static GameObject find(string name) {

		if (!particleMap.ContainsKey(name)) {
			// A miss is cached as null as well.
			particleMap[name] = GameObject.Find(name);
		}


		return  particleMap[name];
	}

	
	
	public static void spawnOnce(string name, Vector3 position) {
		var go = Particles.find(name);
		if (go == null) return;


		go.transform.position = position;
		
		// this means we don't have to call update
		// might be wrong
		if (go.particleEmitter != null) {
			// The burst comes from the template itself, and continuous emission is then turned off
			// so the template does not keep emitting at its new position.
			go.particleEmitter.Emit();
			go.particleEmitter.emit = false;
		}

		// renew
		if (go.GetComponent("ParticleSystem")) {
			var system = go.GetComponent("ParticleSystem") as ParticleSystem;
			system.Emit(1);
			system.enableEmission = false;
		}

		// Companions burst at the same position. A gap at 1 is skipped, but a gap at 2 or later
		// ends the search.
		for (var i=1; i < 10; i++) {
			if (Particles.find(name + intToString[i]) != null) {
				Particles.spawnOnce(name + intToString[i], position);
			}  else if (i >= 2) {
				break;
			}
		}
		
	}

	public static void spawnOnce(string name, GameObject go) {
		if (go.collider != null) {
			// Vector3.back is (0, 0, -1), so the burst appears one unit toward negative z from the
			// collider centre, or from the pivot when there is no collider.
			spawnOnce (name, go.collider.bounds.center +  Vector3.back);
		} else {
			spawnOnce (name, go.transform.position +  Vector3.back);
		}
	}


	
	public static Particles create(string name, GameObject go) {
		var inst = new Particles();
		// Companions are created first and then repointed to this instance. Their updates
		// therefore use this root's frequency, size and offsets.
		inst.parentParticles = inst;

		for (var i=1; i < 10; i++) {
			if (GameObject.Find(name + i) != null) {
				var child = create(name + i, go);
				child.parentParticles = inst;

			} else if (i >= 2) {
				break;
			}
		}

		inst.name = name;
		inst.parent = go;

		var template = GameObject.Find(name);

		// track contianer, so we can destroy this in one go
		inst.particles = GameObject.Instantiate(template) as GameObject;

		// The template's world position is kept as an extra offset. With the template at (0, 1,
		// 0), the parent at (5, 0, 0) and zero offsets, the copy sits at (5, 1, 0).
		inst.originalPosition=  template.transform.position;

		if (inst.particles.particleEmitter != null)
		{
			inst.particles.particleEmitter.emit = true;
			inst.particles.particleEmitter.emitterVelocityScale = 0;
			// The base ranges are stored once so that _update scales from them each frame instead
			// of compounding.
			inst._minEmission = inst.particles.particleEmitter.minEmission;
			inst._maxEmission = inst.particles.particleEmitter.maxEmission;
			inst._minSize = inst.particles.particleEmitter.minSize;
			inst._maxSize = inst.particles.particleEmitter.maxSize;
		}

		if (inst.particles.GetComponent("ParticleSystem") != null)
		{
			var system = inst.particles.GetComponent("ParticleSystem") as ParticleSystem;
			system.Emit(1);
			inst._minEmission = system.emissionRate;
			inst._maxEmission = system.emissionRate;
			system.enableEmission = true;
		}
		
		allParticles.Add(inst);

		return inst;
	}
	
	
	public static void update() {
		// Removal waits until after the loop, since changing allParticles during foreach would
		// throw.
		List<Particles> toRemove = null;
		foreach(var p in allParticles) {
			p._update();

			if (p._toRemove) {
				if (toRemove == null) {
					toRemove = new List<Particles>();
				} 
				toRemove.Add(p);
			}
		}

		if (toRemove != null) {
			foreach(var p in toRemove) {
				p.destroy();
				allParticles.Remove(p);
			}
		}
	}
	
	public static Particles getParticles(string name, GameObject go) {
		
		foreach (var p in allParticles) {
			if (p.name == name && p.parent == go)  {
				return p;
			}
		}
		
		return null;
		
	} 
	
	
	public void destroy() {
		GameObject.Destroy(particles);
	}

	
	public void _update() {
		// Destroyed Unity objects compare equal to null, so a copy whose object or parent is gone
		// is marked for removal.
		if (particles == null || parent == null) {
			_toRemove = true;
			return;
		}
		

			// Companions go once the root's copy is destroyed, which happens one update after the
			// root itself is removed.
			if (parentParticles.particles == null) {
				_toRemove = true;
				return;
			}

		if (particles.particleEmitter != null) {
			// With a stored minEmission of 10 and a root frequency of 0.5, the emitter gets 5.
			particles.particleEmitter.minEmission = _minEmission * parentParticles.frequency;
			particles.particleEmitter.maxEmission = _maxEmission * parentParticles.frequency;
			particles.particleEmitter.minSize = _minSize * parentParticles.size;
			particles.particleEmitter.maxSize = _maxSize * parentParticles.size;
		}


		particles.transform.position = parent.transform.TransformPoint(parentParticles.localOffset)
			+
				parentParticles.positionOffset
				+ originalPosition;

		if (fadeOut) {
			fadeOutTicks++;
			if (fadeOutTicks > fadeOutTime) {
				_toRemove = true;
			}
		}

	}
}
