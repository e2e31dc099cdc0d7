/*
 * Holds the state of the loaded level: its objects indexed by lowercased name, the block map, the
 * water and tide, camera and level bounds, weather layers and ambient sounds. Objects enter
 * through addObject, which already derives water levels and bounds, and setup then reads the
 * object map to spawn items, place the backdrop, ambients and waterfalls and build the weather, so
 * it must run after every object is added. update advances time by a speed step, moving the tide,
 * fading the extra weather, driving lighting and keeping sparkles under the camera. destroyCurrent
 * removes the blocks and decorations of the static current level.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

public class Level
{
	public static Level current;

	public string name;
	public BlockMap blockMap;
	public List<GameObject> decorations = new List<GameObject>();
	public List<LevelObject> objects = new List<LevelObject>();
	/// <summary>
	/// Keys are lowercased object names; each list keeps objects in the order addObject received
	/// them.
	/// </summary>
	public Dictionary<string, List<LevelObject>> objectMap = new Dictionary<string, List<LevelObject>>();

	public float waterLevelWaveHeight;
	public float waterDrift;
	public bool waterSwamp;

	public GameObject extraVerts;
	public float levelMiddleX;
	public float levelMiddleY;

	public float windSpeed;

	public WaterController waterController;

	public GameObject _cachedWater;
	public GameObject _cachedSparkles;

	/// <summary>
	/// These stay at -100 until a waterlevel object sets them; update then eases waterLevel between
	/// the low and high values.
	/// </summary>
	public float waterLevel = -100;
	public float waterLevelHigh = -100;
	public float waterLevelLow = -100;

	/// <summary>
	/// Level bounds are the raw marker positions, while camera bounds are shifted by the camera's
	/// half view, so the view's edge rather than its centre stops at the level bound.
	/// </summary>
	public float levelMinX = -99999;
	public float levelMaxX = 999999;
	public float cameraMinX = -999999;
	public float cameraMaxX = 999999;

	public float levelMinY = -99999;
	public float levelMaxY = 999999;
	public float cameraMinY = -999999;
	public float cameraMaxY = 999999;

	public LevelWeatherNight nightWeather;
	public LevelWeatherMorning morningWeather;
	public LevelWeatherAfternoon afternoonWeather;
	/// <summary>
	/// Static, so it outlives a Level instance; update fades it up to maxAmount, then down, and
	/// drops it once below 0.01.
	/// </summary>
	public static LevelWeather additionalWeather;
	public LevelWeather caveWeather;

	public List<LevelWeather> weather = new List<LevelWeather>();

	public List<GameObject> godRays = new List<GameObject>();

	public LevelProperties properties;

	public List<float[]> groundStarts = new List<float[]>();
	public List<float[]> airStarts = new List<float[]>();

	public string tileset;
	public float fogAmount;

	public List<GameObject> ambients = new List<GameObject>();

	/// <summary>
	/// ticks wraps to stay within 0 to 1 and serves as time of day for lighting, while totalTicks
	/// keeps growing and drives the tide.
	/// </summary>
	public static float ticks = 0.2f;
	public static float totalTicks = 0.2f;

	public void addObject(LevelObject lobj)
	{
		// The name is stored lowercased, so the checks below and the objectMap keys match whatever
		// casing the map used.
		lobj.name = lobj.name.ToLower();
		if(lobj.name.ToLower() == "waterlevel")
		{
			// The object's top edge, rounded by adding 0.5 and truncating, is the high tide and
			// its bottom edge the low tide; e.g. y 10.2 and height 3 give high 13 and low 10.
			waterLevel = (int)(lobj.y + lobj.height + 0.5f);
			waterLevelHigh = (int)(lobj.y + lobj.height + 0.5f);
			waterLevelLow = (int)(lobj.y + 0.5f);
			waterLevelWaveHeight = 0;

			if(lobj.properties.ContainsKey("waveheight"))
			{
				// Numbers are read with the invariant culture, as the map writes them; float.Parse
				// throws on malformed text.
				waterLevelWaveHeight = float.Parse(lobj.properties["waveheight"], CultureInfo.InvariantCulture);
			}

			if(lobj.properties.ContainsKey("drift"))
			{
				waterDrift = float.Parse(lobj.properties["drift"], CultureInfo.InvariantCulture);
			}

			// Only the presence of the swamp key matters; its value is ignored.
			waterSwamp = lobj.properties.ContainsKey("swamp");
		}

		switch(lobj.name.ToLower())
		{
		// Marker centres set the bounds: cameramin sets the minimum X but the maximum Y, and
		// cameramax the maximum X but the minimum Y.
		case "cameramin": setMinX(lobj.x + lobj.width/2f); setMaxY(lobj.y + lobj.height/2f);  break;
		case "cameramax": setMaxX(lobj.x + lobj.width/2f); setMinY(lobj.y + lobj.height/2f); break;
		case "cameraminx": setMinX(lobj.x + lobj.width/2f); break;
		case "cameramaxx": setMaxX(lobj.x + lobj.width/2f); break;
		}

		objects.Add(lobj);
		// A list is created on a name's first appearance; later objects with the same name join
		// it.
		if(!objectMap.ContainsKey(lobj.name.ToLower()))
		{
			List<LevelObject> l = new List<LevelObject>();
			objectMap.Add(lobj.name, l);
		}
		objectMap[lobj.name.ToLower()].Add(lobj);

	}

	public bool inCave()
	{
		return tileset == "JungleCaverns";
	}

	public void setMinX(float x)
	{
		// Measures, at the depth where world z is 10, the offset from the first camera to its
		// bottom-left viewport corner; e.g. with that edge 8 units left, offset.x is -8 and
		// cameraMinX becomes x + 8, so the view's left edge stops at x.
		Camera camera = Camera.allCameras[0];
		Vector3 offset = camera.ViewportToWorldPoint(new Vector3(0, 0, 10-camera.transform.position.z)) - camera.transform.position;
		cameraMinX = x - offset.x;
		levelMinX = x;
	}

	public void setMaxX(float x)
	{
		Camera camera = Camera.allCameras[0];
		// Same measurement against the right viewport edge: with it 8 units right, cameraMaxX
		// becomes x - 8.
		Vector3 offset = camera.ViewportToWorldPoint(new Vector3(1, 0, 10-camera.transform.position.z)) - camera.transform.position;
		cameraMaxX = x - offset.x;
		levelMaxX = x;
	}

	public void setMinY(float y)
	{
		Camera camera = Camera.allCameras[0];
		Vector3 offset = camera.ViewportToWorldPoint(new Vector3(0, 0, 10-camera.transform.position.z)) - camera.transform.position;
		cameraMinY = y - offset.y;
		levelMinY = y;
	}

	public void setMaxY(float y)
	{
		Camera camera = Camera.allCameras[0];
		Vector3 offset = camera.ViewportToWorldPoint(new Vector3(0, 1, 10-camera.transform.position.z)) - camera.transform.position;
		cameraMaxY = y - offset.y;
		levelMaxY = y;
	}

	public int countBirds()
	{
		int birds = 0;
		// Scans every item in Item.allItems on each call, counting those with the AnimalBird
		// property.
		foreach(Item item in Item.allItems)
		{
			if(item.hasProperty("AnimalBird"))
			{
				birds++;
			}
		}
		return birds;
	}

	public void updateAmbients()
	{
		// Runs on every update, requesting each ambient whose condition holds with the flag set to
		// true; three or more birds bring in bird sounds.
		if(countBirds() >= 3)
		{
			playAmbient("birds_ambience_**");
		}

		if(waterSwamp)
		{
			playAmbient("ambient_swamp_**");
		}

		if(nightWeather != null && nightWeather.amount > 0.5f)
		{
			playAmbient("ambient_night_**");
		}

		if(tileset == "Jungle")
		{
			playAmbient("ambient_jungle_**");
		}

		if(tileset == "JungleCaverns")
		{
			playAmbient("cave_ambience_**");
		}
	}

	public void playAmbient(string name)
	{
		Audio.setSoundPlaying(name, Player.current.gameObject, true);
	}

	public void update(float speed)
	{

		updateAmbients();

		// At a speed of 20000 one call advances a whole day; whole units are taken off ticks so it
		// stays at or below 1.
		ticks += speed / 20000f;
		totalTicks += speed / 20000f;
		while(ticks > 1)
		{
			ticks -= 1;
		}

		// The sine maps totalTicks into 0 to 1, swinging water between low and high tide; e.g.
		// totalTicks 0 gives 0.5, halfway.
		float tick = (1 + Mathf.Sin(totalTicks))/2;

		waterLevel = waterLevelLow + tick * (waterLevelHigh - waterLevelLow);

		if(_cachedWater == null)
		{
			// Looked up by name once, then reused on later calls.
			_cachedWater = GameObject.Find("water");
		}
		_cachedWater.transform.position = new Vector3(0, waterLevel -100 + 0.8f, 0);

		if(additionalWeather != null)
		{
			// The extra weather changes by speed / 10000 per call; setWeather starts it at 0.01,
			// so it rises until it passes maxAmount, then falls and is dropped.
			if(additionalWeather.fadingAway)
			{
				additionalWeather.amount -= speed / 10000f;
				if(additionalWeather.amount < 0.01f)
				{
					additionalWeather = null;
				}
			}
			else
			{
				additionalWeather.amount += speed / 10000f;
				if(additionalWeather.amount > additionalWeather.maxAmount)
				{
					additionalWeather.fadingAway = true;
				}
			}
		}

		// Lighting takes the wrapped ticks as the time of day.
		LevelLighting.setTime(ticks);
		LevelLighting.update();

		if(_cachedSparkles == null)
		{
			_cachedSparkles = GameObject.Find("OceanClose-watersparkle-particles");
		}
		Vector3 pos = _cachedSparkles.transform.position;
		// Sparkles follow the main camera on x only, keeping their height and depth.
		pos.x = CachedAccess.mainCamera.transform.position.x;
		_cachedSparkles.transform.position = pos;

	}

	public static void destroyCurrent()
	{
		// Works on the static current level: each block is marked destroyed before it and its
		// particles are destroyed, and decorations are replaced by a fresh list, while allBlocks
		// itself is not cleared here.
		BlockMap map = current.blockMap;
		GameObject.Destroy(current.extraVerts);
		foreach(GameObject block in map.allBlocks)
		{
			Block bl = (Block)block.GetComponent("Block");
			bl.destroyed = true;
			if(bl.particles != null)
			{
				GameObject.Destroy(bl.particles);
			}
			GameObject.Destroy(block);
		}

		foreach(GameObject deco in current.decorations)
		{
			GameObject.Destroy(deco);
		}
		current.decorations = new List<GameObject>();
	}

	public LevelWeather getWeather()
	{
		// Returns the last entry of weather, or null when empty; after setup that is the afternoon
		// layer, or the cave layer for caverns without daylight bleed.
		LevelWeather w = null;
		foreach(LevelWeather wea in weather)
		{
			w = wea;
		}
		return w;
	}

	public void setWeather(LevelWeather newWeather)
	{
		// Replaces any weather still fading; null clears it, and a new one starts at 0.01 so
		// update fades it in.
		additionalWeather = newWeather;
		if(additionalWeather != null)
		{
			additionalWeather.amount = 0.01f;
		}
	}

	public void setup()
	{
		// Expects addObject to have run for every object and current to be this level, since the
		// backdrop placement reads current's water fields.
		GameObjectTools.clearAllGameObjectsCache();

		waterController = new WaterController();
		waterController.init();
		tileset = string.Empty;
		float offsetx = 0, offsety = 0;
		float daylightBleed = 0.0f;

		if(objectMap.ContainsKey("spawner"))
		{
			foreach(LevelObject lobj in objectMap["spawner"])
			{
				// Each spawner needs an items property; number defaults to 1, and each item lands
				// at a random x across the spawner's width at its bottom y.
				string items = lobj.properties["items"];
				int number = 1;
				if(lobj.properties.ContainsKey("number"))
				{
					number = int.Parse(lobj.properties["number"]);
				}

				for(int j = 0; j < number; j++)
				{
					Item i = Item.CreateItem(items, UnityEngine.Random.Range(lobj.x, lobj.x+lobj.width), lobj.y);
					i.gameObject.transform.eulerAngles = i.definition.idleRotation;
				}
			}
		}

		if(objectMap.ContainsKey("background"))
		{
			foreach(LevelObject lobj in objectMap["background"])
			{
				// With several background objects the last one's tileset, offsets and fog win;
				// offsety is read whenever offsetx is present.
				tileset = lobj.properties["tileset"];
				if(lobj.properties.ContainsKey("offsetx"))
				{
					offsetx = float.Parse(lobj.properties["offsetx"], CultureInfo.InvariantCulture);
					offsety = float.Parse(lobj.properties["offsety"], CultureInfo.InvariantCulture);
				}
				if(lobj.properties.ContainsKey("daylightbleed"))
				{
					daylightBleed = float.Parse(lobj.properties["daylightbleed"], CultureInfo.InvariantCulture);	
				}

				string r = string.Empty;
				string g = string.Empty;
				string b = string.Empty;

				fogAmount = 0f;
				if(lobj.properties.ContainsKey("fog"))
				{
					fogAmount = float.Parse(lobj.properties["fog"], CultureInfo.InvariantCulture);
				}

				// Missing tint channels reach setColor as empty strings.
				if(lobj.properties.ContainsKey("tintr"))
				{
					r = lobj.properties["tintr"];
				}
				if(lobj.properties.ContainsKey("tintg"))
				{
					g = lobj.properties["tintg"];
				}
				if(lobj.properties.ContainsKey("tintb"))
				{
					b = lobj.properties["tintb"];
				}
				ColorCorrection.current.setColor(r, g, b);
			}
		}

		if(objectMap.ContainsKey("ambient"))
		{
			foreach(LevelObject lobj in objectMap["ambient"])
			{
				float xx = lobj.x + lobj.width/2f;
				float yy = lobj.y + lobj.height/2f;

				// Each ambient is a copy of the scene's Empty object at the zone centre, with a
				// looping sound whose minDistance is half the zone width, e.g. width 12 gives 6.
				GameObject amb = GameObject.Instantiate(GameObject.Find("Empty")) as GameObject;
				amb.transform.position = new Vector3(xx, yy, 20);
				amb.name = "Ambient";

				AudioChannel ac = Audio.playSound(lobj.properties["sound"], amb);
				if(ac != null && ac.source != null)
				{
					ac.source.minDistance = lobj.width/2f;
					ac.setLooping(true);
				}

				ambients.Add(amb);
			}
		}

		LevelProperties.init();
		// Only OceanClose uses the default properties; every other tileset, including an empty
		// one, gets the cave set.
		if(tileset == "OceanClose")
		{
			properties = LevelProperties.defaults["default"];
		}
		else
		{
			properties = LevelProperties.defaults["cave"];
		}

		// Daytime cycles
		if(tileset != "JungleCaverns")
		{
			// Outside JungleCaverns the full day cycle runs; caverns get cave weather, plus day
			// layers held at daylightBleed when it is positive.
			nightWeather = new LevelWeatherNight();
			morningWeather = new LevelWeatherMorning();
			afternoonWeather = new LevelWeatherAfternoon();
			weather.Add(nightWeather);
			weather.Add(morningWeather);
			weather.Add(afternoonWeather);
		}
		else
		{
			caveWeather = new LevelWeatherCave();
			weather.Add(caveWeather);

			if(daylightBleed > 0)
			{
				nightWeather = new LevelWeatherNight();
				nightWeather.constAmount = daylightBleed;
				morningWeather = new LevelWeatherMorning();
				morningWeather.constAmount = daylightBleed;
				afternoonWeather = new LevelWeatherAfternoon();
				afternoonWeather.constAmount = daylightBleed;
				weather.Add(nightWeather);
				weather.Add(morningWeather);
				weather.Add(afternoonWeather);
			}
		}

		if(objectMap.ContainsKey("waterfall"))
		{
			foreach(LevelObject lobj in objectMap["waterfall"])
			{
				GameObject topFall = GameObject.Instantiate(GameObject.Find("WaterfallTop")) as GameObject;
				GameObject btFall = GameObject.Instantiate(GameObject.Find("WaterfallBottom")) as GameObject;
				topFall.transform.position = new Vector3(lobj.x, lobj.y + lobj.height, 10);
				btFall.transform.position = new Vector3(lobj.x, lobj.y, 10);
			}
		}

		// Every backdrop is moved 10000 units right, and the chosen tileset is brought back
		// further below.
		GameObject.Find("JungleCaverns").transform.position = Vector3.right * 10000;
		GameObject.Find("OceanClose").transform.position = Vector3.right * 10000;
		GameObject.Find("Jungle").transform.position = Vector3.right * 10000;
		GameObject.Find("JungleWater").transform.position = Vector3.right * 10000;
		GameObject.Find("FarMountain").transform.position = Vector3.right * 10000;

		GameObject fog = GameObject.Find("fogObject");
		// Fog draws in render queue 3001; below 0.01 its renderer is off, and its alpha is set to
		// fogAmount either way.
		fog.renderer.material.renderQueue = 3001;
		if(fogAmount < 0.01f)
		{
			fog.renderer.enabled = false;
		}
		else
		{
			fog.renderer.enabled = true;
			fog.transform.position = new Vector3(14.0f, 93.0f, 0);
		}
		Color c = fog.renderer.material.color;
		c.a = fogAmount;
		fog.renderer.material.color = c;

		if(GameObject.Find(tileset) != null)
		{
			// The chosen backdrop sits at its offsets, raised by the low tide minus the wave
			// height and a fixed shift; e.g. low tide 100, no waves and zero offsets put it at y
			// 1.44.
			GameObject.Find(tileset).transform.position = new Vector3(offsetx, offsety, 0);
			GameObject.Find(tileset).transform.position += Vector3.up * (current.waterLevelLow - current.waterLevelWaveHeight - 98.56f);
		}

		if(tileset != "JungleCaverns")
		{
			LevelLighting.levelBrightness = 1.0f;
		}
		else
		{
			LevelLighting.levelBrightness = 1.0f;
		}

		// This is a hack. Unity hates ParticleEmitter.Emit, but only at start of
		// game. So we give time for everything to load, then simulate particle
		// emitters.
		ParticleEmitter[] emitters = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.ParticleEmitter)) as ParticleEmitter[];
		foreach(ParticleEmitter emitter in emitters)
		{
			emitter.Simulate(10f);
		}
		// Places the water with the same formula update uses, before any update has run.
		GameObject.Find("water").transform.position = new Vector3(0, waterLevel -100 + 0.8f, 0);

		{
			GameObject sparkles = GameObject.Find("OceanClose-watersparkle-particles");
			// Unless reduced detail is on, sparkles are cleared and run ahead 20 seconds in
			// one-second steps, so particles are already present at start.
			if(!GameConfig.reducedDetail)
			{
				sparkles.particleEmitter.ClearParticles();
				for(int j = 0; j < 20; j++)
				{
					sparkles.particleEmitter.Simulate(1f);
				}
			}

			// The middle is the average of the bounds; with no camera markers the defaults give
			// about 450000 on x.
			levelMiddleX = (levelMaxX + levelMinX) / 2;
			levelMiddleY = (levelMaxY + levelMinY) / 2;
			// For each of the three water boxes, children with hide in their name stop rendering
			// and the water's materials are read and assigned back.
			for(int py = 1; py <= 3; py++)
			{
				GameObject box = GameObject.Find("OceanClose-water"+py);

				GameObject[] hides = GameObjectTools.getChildrenNameContains(box, "hide");
				foreach(GameObject t in hides)
				{
					t.renderer.enabled = false;
				}

				GameObject water = box.transform.FindChild("oceanclosewater").gameObject;

				Material[] materials = water.renderer.materials;

				water.renderer.materials = materials;
			}
		}

	}

	public string getUnderneathTileType(float x, float y)
	{
		// Checks ten cells one unit apart with increasing y and returns the first non-empty tile
		// type, or an empty string when none is found.
		for(int i = 0; i < 10; i++)
		{
			BlockBehaviour behaviour = getTileAt(x, y + i);
			if(behaviour != null && behaviour.tileType != string.Empty)
			{
				return behaviour.tileType;
			}
		}
		return string.Empty;
	}

	public BlockBehaviour getTileAt(float x, float y)
	{
		// The world position is shifted by the block offsets and truncated to a cell, so e.g. 3.9
		// maps to cell 3.
		x -= BlockBehaviour.offx;
		y -= BlockBehaviour.offy;
		int ix = (int)x;
		int iy = (int)y;
		return blockMap.getBlockBehaviour(ix, iy);
	}

	public bool positionInLevel(Vector3 position)
	{
		// The comparisons are strict, so a point exactly on a bound counts as outside.
		if( position.x > levelMinX &&
			position.x < levelMaxX &&
			position.y > levelMinY &&
			position.y < levelMaxY)
		{
			return true;
		}
		return false;
	}

	public static bool raining()
	{
		// Only stormy, rain or hail extra weather counts; the day and cave layers never do.
		return additionalWeather == null ? false : additionalWeather is LevelWeatherStormy || additionalWeather is LevelWeatherRain || additionalWeather is LevelWeatherHail;
	}

	public void addWindForce(Rigidbody rigidbody, float modifier)
	{

		// After scaling by 16 the push is 4 left per unit of modifier and 1.6 times
		// (sin(ticks/100) + 1) up; since ticks stays within 0 to 1, that upward factor is about
		// 1.6.
		modifier *= 16;
		if(rigidbody != null)
		{
			rigidbody.AddForce(Vector3.left * 0.25f * modifier);
			rigidbody.AddForce(Vector3.up * 0.1f * (Mathf.Sin(ticks/100.0f)+1) * modifier);
		}
	}
}
