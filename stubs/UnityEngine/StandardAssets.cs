// Stand-in for the engine's standard image effects that src/ names: they keep the values set on
// them and draw nothing.
using UnityEngine;

public enum ColorCorrectionMode { Simple = 0, Advanced = 1 }

public class ColorCorrectionCurves : MonoBehaviour
{
	public ColorCorrectionMode mode;
	public bool useDepthCorrection;
	public AnimationCurve redChannel;
	public AnimationCurve greenChannel;
	public AnimationCurve blueChannel;

	public void Start() { }
}

public class BloomAndLensFlares : MonoBehaviour
{
	public float bloomIntensity;
	public float sepBlurSpread;
}
