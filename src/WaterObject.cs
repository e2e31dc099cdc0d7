using UnityEngine;

/// <summary>
/// Splashes when its object crosses the water surface; lastSplashed counts the frames since.
/// </summary>
public class WaterObject : MonoBehaviour {

	public int lastSplashed = 1000;
	public bool playSplash = true;
	public bool underWater = false;

	void Update(){
		lastSplashed++;
		if(WaterController.current == null){
			return;
		}
		bool under = transform.position.y < WaterController.current.levelFor(transform.position.x);
		if(under != underWater && lastSplashed > 1){
			lastSplashed = 0;
			if(playSplash){
				Particles.spawnOnce("water-splash", gameObject);
			}
		}
		underWater = under;
	}
}
