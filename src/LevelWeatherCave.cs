/*
 * Dim cave weather: near-black fog closing in from 5 to 40, faint lights and a grey tint, with no
 * god rays or wind.
 */
using UnityEngine;

public class LevelWeatherCave : LevelWeather {

	public LevelWeatherCave(){
		background = "BackgroundInside";
		fog = new Color(0.05f, 0.05f, 0.05f, 1f);
		water = new Color(0.05f, 0.1f, 0.1f, 1f);
		frontlight = 0.2f;
		backlight = 0.15f;
		backlightHeight = 20f;
		near = 5f;
		far = 40f;
		bloomSpread = 1f;
		bloomIntensity = 0.2f;
		tintRed = 0.9f;
		tintGreen = 0.9f;
		tintBlue = 0.9f;
	}
}
