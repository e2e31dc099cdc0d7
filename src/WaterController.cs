using UnityEngine;

/// <summary>
/// The water surface of the current level: the level's water height, which Level.update moves
/// between its low and high marks, with waves of the level's wave height running along it.
/// </summary>
public class WaterController {

	public static WaterController current;

	public float ticks = 0;

	public void init(){
		current = this;
		ticks = 0;
	}

	public void update(){
		ticks += Time.timeScale;
	}

	public float levelFor(float x){
		Level level = Level.current;
		return level.waterLevel + level.waterLevelWaveHeight * Mathf.Sin(x * 0.3f + ticks * 0.02f);
	}

	/// <summary>
	/// The visible surface, which sits 0.8 above the level the water object is placed at.
	/// </summary>
	public float splashLevelFor(float x){
		return levelFor(x) + 0.8f;
	}
}
