/// <summary>
/// Computes and caches world bounds for a game object. The first call takes its renderer bounds,
/// else its collider bounds, else a point at its position. It merges in renderer bounds from
/// GameObjectTools.getAllGameObjects, skipping particle effects, and stores the result with the
/// object's position. Later calls shift the stored box by how far the object has moved.
/// </summary>
public class CachedBounds{
public static System.Collections.Generic.Dictionary<UnityEngine.GameObject,CachedBounds> cachedBounds = new System.Collections.Generic.Dictionary<UnityEngine.GameObject,CachedBounds>();
/// <summary>
/// Object names whose bounds always come straight from the collider, uncached; filled lazily by
/// setupBoundsDictionary.
/// </summary>
public static System.Collections.Generic.Dictionary<string,bool> useBounds;
public UnityEngine.Bounds b;
public UnityEngine.Vector3 position;
public CachedBounds(){}
public static void  setupBoundsDictionary (){
if ( useBounds != null){
return ;
}
useBounds = new System.Collections.Generic.Dictionary<string,bool>();
useBounds["player"] = true;
useBounds["bear"] = true;
}
public static void  reset(UnityEngine.GameObject go){
if ( cachedBounds.ContainsKey(go)){
cachedBounds.Remove(go);
}
}
public static UnityEngine.Bounds getBounds(UnityEngine.GameObject go){
CachedBounds s ;
if ( cachedBounds.TryGetValue(go,out s)){
var cached = s.b;
// Translation only: cached at (0,0,0) with center (1,2,3), an object now at (5,0,0) gets center
// (6,2,3); rotation and scale changes are not reflected.
cached.center = cached.center - s.position + go.transform.position;
return cached;
}
setupBoundsDictionary();
if ( useBounds.ContainsKey(go.name)){
return go.collider.bounds;
}
var bounds = new UnityEngine.Bounds();
var q = go.transform.rotation;
if ( go.renderer != null){
bounds = go.renderer.bounds;
} else {
if ( go.collider != null){
bounds = go.collider.bounds;
} else {
bounds.center = go.transform.position;
bounds.min = go.transform.position;
bounds.max = go.transform.position;
}
}
go.transform.rotation = q;
// Other objects are merged only when this one has children.
if ( go.transform.childCount > 0){
var list = GameObjectTools.getAllGameObjects(go);
foreach ( var part in list){
if ( part == null){
UnityEngine.Debug.Log("Bad cached all game objects");
UnityEngine.Debug.Log(go.name);
continue;
}
if ( part.renderer != null){
// Particle renderers are skipped so their spread does not inflate the box.
if ( part.particleEmitter != null){
continue;
}
if ( part.GetComponent("ParticleSystem") != null){
continue;
}
var tBounds = part.renderer.bounds;
bounds.min = Tools.Vector3Min(tBounds.min, bounds.min);
bounds.max = Tools.Vector3Max(tBounds.max, bounds.max);
}
}
}
var entry = new CachedBounds();
entry.b = bounds;
entry.position = go.transform.position;
CachedBounds.cachedBounds[go] = entry;
return bounds;
}
}
