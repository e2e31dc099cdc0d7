/// <summary>
/// Saves a game object's world position, world rotation and local scale in a static per-object
/// table and writes them back on request. Applying for an object that was never stored only logs a
/// message.
/// </summary>
public class GameObjectStore{
public GameObjectStore(){}
public static System.Collections.Generic.Dictionary<UnityEngine.GameObject,StoredTransform> storedTransforms = new System.Collections.Generic.Dictionary<UnityEngine.GameObject,StoredTransform>();
public static void  storeTransform(UnityEngine.GameObject go){
var t = new StoredTransform();
t.position = go.transform.position;
t.rotation = go.transform.rotation;
t.scale = go.transform.localScale;
// Storing again overwrites the earlier snapshot; entries are never removed.
storedTransforms[go] = t;
}
public static void  applyTransform(UnityEngine.GameObject go){
if ( storedTransforms.ContainsKey(go)){
var t = storedTransforms[go];
go.transform.position = t.position;
go.transform.rotation = t.rotation;
go.transform.localScale = t.scale;
} else {
UnityEngine.Debug.Log("Empty stored trasnform " + go.name);
}
}
}
/// <summary>
/// Plain snapshot record filled by storeTransform.
/// </summary>
public class StoredTransform{
public UnityEngine.Vector3 position;
public UnityEngine.Vector3 scale;
public UnityEngine.Quaternion rotation;
public StoredTransform(){}
}
