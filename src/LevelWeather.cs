using UnityEngine;

/// <summary>
/// One kind of weather or time of day. LevelLighting blends the lights, fog, water colour, bloom,
/// wind and tint of all active weathers by their amounts; a weather may also show its background
/// and bring its rain, hail or storm debris.
/// </summary>
public class LevelWeather {

	public float amount = 1;
	public float maxAmount = 1;
	public bool fadingAway = false;
	/// <summary>
	/// A value of 0 or more fixes the weight, as cave levels do with daylight.
	/// </summary>
	public float constAmount = -1;
	public string background = string.Empty;

	public Color fog = new Color(0.7f, 0.75f, 0.8f, 1f);
	public Color water = new Color(0.25f, 0.45f, 0.55f, 1f);
	public float frontlight = 0.6f;
	public float backlight = 0.5f;
	public float backlightHeight = 40f;
	public float near = 30f;
	public float far = 150f;
	public float godRays = 0f;
	public float bloomSpread = 1.5f;
	public float bloomIntensity = 0.3f;
	public float wind = 0f;
	public float tintRed = 1f;
	public float tintGreen = 1f;
	public float tintBlue = 1f;

	public float rainFrequency = 0f;
	public float debrisFrequency = 0f;
	public bool hail = false;

	public float getAmount(){
		return constAmount >= 0 ? constAmount : amount;
	}

	/// <summary>
	/// Brings back the background that LevelLighting moved away, and drops rain, hail or debris
	/// around the player at the detail setting's rate.
	/// </summary>
	public virtual void update(){
		GameObject backdrop = GameObjectTools.Find(background);
		if(backdrop != null && getAmount() > 0.01f){
			backdrop.transform.position = Vector3.zero;
		}
		if(UnityEngine.Random.Range(0f, 50f) < rainFrequency * getAmount()){
			RainDrop drop = spawn(hail ? "weather/hailstone" : "weather/raindrop").AddComponent("RainDrop") as RainDrop;
			drop.hail = hail;
		}
		if(UnityEngine.Random.Range(0f, 50f) < debrisFrequency * getAmount()){
			spawn("weather/stormdebris").AddComponent("StormDebris");
		}
	}

	public GameObject spawn(string model){
		return Object.Instantiate(Resources.Load(model)) as GameObject;
	}

	public Color getFog(){
		return fog;
	}

	public Color getWaterColor(){
		return water;
	}

	public float frontlightIntensity(){
		return frontlight;
	}

	public float backlightIntensity(){
		return backlight;
	}

	public float backlightY(){
		return backlightHeight;
	}

	public float fogNear(){
		return near;
	}

	public float fogFar(){
		return far;
	}

	public float godRayAlpha(){
		return godRays;
	}

	public float getBloomSpread(){
		return bloomSpread;
	}

	public float getBloomIntensity(){
		return bloomIntensity;
	}

	public float windSpeed(){
		return wind;
	}

	public float tintr(){
		return tintRed;
	}

	public float tintg(){
		return tintGreen;
	}

	public float tintb(){
		return tintBlue;
	}

	public virtual bool lightningEnabled(){
		return false;
	}

	public virtual float lightningIntensity(){
		return 0f;
	}
}
