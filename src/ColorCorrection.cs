/*
 * Turns curve strings into AnimationCurves for the ColorCorrectionCurves component on the first
 * camera, with a per-channel tint scaling every value. setColor remembers the strings so that
 * setTint can rebuild the curves with new tints. Each channel string is either one comma list or
 * two lists joined by a dash, and only the first list is applied.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ColorCorrection
{
	public static ColorCorrection current;

	public string currentr;

	public string currentg;

	public string currentb;

	public float tintr = 1f;

	public float tintg = 1f;

	public float tintb = 1f;

	public void update()
	{
	}

	/// <summary>
	/// Changes under 0.01 on all three channels are ignored.
	/// </summary>
	public void setTint(float r, float g, float b)
	{
		if (Mathf.Abs(this.tintr - r) < 0.01f && Mathf.Abs(this.tintg - g) < 0.01f && Mathf.Abs(this.tintb - b) < 0.01f)
		{
			return;
		}
		this.tintr = r;
		this.tintg = g;
		this.tintb = b;
		this.setColor(this.currentr, this.currentg, this.currentb);
	}

	public void setKey(ref Keyframe keyf, float pos, float val)
	{
		keyf.time = pos;
		keyf.value = val;
	}

	public ColorCorrectionCurves getCurves()
	{
		return Camera.allCameras[0].GetComponent("ColorCorrectionCurves") as ColorCorrectionCurves;
	}

	/// <summary>
	/// The strings are stored before the component check, so a later setTint can still reapply
	/// them. An empty string means 1-1, a straight 0-to-1 ramp once parseFloatArray adds its
	/// leading 0.
	/// </summary>
	public void setColor(string r, string g, string b)
	{
		this.currentr = r;
		this.currentg = g;
		this.currentb = b;
		ColorCorrectionCurves curves = this.getCurves();
		if (curves == null)
		{
			return;
		}
		if (r == string.Empty)
		{
			r = "1-1";
		}
		if (g == string.Empty)
		{
			g = "1-1";
		}
		if (b == string.Empty)
		{
			b = "1-1";
		}
		AnimationCurve[] red = this.buildFromString(r, this.tintr);
		AnimationCurve[] green = this.buildFromString(g, this.tintg);
		AnimationCurve[] blue = this.buildFromString(b, this.tintb);
		curves.mode = ColorCorrectionMode.Simple;
		curves.useDepthCorrection = false;
		curves.redChannel = red[0];
		curves.greenChannel = green[0];
		curves.blueChannel = blue[0];
		curves.Start();
	}

	public AnimationCurve[] buildFromString(string vals, float tint)
	{
		AnimationCurve[] curves = new AnimationCurve[2];
		if (vals.IndexOf("-") != -1)
		{
			string[] parts = vals.Split("-".ToCharArray());
			curves[0] = this.build(this.parseFloatArray(parts[0], tint));
			curves[1] = this.build(this.parseFloatArray(parts[1], tint));
		}
		else
		{
			curves[0] = this.build(this.parseFloatArray(vals, tint));
			curves[1] = this.build(this.parseFloatArray(vals, tint));
		}
		return curves;
	}

	/// <summary>
	/// A single value becomes a ramp from 0: "0.8" with tint 0.5 gives [0, 0.4].
	/// </summary>
	public float[] parseFloatArray(string strs, float tint)
	{
		if (strs.Split(",".ToCharArray()).Length == 1)
		{
			strs = "0," + strs;
		}
		string[] parts = strs.Split(",".ToCharArray());
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			// Parsed with the invariant culture, so a comma decimal separator elsewhere does not
			// break the values.
			values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture) * tint;
		}
		return values;
	}

	/// <summary>
	/// Keys are spaced evenly over 0..1, and each tangent is the slope to its neighbour. For
	/// example, [0, 0.5, 1] gives keys at 0, 0.5 and 1 with slope 0.5/0.5 = 1.
	/// </summary>
	public AnimationCurve build(float[] vals)
	{
		AnimationCurve curve = new AnimationCurve();
		for (int i = 0; i < vals.Length; i++)
		{
			Keyframe keyframe = new Keyframe((float)i / (vals.Length - 1), vals[i]);
			if (i < vals.Length - 1)
			{
				float rise = vals[i + 1] - vals[i];
				float step = 1f / (vals.Length - 1);
				keyframe.outTangent = rise / step;
			}
			if (i > 0)
			{
				float rise = -(vals[i - 1] - vals[i]);
				float step = 1f / (vals.Length - 1);
				keyframe.inTangent = rise / step;
			}
			curve.AddKey(keyframe);
		}
		return curve;
	}
}
