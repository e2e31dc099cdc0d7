/*
 * Creates each scene object by name and attaches its components by type name. The cameras, lights,
 * placeholders, particle holders and the player's capsule, body, joints and animation clips all
 * exist before any script component is added. Last, Main adds the scripts and passes args to
 * Host.Run.
 */
using UnityEngine;

/// <summary>
/// The start: builds what the engine's scene held, as blank placeholders named as the scripts find
/// them, adds the scripts in the order they need each other, and hands over to the frame loop.
/// </summary>
public class Program {

	/// <summary>
	/// A call with no component names gives a bare object that only carries its name.
	/// </summary>
	static GameObject make(string name, params string[] components){
		GameObject go = new GameObject(name);
		foreach(string component in components){
			go.AddComponent(component);
		}
		return go;
	}

	/// <summary>
	/// The new object is returned, not the parent, so calls can be nested to build a chain, as the
	/// spine joints are.
	/// </summary>
	static GameObject child(GameObject parent, string name, params string[] components){
		GameObject go = make(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	public static void Main(string[] args){
		GameObject mainCamera = make("Main Camera", "Camera", "BloomAndLensFlares", "ColorCorrectionCurves");
		// Unity's Camera.main finds a camera by this tag.
		mainCamera.tag = "MainCamera";
		// The camera sits 52 units back on z, facing along +z.
		mainCamera.transform.position = new Vector3(0, 0, -52);
		GameObject guiCamera = make("GUI Camera", "Camera");
		guiCamera.transform.position = mainCamera.transform.position;

		make("TextBase", "Renderer", "TextMesh");
		foreach(string light in new string[]{ "PlayerLight", "InventoryLight", "BackingLight", "ForwardLight", "LightningLight", "CraftingScreenLight", "FireLight" }){
			make(light, "Light");
		}
		// The seven Background names match LevelWeather's background strings; LevelWeather.update
		// finds them by name and moves each to the origin.
		foreach(string placeholder in new string[]{ "Empty", "OceanClose", "Jungle", "JungleWater", "JungleCaverns", "FarMountain", "climbingnode", "WaterfallTop", "WaterfallBottom",
			"BackgroundAfternoon", "BackgroundMorning", "BackgroundNight", "BackgroundStorm", "BackgroundRain", "BackgroundInside", "BackgroundModification" }){
			make(placeholder);
		}
		foreach(string shown in new string[]{ "water", "fogObject", "Plane002", "ItemBacking", "HeatHaze", "LightGlow" }){
			make(shown, "Renderer");
		}
		// Registers an empty clip named "open", so the name exists with no motion in it.
		make("bin", "Renderer", "Animation").animation.AddClip(new AnimationClip(), "open");
		make("OceanClose-watersparkle-particles", "ParticleEmitter");
		for(int i = 1; i <= 3; i++){
			// With i = 1 this makes "OceanClose-water1" with a rendered child "oceanclosewater"; i
			// runs to 3.
			child(make("OceanClose-water" + i), "oceanclosewater", "Renderer");
		}
		GameObject particles = make("Particles");
		foreach(string effect in new string[]{ "FireParticles", "SmokeParticles", "SmoulderingParticles", "BubbleParticles", "GlowWormParticles", "FuseLit" }){
			child(particles, effect, "ParticleEmitter");
		}

		GameObject player = make("player", "Rigidbody", "CapsuleCollider", "WaterObject");
		// This is the capsule added by make just above.
		CapsuleCollider capsule = player.collider as CapsuleCollider;
		capsule.height = 1;
		capsule.radius = 0.25f;
		GameObject man = child(player, "man", "Animation", "Renderer");
		foreach(string clip in new string[]{ "idle", "walk", "run", "limp", "jump_start", "jump_cycle", "point_in", "point_cycle", "climbing", "climb_rope_vertical",
			"swim", "throw", "dead", "tread_water", "dive_in", "dive_cycle", "dive_out", "crawl", "crawl_idle", "hang", "hang_out", "hang_onehand", "hang_onehand_out",
			"impact", "impact_small", "impact_medium", "impact_large", "strike_axe", "strike_pickaxe", "swing", "shoot", "aim" }){
			// Each clip name is registered with an empty clip.
			man.animation.AddClip(new AnimationClip(), clip);
		}
		foreach(string part in new string[]{ "C:cape", "C:chest", "C:leg", "C:head", "C:arm" }){
			child(man, part, "Renderer");
		}
		// Builds the chain Spine1 to Spine2 to Spine3 to Neck and raises the neck 0.4 above
		// Spine3.
		GameObject neck = child(child(child(child(man, "C:Jnt_Spine1"), "C:Jnt_Spine2"), "C:Jnt_Spine3"), "C:Jnt_Neck");
		neck.transform.localPosition = Vector3.up * 0.4f;
		// child returns the finger, so transform.parent is the hand, which goes to (0.3, 0.1, 0)
		// under man; the finger stays at the hand's origin.
		child(child(man, "C:Jnt_R_Hand"), "C:Jnt_R_Finger").transform.parent.localPosition = new Vector3(0.3f, 0.1f, 0);
		child(man, "C:Jnt_L_Hand").transform.localPosition = new Vector3(-0.3f, 0.1f, 0);
		foreach(string dust in new string[]{ "RunParticles", "RunUnderwaterParticles" }){
			child(player, dust, "ParticleEmitter", "ParticleAnimator");
		}

		// GameInterface first: SwitchToLevel reads it inside Player.Start. CameraControl sits on the
		// interface camera, since it moves itself under the main camera. Player.Start makes the
		// level and the save folders that MainMenu.Start then uses.
		make("GameInterface", "GameInterface");
		guiCamera.AddComponent("CameraControl");
		make("AudioListener", "AudioListenerUpdator");
		player.AddComponent("Player");
		make("MainMenuObject", "MainMenu");

		Host.Run(args);
	}
}
