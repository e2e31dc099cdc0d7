/// <summary>
/// Swaps colliders for mesh colliders and restores them later. setColliderToMesh records the
/// current collider as a ColliderDefinition keyed by instance id before replacing it, and
/// revertCollision applies the recorded definition. Both reset CachedAccess so cached component
/// lookups are refreshed.
/// </summary>
public class CollisionTools{
public CollisionTools(){}
public static System.Collections.Generic.Dictionary<int,ColliderDefinition> colliderHistory = new System.Collections.Generic.Dictionary<int,ColliderDefinition>();
public static void  setCollidersToMesh(UnityEngine.GameObject gobj){
var list = GameObjectTools.getAllGameObjects(gobj);
foreach ( var go in list){
if ( go.GetComponent("MeshFilter") != null){
setColliderToMesh(go);
}
}
}
public static void  setColliderToMesh(UnityEngine.GameObject gobj){
// Skipping objects that already have a MeshCollider keeps an earlier recorded definition from
// being overwritten by one describing the mesh collider.
if ( gobj.GetComponent("MeshCollider") != null){
return ;
}
CollisionTools.colliderHistory[gobj.GetInstanceID()] = ColliderDefinition.getDefinition(gobj);
if ( gobj.collider != null){
UnityEngine.Object.Destroy(gobj.collider);
}
UnityEngine.Debug.Log(gobj.transform.localScale);
UnityEngine.Debug.Log(gobj.name);
gobj.AddComponent("MeshCollider");
CachedAccess.reset(gobj);
}
public static void  resetColliderHistory(){
// Drops every recorded definition, so later reverts leave colliders unchanged.
colliderHistory = new System.Collections.Generic.Dictionary<int,ColliderDefinition>();
}
public static void  revertCollisions(UnityEngine.GameObject gobj){
var list = GameObjectTools.getAllGameObjects(gobj);
foreach ( var go in list){
revertCollision(go);
}
}
public static void  revertCollision(UnityEngine.GameObject gobj){
// History entries stay after a revert, so reverting again reapplies the same definition.
if ( CollisionTools.colliderHistory.ContainsKey(gobj.GetInstanceID())){
ColliderDefinition definition = CollisionTools.colliderHistory[gobj.GetInstanceID()];
definition.apply(gobj);
}
CachedAccess.reset(gobj);
}
}
