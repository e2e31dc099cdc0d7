using UnityEngine;
using System.Collections.Generic;

public class Tools {

	public static Dictionary<string, int> resourceCounts = new Dictionary<string, int>();

	public static List<T> clone<T>(List<T> list){
		return new List<T>(list);
	}

	public static T[] reverse<T>(T[] array){
		T[] reversed = (T[])array.Clone();
		System.Array.Reverse(reversed);
		return reversed;
	}

	public static bool arrayContains(string[] array, string value){
		return System.Array.IndexOf(array, value) != -1;
	}

	/// <summary>
	/// The same seed always gives the same number, from min to max inclusive (Jenkins'
	/// one-at-a-time hash).
	/// </summary>
	public static int jenkinsRange(string seed, int min, int max){
		uint hash = 0;
		foreach(char c in seed){
			hash += c;
			hash += hash << 10;
			hash ^= hash >> 6;
		}
		hash += hash << 3;
		hash ^= hash >> 11;
		hash += hash << 15;
		return min + (int)(hash % (uint)(max - min + 1));
	}

	/// <summary>
	/// Replaces "***" with the number of one of the resources numbered from 000 up; the count is
	/// found once per name, ending at the first number missing after 000.
	/// </summary>
	public static string findRandomResource(string name){
		if(!resourceCounts.ContainsKey(name)){
			int count = 0;
			while(count < 999 && (count == 0 || Resources.Load(name.Replace("***", count.ToString("000"))) != null)){
				count++;
			}
			resourceCounts[name] = count;
		}
		return name.Replace("***", UnityEngine.Random.Range(0, resourceCounts[name]).ToString("000"));
	}

	public static string getRandomString(int length){
		string letters = "abcdefghijklmnopqrstuvwxyz0123456789";
		string result = string.Empty;
		for(int i = 0; i < length; i++){
			result += letters[UnityEngine.Random.Range(0, letters.Length)];
		}
		return result;
	}

	public static string getGUID(){
		return System.Guid.NewGuid().ToString();
	}

	public static Vector3 clampVector(Vector3 v, float min, float max){
		return new Vector3(Mathf.Clamp(v.x, min, max), Mathf.Clamp(v.y, min, max), Mathf.Clamp(v.z, min, max));
	}

	/// <summary>
	/// Caps each axis to within plus or minus the same axis of max.
	/// </summary>
	public static Vector3 capVector(Vector3 v, Vector3 max){
		return new Vector3(Mathf.Clamp(v.x, -max.x, max.x), Mathf.Clamp(v.y, -max.y, max.y), Mathf.Clamp(v.z, -max.z, max.z));
	}

	public static Vector3 randomBetweenVectors(Vector3 a, Vector3 b){
		return new Vector3(UnityEngine.Random.Range(a.x, b.x), UnityEngine.Random.Range(a.y, b.y), UnityEngine.Random.Range(a.z, b.z));
	}

	public static Vector3 multiplyVectors(Vector3 a, Vector3 b){
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public static Vector3 Vector3Min(Vector3 a, Vector3 b){
		return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
	}

	public static Vector3 Vector3Max(Vector3 a, Vector3 b){
		return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
	}

	public static Vector3 getMouseWorldPosition(){
		return UITools.mouseGameScreenCoordinates();
	}

	/// <summary>
	/// pos is the centre of the rectangle and size its full width and height.
	/// </summary>
	public static bool pointInRect(Vector2 pos, Vector2 size, Vector2 p){
		return Mathf.Abs(p.x - pos.x) <= size.x / 2 && Mathf.Abs(p.y - pos.y) <= size.y / 2;
	}

	public static float lockFloat(float val, float low, float high){
		return Interpolation.clamp(val, low, high);
	}

	public static int lockInt(int val, int low, int high){
		return Interpolation.clamp(val, low, high);
	}

	public static bool colorsClose(Color a, Color b, float distance){
		return Mathf.Abs(a.r - b.r) < distance && Mathf.Abs(a.g - b.g) < distance && Mathf.Abs(a.b - b.b) < distance && Mathf.Abs(a.a - b.a) < distance;
	}
}
