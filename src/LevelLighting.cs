/*
 * Blends a level's lighting from a weighted mix of weather presets and pushes the result into
 * lights, fog, bloom, god rays, colour tint and water materials. setTime hides each named
 * background, sets the night, morning and afternoon amounts from the time of day, and then adds
 * the cave weather and either the modification weather or the level's additional weather. Each
 * weather's share is its amount divided by the sum of all amounts. Every lighting value is the
 * share-weighted sum over the weathers.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0219, 0168 


public class LevelLighting{

public static float levelBrightness = 1;
public static float weatherBrightness = 1;
public static float brightness = 0;

public static LevelWeatherModification modificationWeather = new LevelWeatherModification();

/// <summary>
/// Day phases as fractions of the day. Each weather is fully on inside its start-to-end range and
/// cross-fades in the gaps between ranges. Night wraps past midnight, from nightStart through 1 and
/// 0 up to nightEnd.
/// </summary>
public static float morningStart = 0.25f;
public static float morningEnd = 0.35f;
public static float afternoonStart = 0.63f;
public static float afternoonEnd = 0.69f;
public static float nightStart = 0.80f;
public static float nightEnd = 0.1f;


public static Color fogColor;
public static Color waterColor;




public static void update(){
	LevelWeatherController.update();
}

public static void setTime(float time){
	string[] backgrounds = new string[]{"BackgroundAfternoon", "BackgroundMorning", "BackgroundNight", "BackgroundStorm", "BackgroundRain", "BackgroundInside", "BackgroundModification"};
	foreach(string backgroundName in backgrounds) disableBackground(backgroundName);
	
	if(Level.current.morningWeather != null){
		float setTime = time;
		// While a construction screen is open, the time is pinned to 0.3, inside the morning
		// range, so morning gets amount 1 and night and afternoon get 0.01.
		if(ConstructionScreen.current != null) setTime = 0.3f;


		Level.current.nightWeather.amount = getNightWeather(setTime);
		Level.current.morningWeather.amount = getMorningWeather(setTime);
		Level.current.afternoonWeather.amount = getAfternoonWeather(setTime);
	}

	List<LevelWeather> weathers = new List<LevelWeather>();
	
	if(Level.current.morningWeather != null){
		weathers.Add(Level.current.nightWeather);
		weathers.Add(Level.current.morningWeather);
		weathers.Add(Level.current.afternoonWeather);
	}

	if(Level.current.caveWeather != null){
		// Cave weather has amount 1, so it is weighed alongside whatever the time-of-day weathers
		// add up to.
		Level.current.caveWeather.amount = 1;
		weathers.Add(Level.current.caveWeather);
	}

	if(ModificationScreen.current != null){
		weathers.Add(modificationWeather);
	}else{
		if(Level.additionalWeather != null){
			weathers.Add(Level.additionalWeather);
		}
	}

	LevelWeather[] allWeathers = weathers.ToArray();

	fogColor = new Color(0, 0, 0, 1);
	float frontColor = 0;
	float backColor = 0;
	float backColor_y = 0;
	float fogNear = 0;
	float fogFar = 0;
	float godRayAlpha = 0;
	float bloomSpread = 0;
	float bloomIntensity = 0;
	float windSpeed = 0;

	float tintR = 0;
	float tintG = 0;
	float tintB = 0;
	bool lightning = false;
	float lightningIntensity = 0f;
	waterColor = new Color(0f, 0f, 0f, 1f);

	{float total = 0;
	// Amounts are summed first so that each share can be normalised; with amounts 1, 0.01 and
	// 0.01, the first weather contributes 1/1.02, about 98 percent.
	for(int i = 0; i < allWeathers.Length; i ++){
		total += allWeathers[i].getAmount();
	}

	for(int i = 0; i < allWeathers.Length; i ++){
		allWeathers[i].update();
		float percent = allWeathers[i].getAmount() / total;
		LevelWeather lw = allWeathers[i];
		fogColor += allWeathers[i].getFog() * percent;
		waterColor += allWeathers[i].getWaterColor() * percent;
		frontColor += allWeathers[i].frontlightIntensity() * percent;
		backColor += allWeathers[i].backlightIntensity() * percent;
		backColor_y += allWeathers[i].backlightY() * percent;
		fogNear += allWeathers[i].fogNear() * percent;
		fogFar += allWeathers[i].fogFar() * percent;
		godRayAlpha += allWeathers[i].godRayAlpha() * percent;
		bloomSpread += lw.getBloomSpread() * percent;
		bloomIntensity += lw.getBloomIntensity() * percent;
		windSpeed += lw.windSpeed() * percent;
		tintR += lw.tintr() * percent;
		tintG += lw.tintg() * percent;
		tintB += lw.tintb() * percent;



		// If several weathers enable lightning, the intensity of the last one in the list wins
		// rather than being blended.
		if(allWeathers[i].lightningEnabled()){
			lightning = true;
			lightningIntensity = allWeathers[i].lightningIntensity();
		}
	}}

	// Cave weather replaces the blended fog distances with its own, so its fog range is not mixed
	// with the other weathers.
	for(int i = 0; i < allWeathers.Length; i ++){
		if(allWeathers[i] is LevelWeatherCave){
			fogNear = allWeathers[i].fogNear();
			fogFar = allWeathers[i].fogFar();
		}
	}

	GameObject backingLight = GameObjectTools.Find("BackingLight");
	GameObject forwardLight = GameObjectTools.Find("ForwardLight");

	// The player's lightLevel follows the blended backlight intensity, and the forward light is
	// moved vertically to the blended backlight height.
	backingLight.light.intensity = backColor;
	forwardLight.light.intensity = frontColor;
	Vector3 pos = forwardLight.light.transform.position;
	pos.y = backColor_y;
	forwardLight.light.transform.position = pos;
	RenderSettings.fogColor = fogColor;
	// Ambient light is set to the same colour as the fog.
	RenderSettings.ambientLight = fogColor;
	RenderSettings.fogStartDistance = fogNear;
	RenderSettings.fogEndDistance = fogFar;
	
	Player.current.lightLevel = backColor;

	Level.current.windSpeed = windSpeed;
	
	GameObject camera = GameObjectTools.Find("Main Camera");
	BloomAndLensFlares bloomComponent = camera.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;

	GameObject lightningLight = GameObject.Find("LightningLight");
	(lightningLight.light).enabled = lightning;
	lightningLight.light.intensity = lightningIntensity;

	if(bloomComponent != null){
		// Adds the camera's extra bloom on top of the blended weather value; a camera without the
		// bloom component skips this.
		bloomComponent.bloomIntensity = bloomIntensity + CameraControl.current.extraBloomIntensity();
		bloomComponent.sepBlurSpread = bloomSpread;
	}
	
	foreach(GameObject godRay in Level.current.godRays){
		Color godRayColor = godRay.renderer.material.GetColor("_TintColor");
		
		// God rays get a grey tint with every channel equal to godRayAlpha * 45/255, so alpha 1
		// gives about 0.18; the tint's alpha is kept.
		godRayColor.r = godRayAlpha * 45f / 255;
		godRayColor.g = godRayColor.r;
		godRayColor.b = godRayColor.g;
		godRay.renderer.material.SetColor("_TintColor", godRayColor);
	}
	

	ColorCorrection.current.setTint(tintR, tintG, tintB);

	// The three close water panes are looked up by hierarchy path, and each gets the blended water
	// colour.
	for(int i = 1; i <= 3; i ++){
		GameObject waterPane = GameObjectTools.Find("OceanClose-water" + i + "/oceanclosewater");
		waterPane.renderer.material.color = waterColor;
	}
}

/// <summary>
/// Morning is 1 inside its range, rises by Interpolation.fromTo from nightEnd to morningStart, and
/// falls across morningEnd to afternoonStart. It otherwise returns 0.01 rather than 0, which keeps
/// setTime's total above zero.
/// </summary>
public static float getMorningWeather(float time){
	if(time >= morningStart && time <= morningEnd) return 1f;
	if(time > nightEnd && time < morningStart) return Interpolation.fromTo(nightEnd, morningStart, time);
	if(time > morningEnd && time < afternoonStart) return 1 - Interpolation.fromTo(morningEnd, afternoonStart, time);
	return 0.01f;
}

public static float getAfternoonWeather(float time){
	if(time >= afternoonStart && time <= afternoonEnd) return 1f;
	if(time > morningEnd && time < afternoonStart) return Interpolation.fromTo(morningEnd, afternoonStart, time);
	if(time > afternoonEnd && time < nightStart) return 1 - Interpolation.fromTo(afternoonEnd, nightStart, time);
	return 0.01f;
}

/// <summary>
/// Night is the wrapped phase, fully on from nightStart to 1 and from 0 to nightEnd, hence the ||
/// where the other phases use &amp;&amp;.
/// </summary>
public static float getNightWeather(float time){
	if(time >= nightStart || time <= nightEnd) return 1f;
	if(time > afternoonEnd && time < nightStart) return Interpolation.fromTo(afternoonEnd, nightStart, time);
	if(time > nightEnd && time < morningStart) return 1 - Interpolation.fromTo(nightEnd, morningStart, time);
	return 0.01f;
}

/// <summary>
/// Shifts time by offset and wraps it into 0 to 1, returning 1 at shifted 0 or 1 and falling to 0
/// across the middle third. Time 0.5 with offset 0.4 gives 0.1, so 1 - 0.3 = 0.7; shifted 0.9 gives
/// rev 0.1, also 0.7.
/// </summary>
public static float getWeatherAmount(float time, float offset){
	time -= offset;
	while(time < 0) time ++;
	while(time > 1) time --;

	if(time < 1.0f / 3){
		return 1 - time * 3;
	}else if(time > 0.6666666f){
		float rev = 1 - time;
		return 1 - rev * 3;
	}else{
		return 0;
	}
}

public static void updateWeather(){
}

/// <summary>
/// Returns a when prog is 1 and b when prog is 0; inter(10, 20, 0.25) gives 2.5 + 15 = 17.5.
/// </summary>
public static float inter(float a, float b, float prog){
	return a * (prog) + b * (1 - (prog));
}

public static void setWeather(string weather){

}

public static void disableBackground(string background){
	GameObject g = GameObjectTools.Find(background);
	if(g == null){
		Debug.Log("Not found: " + background);
		return;
	}

	// Hides a background by moving it 10000 units to the right rather than deactivating it; a
	// missing one is logged and skipped.
	g.transform.position = Vector3.right * 10000;
}
}
