using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds colour-curve post effects from strings such as "0,0.5,1-1": a "-" separates two curves,
/// and only the first of them is applied.
/// </summary>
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

	public void setTint(float r, float g, float b)
	{
		// Tint changes smaller than 0.01 on every channel are ignored, so the curves are not
		// rebuilt.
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
		ColorCorrectionCurves result = Camera.allCameras[0].GetComponent("ColorCorrectionCurves") as ColorCorrectionCurves;
		return result;
	}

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
		// An empty channel string falls back to the identity curve.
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
		AnimationCurve[] array = this.buildFromString(r, this.tintr);
		AnimationCurve[] array2 = this.buildFromString(g, this.tintg);
		AnimationCurve[] array3 = this.buildFromString(b, this.tintb);
		curves.mode = ColorCorrectionMode.Simple;
		curves.useDepthCorrection = false;
		curves.redChannel = array[0];
		curves.greenChannel = array2[0];
		curves.blueChannel = array3[0];
		curves.Start();
	}

	public AnimationCurve[] buildFromString(string vals, float tint)
	{
		AnimationCurve[] array = new AnimationCurve[2];
		if (vals.IndexOf("-") != -1)
		{
			string[] array2 = vals.Split("-".ToCharArray());
			array[0] = this.build(this.parseFloatArray(array2[0], tint));
			array[1] = this.build(this.parseFloatArray(array2[1], tint));
		}
		else
		{
			array[0] = this.build(this.parseFloatArray(vals, tint));
			array[1] = this.build(this.parseFloatArray(vals, tint));
		}
		return array;
	}

	public float[] parseFloatArray(string strs, float tint)
	{
		// A single value v becomes "0,v", a ramp from 0 up to v.
		if (strs.Split(",".ToCharArray()).Length == 1)
		{
			strs = "0," + strs;
		}
		string[] array = strs.Split(",".ToCharArray());
		float[] array2 = new float[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			// Parsed with the invariant culture, so a comma decimal separator elsewhere does not
			// break the values.
			array2[i] = float.Parse(array[i], CultureInfo.InvariantCulture) * tint;
		}
		return array2;
	}

	public AnimationCurve build(float[] vals)
	{
		AnimationCurve animationCurve = new AnimationCurve();
		for (int i = 0; i < vals.Length; i++)
		{
			// The keys are spread evenly from 0 to 1. Each tangent is the slope to the next or
			// previous key, so the segments come out linear.
			Keyframe keyframe = new Keyframe((float)i / (float)(vals.Length - 1), vals[i]);
			if (i < vals.Length - 1)
			{
				float num = vals[i + 1] - vals[i];
				float num2 = 1f / (float)(vals.Length - 1);
				keyframe.outTangent = num / num2;
			}
			if (i > 0)
			{
				float num3 = -(vals[i - 1] - vals[i]);
				float num4 = 1f / (float)(vals.Length - 1);
				keyframe.inTangent = num3 / num4;
			}
			animationCurve.AddKey(keyframe);
		}
		return animationCurve;
	}
}
