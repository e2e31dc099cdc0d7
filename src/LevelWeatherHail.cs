/*
 * Storm-sky hail: rainFrequency takes the detail setting's rate, and hail makes
 * LevelWeather.update spawn hailstones in place of raindrops.
 */
using UnityEngine;

public class LevelWeatherHail : LevelWeather {

	public LevelWeatherHail(){
		background = "BackgroundStorm";
		fog = new Color(0.55f, 0.58f, 0.62f, 1f);
		water = new Color(0.2f, 0.28f, 0.32f, 1f);
		frontlight = 0.45f;
		backlight = 0.4f;
		near = 20f;
		far = 100f;
		bloomIntensity = 0.5f;
		wind = 0.5f;
		tintRed = 0.92f;
		tintGreen = 0.95f;
		rainFrequency = GameConfig.detailRainObjectFrequency;
		hail = true;
	}
}
