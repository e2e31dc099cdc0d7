/*
 * Night: dark blue fog and water, faint lights with the backlight raised to 60, and a tint that
 * keeps blue but cuts red.
 */
using UnityEngine;

public class LevelWeatherNight : LevelWeather {

	public LevelWeatherNight(){
		background = "BackgroundNight";
		fog = new Color(0.08f, 0.1f, 0.18f, 1f);
		water = new Color(0.05f, 0.08f, 0.15f, 1f);
		frontlight = 0.15f;
		backlight = 0.1f;
		backlightHeight = 60f;
		near = 20f;
		far = 100f;
		bloomSpread = 1f;
		bloomIntensity = 0.2f;
		wind = 0.05f;
		tintRed = 0.7f;
		tintGreen = 0.75f;
		tintBlue = 0.95f;
	}
}
