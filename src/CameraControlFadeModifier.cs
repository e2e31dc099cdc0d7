/*
 * Holds one named fade and flash layer for CameraControl; update runs once per frame before
 * getAlpha.
 */
using UnityEngine;

public class CameraControlFadeModifier
{
	public string name;

	public Color flashColor;

	public float flashTicks;

	public float flashLength = 10f;

	public float flashAmount;

	public float flashBloom;

	public bool flashFadeAudio;

	public float fade;

	public Color getColor()
	{
		return this.flashColor;
	}

	public void update()
	{
		// Clamping comes before the decay below, so fade can end slightly under 0 until getAlpha
		// clamps it. Starting from 1, menufade clears in 100 updates and introfade in 500.
		this.fade = Interpolation.clamp(this.fade, 0f, 1f);
		if (this.flashBloom > 0f)
		{
			this.flashBloom -= 0.01f;
		}
		if (this.name == "menufade")
		{
			this.fade -= 0.01f;
		}
		if (this.name == "introfade")
		{
			this.fade -= 0.002f;
		}
		if (this.flashTicks > 0f)
		{
			this.flashTicks += 1f;
		}
		if (this.flashTicks > this.flashLength)
		{
			this.flashTicks = 0f;
		}
	}

	/// <summary>
	/// A running flash overrides the fade value.
	/// </summary>
	public float getAlpha()
	{
		if (this.flashTicks > 0f)
		{
			return this.flashAmount * (1f - this.flashTicks / this.flashLength);
		}
		return Interpolation.clamp(this.fade, 0f, 1f);
	}
}
