/*
 * Drives three things: a black screen-fade quad parented to the first camera, a screen shake, and
 * the fade volume that Audio.update reads. Fade sources are named CameraControlFadeModifier
 * entries, created on first request by getModifier. Each Update ticks them all and combines their
 * alphas and colors into the quad's color. getFade, setFade and flash all go through the same
 * named entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static CameraControl current;

	public GameObject fadeObject;

	public ScreenShake shake = new ScreenShake();

	public List<CameraControlFadeModifier> modifiers = new List<CameraControlFadeModifier>();

	public float cameraFadeVolume;

	/// <summary>
	/// The lookup never fails: an unknown name adds a new modifier with default values.
	/// </summary>
	public CameraControlFadeModifier getModifier(string name)
	{
        foreach (CameraControlFadeModifier modifier in this.modifiers)
        {
            if (modifier.name == name)
            {
                return modifier;
            }
        }
		CameraControlFadeModifier created = new CameraControlFadeModifier();
		created.name = name;
		this.modifiers.Add(created);
		return created;
	}

	private void Start()
	{
		this.fadeObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		this.fadeObject.name = "Fade Object";
		this.fadeObject.renderer.material.color = Color.black;
		this.fadeObject.transform.localScale = new Vector3(8f, 8f, 0.1f);
		this.fadeObject.transform.parent = base.transform;
		this.fadeObject.transform.localPosition = Vector3.forward * 1f;
		this.fadeObject.layer = GameConfig.layerSpecialUI;
		// The quad sits 1 unit in front of the first camera, on the special UI layer.
		base.transform.parent = Camera.allCameras[0].transform;
		UnityEngine.Object.Destroy(this.fadeObject.collider);
		CameraControl.current = this;
		// Running Update once here sets the quad and cameraFadeVolume before any later frame reads
		// them.
		this.Update();
	}

	public float getFade(string reason)
	{
		CameraControlFadeModifier modifier = this.getModifier(reason);
		return modifier.fade;
	}

	public void setFade(string reason, float fade)
	{
		CameraControlFadeModifier modifier = this.getModifier(reason);
		modifier.fade = fade;
	}

	public float extraBloomIntensity()
	{
		float bloom = 0f;
        foreach (CameraControlFadeModifier modifier in this.modifiers)
        {
            bloom += modifier.flashBloom;
        }
		return bloom;
	}

	public bool isFading()
	{
        foreach (CameraControlFadeModifier modifier in this.modifiers)
        {
            if (modifier.fade > 0f)
            {
                return true;
            }
        }
		return false;
	}

	/// <summary>
	/// A new flash on a name is ignored while that name's flash is still running. Example: with
	/// amount 0.8, the next update makes flashTicks 2, so the alpha is 0.8 * (1 - 2/10) = 0.64. It
	/// falls to 0 at tick 10, after which the flash ends.
	/// </summary>
	public void flash(string reason, Color col, float amount)
	{
		CameraControlFadeModifier modifier = this.getModifier(reason);
		if (modifier.flashTicks > 0f)
		{
			return;
		}
		modifier.flashAmount = amount;
		modifier.flashColor = col;
		modifier.flashTicks = 1f;
		modifier.flashLength = 10f;
		modifier.flashFadeAudio = false;
	}

	private void Update()
	{
		// Needs at least two cameras; from frame 5 on, the far clip planes are set every frame.
		if (Time.frameCount >= 5)
		{
			Camera.allCameras[0].camera.farClipPlane = 10000f;
			Camera.allCameras[1].camera.farClipPlane = 1000f;
		}
		this.shake.update();
		base.camera.transform.position += this.shake.getShake() / 2f;
		Color color = Color.black;
		float fadeAlpha = 0f;
		bool fading = false;
		bool fadingVolume = false;
        foreach (CameraControlFadeModifier modifier in this.modifiers)
        {
            modifier.update();
            if (modifier.fade > 0f)
            {
                fading = true;
                if (modifier.name != "swaplevel")
                {
                    fadingVolume = true;
                }
            }
            float alpha = modifier.getAlpha();
            color = color * (1f - alpha) + modifier.getColor() * alpha;
            // Alphas combine as 1 - (1-a)(1-b), so two layers at 0.5 give 0.75.
            fadeAlpha = 1f - (1f - fadeAlpha) * (1f - modifier.getAlpha());
        }
		// Any active fade forces black, which drops the flash colors.
		if (fading)
		{
			color = Color.black;
		}
		// The volume dips only if a modifier other than swaplevel is fading. Flashes alone leave
		// it at 1, but once it does dip, the flash alpha counts too.
		if (fadingVolume)
		{
			this.cameraFadeVolume = 1f - fadeAlpha;
		}
		else
		{
			this.cameraFadeVolume = 1f;
		}
		color.a = fadeAlpha;
		this.fadeObject.renderer.material.color = color;
		this.fadeObject.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		// Below 0.01 the quad is hidden rather than drawn almost clear.
		if (fadeAlpha <= 0.01f)
		{
			this.fadeObject.renderer.enabled = false;
		}
		else
		{
			this.fadeObject.renderer.enabled = true;
		}
	}
}
