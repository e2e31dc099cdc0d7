/*
 * Grey rain with moderate wind; rainFrequency takes the detail setting's rate, and hail stays
 * false, so LevelWeather.update drops raindrops.
 */
using UnityEngine;

public class LevelWeatherRain : LevelWeather {

	public LevelWeatherRain(){
		background = "BackgroundRain";
		fog = new Color(0.45f, 0.5f, 0.55f, 1f);
		water = new Color(0.2f, 0.3f, 0.35f, 1f);
		frontlight = 0.4f;
		backlight = 0.35f;
		near = 20f;
		far = 110f;
		bloomIntensity = 0.4f;
		wind = 0.3f;
		tintRed = 0.9f;
		tintGreen = 0.92f;
		tintBlue = 0.95f;
		rainFrequency = GameConfig.detailRainObjectFrequency;
	}
}
