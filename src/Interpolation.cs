/*
 * Static easing and range helpers for animation, mostly over a normalised t from 0 to 1.
 */
using UnityEngine;

public class Interpolation {

	/// <summary>
	/// Moves at most speed per call and snaps to dest once within speed: (0.95, 1, 0.1) gives 1.
	/// </summary>
	public static float tendTowards(float current, float dest, float speed){
		if(Mathf.Abs(current - dest) < speed){
			return dest;
		} else if (current < dest){
			return current + speed;
		} else {
			return current - speed;
		}
	}

	/// <summary>
	/// Returns how far t lies between start and end, clamped: (10, 20, 15) gives 0.5.
	/// </summary>
	public static float fromTo(float start, float end, float t){
		if(t < start){
			return 0f;
		} else if (t > end){
			return 1f;
		}
		return (t - start) / (end - start);
	}
	public static float linear(float start, float end, float t){
		return start + (end - start) * t;
	}
	/// <summary>
	/// Not clamped: (0, 10, 0, 1, 2) gives 20, where linearRangeClamp gives 10.
	/// </summary>
	public static float linearRange(float start, float end, float tStart, float tEnd, float t){
		float dist = (t - tStart) / (tEnd - tStart);
		return linear(start, end, dist);
	}
	public static float linearRangeClamp(float start, float end, float tStart, float tEnd, float t){
		float dist = (t - tStart) / (tEnd - tStart);
		return clamp(linear(start, end, dist), Mathf.Min(start, end), Mathf.Max(start, end));
	}
	public static float squareSquareInterpolateLock(float start, float finish, float t){
		t = clamp(t, 0f, 1f);
		return squareSquareInterpolate(start, finish, t);
	}
	/// <summary>
	/// Quadratic ease-in-out: t = 0.25 gives 0.125 of the way, t = 0.5 gives 0.5 and t = 0.75 gives
	/// 0.875.
	/// </summary>
	public static float squareSquareInterpolate(float start, float finish, float t){
		t = t * 2;

		if(t < 1){
			return start + (finish - start) * Mathf.Pow (t, 2)/2;
		}

		return start + (finish - start) * ((-Mathf.Pow((t - 2),2) + 2)/2);
	}
	public static float dampenInterpolateLock(float start, float finish, float t){
		t = clamp(t, 0f, 1f);
		return dampenInterpolate(start, finish, t);
	}


	// Wave that dampens over time.
	public static float dampenInterpolate(float start, float finish, float t){

		float sqrted = Mathf.Sqrt(t);

		// At t = 1, (1 - sqrted) squared is 0, so the result lands exactly on finish.
		float end = 1 - ((Mathf.Sin((15 * (Mathf.Pow(sqrted, 2.5f) - 5))/Mathf.PI) * Mathf.Pow((1 - sqrted), 2))/0.95f);

		return start + (end * (finish - start));
	}

	/// <summary>
	/// Rises from 0 at t = 0 to 1 at t = 0.25 (where the square root is 0.5), then falls back to 0
	/// at t = 1.
	/// </summary>
	public static float buttonHit(float t){

		float sqrted = Mathf.Sqrt(t);
		float offset = sqrted - 0.5f;
		float quad = -(offset * offset) + 0.25f;
		return quad * 4;
	}

	/// <summary>
	/// low is checked first, so when low is greater than high the result is high.
	/// </summary>
	public static int clamp(int val, int low, int high){
		if(val < low){
			val = low;
		}
		if(val > high){
			val = high;
		}
		return val;
	}
	public static float clamp(float val, float low, float high){
		if(val < low){
			val = low;
		}
		if(val > high){
			val = high;
		}
		return val;
	}

	/// <summary>
	/// Triangle pulse across [low, high]: 0 outside the range, 1 at its midpoint and linear in
	/// between.
	/// </summary>
	public static float pingPong(float ticks, float low, float high){
		if(ticks < low){
			return 0f;
		}
		if(ticks > high){
			return 0f;
		}
		float t = (ticks - low) / (high - low);

		if(t < 0.5f){
			return t*2.0f;
		} else if (t > 0.5f){
			return 1.0f - ((t - 0.5f)*2.0f);
		} else {
			return 1f;
		}
	}
}
