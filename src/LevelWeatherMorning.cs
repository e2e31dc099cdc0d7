/*
 * Clear morning: pale blue fog reaching out to 200, god rays at 0.6 and a slightly lowered blue
 * tint.
 */
using UnityEngine;

public class LevelWeatherMorning : LevelWeather {

	public LevelWeatherMorning(){
		background = "BackgroundMorning";
		fog = new Color(0.75f, 0.8f, 0.85f, 1f);
		water = new Color(0.25f, 0.5f, 0.6f, 1f);
		frontlight = 0.7f;
		backlight = 0.6f;
		near = 40f;
		far = 200f;
		godRays = 0.6f;
		bloomIntensity = 0.4f;
		wind = 0.1f;
		tintBlue = 0.9f;
	}
}
