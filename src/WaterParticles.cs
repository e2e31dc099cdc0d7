using UnityEngine;

public class WaterParticles : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		var emitter = GetComponent<ParticleEmitter>();
		var particles = emitter.particles;
		for (var i = 0 ; i < particles.Length; i++) {
			var position = particles[i].position;
			position.y = WaterController.current.splashLevelFor(position.x);
			particles[i].position = position;
		}
		// The particles array is a copy; edits take effect only when the whole array is assigned
		// back here.
		emitter.particles = particles;
	}
}
