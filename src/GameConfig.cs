/*
 * Holds global version strings, layer numbers and detail settings. setupDetails expects the named
 * scene objects to exist. It turns settings off on quality level 0, lowers object densities in the
 * editor, then removes the effects and particles those settings rule out.
 */
using System;
using UnityEngine;

public class GameConfig
{
	public static string version = "2.02";

	public static string versionName = "Alpha 2, Patch 2";

	public static int layerNormal = 5;

	public static int layerUI = 20;

	public static int layerSpecialUI = 26;

	public static bool reducedDetail = true;

	public static float detailRockDecorationFrequency = 30f;

	public static float detailStormObjectFrequency = 10f;

	public static float detailRainObjectFrequency = 5f;

	public static float detailWaterfallWater = 160f;

	public static float detailWaterBoneWindow = 1000f;

	public static float detailWaterWindow = 1000f;

	public static bool detailBloom = true;

	public static bool detailColorCorrection = true;

	public static bool experimentalChanges;

	public static bool shootingVideo;

	public static bool hideUI;

	public static bool fixShittyUnityBug;

	public static void setupDetails()
	{
		// In the editor, experimental changes are on and the game keeps running in the background.
		GameConfig.experimentalChanges = Application.isEditor;
		Application.runInBackground = Application.isEditor;
		if (GameConfig.shootingVideo)
		{
			for (int i = 0; i < 20; i++)
			{
				Debug.Log("WARNIGN: SHOOT VIDEO UPATE");
			}
		}
		// Only quality level 0 reduces detail; every other level leaves reducedDetail false.
		GameConfig.reducedDetail = false;
		if (QualitySettings.GetQualityLevel() == 0)
		{
			GameConfig.reducedDetail = true;
			GameConfig.detailBloom = false;
			GameConfig.detailColorCorrection = false;
		}
		if (Application.isEditor)
		{
			GameConfig.detailRockDecorationFrequency = 0f;
			GameConfig.detailStormObjectFrequency = 0f;
			GameConfig.detailRainObjectFrequency = 0f;
			GameConfig.detailWaterfallWater = 20f;
			GameConfig.detailWaterBoneWindow = 40f;
			GameConfig.detailWaterWindow = 40f;
		}
		if (GameConfig.reducedDetail)
		{
			UnityEngine.Object.Destroy(GameObject.Find("decorations-17").GetComponent("ParticleSystem"));
			UnityEngine.Object.Destroy(GameObject.Find("BackgroundRain/rainparticlezone/Rain Particles").particleEmitter);
			UnityEngine.Object.Destroy(GameObject.Find("BackgroundStorm/rainparticlezone/Rain Particles").particleEmitter);
			UnityEngine.Object.Destroy(GameObject.Find("OceanClose-watersparkle-particles").particleEmitter);
			GameObject.Find("fogObject").renderer.enabled = false;
			// Removes the sss material from oceanclosewater under OceanClose-water1 to
			// OceanClose-water3.
			for (int j = 1; j <= 3; j++)
			{
				GameObject go = GameObject.Find("OceanClose-water" + j + "/oceanclosewater");
				GameObjectTools.deleteMaterial(go, "sss");
			}
		}
		if (!GameConfig.detailBloom)
		{
			UnityEngine.Object.Destroy(CachedAccess.mainCamera.GetComponent("BloomAndLensFlares"));
		}
		if (!GameConfig.detailColorCorrection)
		{
			UnityEngine.Object.Destroy(CachedAccess.mainCamera.GetComponent("ColorCorrectionCurves"));
		}
	}

	/// <summary>
	/// True for aspect ratios within 0.01 of 1.777: 1920/1080 is about 1.778 and passes, while
	/// 16:10 at 1.6 does not.
	/// </summary>
	public static bool sixteenByNine()
	{
		return Mathf.Abs(Camera.allCameras[0].aspect - 1.777f) < 0.01f;
	}
}
