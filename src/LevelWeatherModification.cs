using UnityEngine;

/// <summary>
/// The even light of the building screens.
/// </summary>
public class LevelWeatherModification : LevelWeather {

	public LevelWeatherModification(){
		background = "BackgroundModification";
		fog = new Color(0.9f, 0.9f, 0.9f, 1f);
		frontlight = 0.8f;
		backlight = 0.8f;
		near = 100f;
		far = 400f;
		bloomIntensity = 0.1f;
	}
}
