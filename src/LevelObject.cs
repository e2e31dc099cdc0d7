/*
 * Describes a rectangle placed in a level, with x, y as its minimum corner, and classifies it
 * against the bounds of Level.current. The point tests are strict, so a point on an edge counts as
 * outside, and the buffered variants widen the range by the buffer on both sides.
 * horizontallyAligned picks a side wall over the floor or ceiling. getMapSide, levelSide and
 * displayDebugRect build on that choice, and the colliding checks compare against the level's
 * middle lines.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0219, 0168 

public class LevelObject{

public string name;
public float x = 0;
public float y = 0;
public float width = 0;
public float height = 0;
public Dictionary<string, string> properties = new Dictionary<string, string>(); 

/// <summary>
/// Draws only the two vertical sides at depth 10, green when horizontallyAligned and red otherwise.
/// </summary>
public void displayDebugRect(){
	Color c = Color.red;
	if(horizontallyAligned()) c = Color.green;
	Debug.DrawLine(new Vector3(x, y, 10), new Vector3(x, y + height, 10), c);
	Debug.DrawLine(new Vector3(x + width, y, 10), new Vector3(x + width, y + height, 10), c);
}

public bool pointIn(float px, float py){
	if(px > x && px < x + width && py > y && py < y + height) return true;
	return false;
}

public bool pointInX(float px){
	if(px > x && px < x + width) return true;
	return false;
}

public bool pointInY(float py){
	if(py > y && py < y + height) return true;
	return false;
}

public bool pointInXBuffer(float px, float buffer){
	if(px > x - buffer && px < x + width + buffer) return true;
	return false;
}

public bool pointInYBuffer(float py, float buffer){
	if(py > y - buffer && py < y + height + buffer) return true;
	return false;
}

/// <summary>
/// Compares the distance to the nearer side wall with the distance to the nearer floor or ceiling.
/// If either is positive, the closer side wall wins: x 1 in bounds 0 to 20 with y 5 in 0 to 10
/// gives 1 &lt; 5, so true. If both are non-positive, a rectangle no wider than it is tall counts
/// as aligned.
/// </summary>
public bool horizontallyAligned(){
	float leftDist = x - Level.current.levelMinX;
	float rightDist = Level.current.levelMaxX - x;
	float floorDist = y - Level.current.levelMinY;
	float cielDist = Level.current.levelMaxY - y;
	float horzMin = Mathf.Min(leftDist, rightDist);
	float vertMin = Mathf.Min(floorDist, cielDist);

	if(horzMin > 0 || vertMin > 0) return horzMin < vertMin;

	if(width > height) return false;
	return true;
}

public bool collidingVertically(Transform transform){
	// A transform can only collide vertically when it is at or beyond levelMaxY or levelMinY, on
	// the same side of the middle line as this object, and within 4 units of its x range.
	if(transform.position.y < Level.current.levelMaxY && transform.position.y > Level.current.levelMinY) return false;
	if((transform.position.y > Level.current.levelMiddleY) != (y > Level.current.levelMiddleY)) return false;
	return pointInXBuffer(transform.position.x, 4f);
}

public bool collidingHorizontally(Transform transform){
	if(transform.position.x < Level.current.levelMaxX && transform.position.x > Level.current.levelMinX) return false;
	if((transform.position.x > Level.current.levelMiddleX) != (x > Level.current.levelMiddleX)) return false;
	return pointInYBuffer(transform.position.y, 4f);
}

public int getMapSide(){
	if(horizontallyAligned()){
		// -1 means the left or bottom side and 1 the right or top, matching the letters from
		// levelSide.
		return x < Level.current.levelMiddleX ? -1 : 1;
	}else{
		return y < Level.current.levelMiddleY ? -1 : 1;
	}
}

public string levelSide(){
	if(horizontallyAligned()){
		return x < Level.current.levelMiddleX ? "L" : "R";
	}else{
		return y < Level.current.levelMiddleY ? "B" : "T";
	}
}


}

public class LevelProperties {
	public float glowWormFrequency = 0;
	public float wormFrequency = 1f;
	public float rockFrequency = 1f;


	public static Dictionary<string, LevelProperties> defaults = new Dictionary<string, LevelProperties>(); 
	public static bool _initialised = false;

	/// <summary>
	/// The body runs only once. It registers "default" with field defaults and "cave" with
	/// wormFrequency 0, rockFrequency 5 and glowWormFrequency 5.
	/// </summary>
	public static void init(){
		if(_initialised) return;
		_initialised = true;
		LevelProperties d = setup("default");
		
		d = setup("cave");
		d.wormFrequency = 0f;
		d.rockFrequency = 5f;
		d.glowWormFrequency = 5f;

	}

	/// <summary>
	/// Creates an entry with field defaults, replacing any of the same name, and returns it so the
	/// caller can adjust it.
	/// </summary>
	public static LevelProperties setup(string name){
		LevelProperties p = new LevelProperties();
		defaults[name] = p;
		return p;
	}

}
