/// <summary>
/// Caches a game object's collider, rigidbody and renderer in static per-object entries. An entry
/// is filled only after three frames have passed since the object was first looked up or last
/// reset; before that each getter reads the component directly. reset drops the entry, stamps the
/// frame, and also clears the GameObjectTools and CachedBounds caches for that object. The three
/// getters share the same logic.
/// </summary>
public class CachedAccess{
private UnityEngine.Collider collider;
private UnityEngine.Rigidbody rigidbody;
private UnityEngine.Renderer renderer;
public CachedAccess(){}
public static System.Collections.Generic.Dictionary<UnityEngine.GameObject,CachedAccess> gameObjects = new System.Collections.Generic.Dictionary<UnityEngine.GameObject,CachedAccess>();
/// <summary>
/// Frame at which an object was first looked up or last reset, used to delay caching.
/// </summary>
public static System.Collections.Generic.Dictionary<UnityEngine.GameObject,int> lastReset = new System.Collections.Generic.Dictionary<UnityEngine.GameObject,int>();
public static UnityEngine.Camera mainCamera = null;
public static UnityEngine.Camera guiCamera = null;
public static void  reset(UnityEngine.GameObject gobj){
// Only cached objects get a new stamp; an object never cached keeps its old stamp or none.
if ( gameObjects.ContainsKey(gobj)){
lastReset[gobj] = UnityEngine.Time.frameCount;
gameObjects.Remove(gobj);
}
GameObjectTools.clearAllGameObjectsCache(gobj);
CachedBounds.reset(gobj);
}
public static UnityEngine.Renderer getRenderer(UnityEngine.GameObject gobj){
CachedAccess access ;
if ( gameObjects.TryGetValue(gobj,out access)){
return access.renderer;
}
if ( lastReset.ContainsKey(gobj)){
// Example: stamped at frame 100, lookups at frames 100 to 102 read directly, and from frame 103
// the cache is built and used.
if (UnityEngine.Time.frameCount - lastReset[gobj] < 3){
return gobj.renderer;
}
} else {
lastReset[gobj] = UnityEngine.Time.frameCount;
return gobj.renderer;
}
setupGameObject(gobj);
return gameObjects[gobj].renderer;
}
public static UnityEngine.Rigidbody getRigidbody(UnityEngine.GameObject gobj){
CachedAccess access ;
if ( gameObjects.TryGetValue(gobj,out access)){
return access.rigidbody;
}
if ( lastReset.ContainsKey(gobj)){
if (UnityEngine.Time.frameCount - lastReset[gobj] < 3){
return gobj.rigidbody;
}
} else {
lastReset[gobj] = UnityEngine.Time.frameCount;
return gobj.rigidbody;
}
setupGameObject(gobj);
return gameObjects[gobj].rigidbody;
}
public static UnityEngine.Collider getCollider(UnityEngine.GameObject gobj){
CachedAccess access ;
if ( gameObjects.TryGetValue(gobj,out access)){
return access.collider;
}
if ( lastReset.ContainsKey(gobj)){
if (UnityEngine.Time.frameCount - lastReset[gobj] < 3){
return gobj.collider;
}
} else {
lastReset[gobj] = UnityEngine.Time.frameCount;
return gobj.collider;
}
setupGameObject(gobj);
return gameObjects[gobj].collider;
}
/// <summary>
/// Snapshot of all three components at this moment; later component changes are not seen until
/// reset is called.
/// </summary>
public static void setupGameObject (UnityEngine.GameObject gobj){
var c = new CachedAccess();
c.collider = gobj.collider;
c.rigidbody = gobj.rigidbody;
c.renderer = gobj.renderer;
gameObjects[gobj] = c;
}
}
