using UnityEngine;

/// <summary>
/// Every nextSwitch ticks a new weather comes: storm, rain, hail or none.
/// </summary>
public class LevelWeatherController {

	public static int ticks = 0;
	public static int nextSwitch = 10000;

	public static void update(){
		ticks++;
		if(ticks < nextSwitch){
			return;
		}
		ticks = 0;
		nextSwitch = UnityEngine.Random.Range(5000, 15000);
		LevelWeather[] weathers = new LevelWeather[]{ new LevelWeatherStormy(), new LevelWeatherRain(), new LevelWeatherHail(), null };
		Level.current.setWeather(weathers[UnityEngine.Random.Range(0, weathers.Length)]);
	}
}
