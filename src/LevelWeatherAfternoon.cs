/*
 * Warm afternoon light: amber fog, god rays at 0.8, wider and stronger bloom, and a tint that
 * raises red and lowers blue.
 */
using UnityEngine;

public class LevelWeatherAfternoon : LevelWeather {

	public LevelWeatherAfternoon(){
		background = "BackgroundAfternoon";
		fog = new Color(0.85f, 0.7f, 0.55f, 1f);
		water = new Color(0.3f, 0.45f, 0.5f, 1f);
		frontlight = 0.65f;
		backlight = 0.55f;
		backlightHeight = 30f;
		near = 40f;
		far = 180f;
		godRays = 0.8f;
		bloomSpread = 2f;
		bloomIntensity = 0.5f;
		wind = 0.1f;
		tintRed = 1.05f;
		tintGreen = 0.95f;
		tintBlue = 0.85f;
	}
}
