using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blends named fade and flash modifiers into one full-screen black quad, and turns the fade into a
/// volume for Audio.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public static CameraControl current;

	public GameObject fadeObject;

	public ScreenShake shake = new ScreenShake();

	public List<CameraControlFadeModifier> modifiers = new List<CameraControlFadeModifier>();

	public float cameraFadeVolume;

	/// <summary>
	/// An unknown name creates a modifier and keeps it, so reading a fade also registers that name.
	/// </summary>
	public CameraControlFadeModifier getModifier(string name)
	{
        foreach (CameraControlFadeModifier cameraControlFadeModifier in this.modifiers)
        {
            if (cameraControlFadeModifier.name == name)
            {
                return cameraControlFadeModifier;
            }
        }
		CameraControlFadeModifier cameraControlFadeModifier2 = new CameraControlFadeModifier();
		cameraControlFadeModifier2.name = name;
		this.modifiers.Add(cameraControlFadeModifier2);
		return cameraControlFadeModifier2;
	}

	private void Start()
	{
		this.fadeObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		this.fadeObject.name = "Fade Object";
		this.fadeObject.renderer.material.color = Color.black;
		this.fadeObject.transform.localScale = new Vector3(8f, 8f, 0.1f);
		this.fadeObject.transform.parent = base.transform;
		this.fadeObject.transform.localPosition = Vector3.forward * 1f;
		this.fadeObject.layer = 26;
		// The quad sits 1 unit in front of the first camera, on layer 26, which is the special UI
		// layer.
		base.transform.parent = Camera.allCameras[0].transform;
		UnityEngine.Object.Destroy(this.fadeObject.collider);
		CameraControl.current = this;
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
		float num = 0f;
        foreach (CameraControlFadeModifier cameraControlFadeModifier in this.modifiers)
        {
            num += cameraControlFadeModifier.flashBloom;
        }
		return num;
	}

	public bool isFading()
	{
        foreach (CameraControlFadeModifier cameraControlFadeModifier in this.modifiers)
        {
            if (cameraControlFadeModifier.fade > 0f)
            {
                return true;
            }
        }
		return false;
	}

	public void flash(string reason, Color col, float amount)
	{
		CameraControlFadeModifier modifier = this.getModifier(reason);
		// A flash that is still running is not restarted.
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
		if (Time.frameCount >= 5)
		{
			Camera.allCameras[0].camera.farClipPlane = 10000f;
			Camera.allCameras[1].camera.farClipPlane = 1000f;
		}
		this.shake.update();
		base.camera.transform.position += this.shake.getShake() / 2f;
		Color color = Color.black;
		float num = 0f;
		bool flag = false;
		bool flag2 = false;
        foreach (CameraControlFadeModifier cameraControlFadeModifier in this.modifiers)
        {
            cameraControlFadeModifier.update();
            if (cameraControlFadeModifier.fade > 0f)
            {
                flag = true;
                // A "swaplevel" fade darkens the screen but does not lower the volume.
                if (cameraControlFadeModifier.name != "swaplevel")
                {
                    flag2 = true;
                }
            }
            float alpha = cameraControlFadeModifier.getAlpha();
            color = color * (1f - alpha) + cameraControlFadeModifier.getColor() * alpha;
            // Alphas combine as 1-(1-a)(1-b), so two 0.5 layers give 0.75.
            num = 1f - (1f - num) * (1f - cameraControlFadeModifier.getAlpha());
        }
		// While any fade is active the colour is forced to black and flash colours are ignored.
		if (flag)
		{
			color = Color.black;
		}
		if (flag2)
		{
			this.cameraFadeVolume = 1f - num;
		}
		else
		{
			this.cameraFadeVolume = 1f;
		}
		color.a = num;
		this.fadeObject.renderer.material.color = color;
		this.fadeObject.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		// Below 1% opacity the quad is hidden altogether.
		if (num <= 0.01f)
		{
			this.fadeObject.renderer.enabled = false;
		}
		else
		{
			this.fadeObject.renderer.enabled = true;
		}
	}
}
