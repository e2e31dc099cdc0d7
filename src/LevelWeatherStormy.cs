using UnityEngine;

/// <summary>
/// Rain, wind, storm debris and flashes of lightning.
/// </summary>
public class LevelWeatherStormy : LevelWeather {

	public int flashTicks = 0;

	public LevelWeatherStormy(){
		background = "BackgroundStorm";
		fog = new Color(0.3f, 0.32f, 0.35f, 1f);
		water = new Color(0.15f, 0.2f, 0.22f, 1f);
		frontlight = 0.3f;
		backlight = 0.25f;
		near = 10f;
		far = 80f;
		bloomSpread = 2f;
		bloomIntensity = 0.6f;
		wind = 1f;
		tintRed = 0.8f;
		tintGreen = 0.85f;
		tintBlue = 0.9f;
		rainFrequency = GameConfig.detailRainObjectFrequency;
		debrisFrequency = GameConfig.detailStormObjectFrequency;
	}

	/// <summary>
	/// A flash lasts five updates and comes about once in 300.
	/// </summary>
	public override void update(){
		base.update();
		if(flashTicks > 0){
			flashTicks--;
		} else if(UnityEngine.Random.Range(0, 300) == 0){
			flashTicks = 5;
		}
	}

	public override bool lightningEnabled(){
		return flashTicks > 0;
	}

	public override float lightningIntensity(){
		return 8f * getAmount();
	}
}
