/// <summary>
/// Captures a game object's collider as a plain record (type 0 for none, 1 for box with center and
/// size, 2 for sphere with center and radius) and rebuilds it later through apply. apply reuses a
/// collider of the matching kind or replaces the current one.
/// </summary>
public class ColliderDefinition{
public int type;
public UnityEngine.Vector3 center;
public UnityEngine.Vector3 boxSize;
public float sphereRadius;
public ColliderDefinition(){}
public static void  removeCollider(UnityEngine.GameObject gobj){
UnityEngine.Object.Destroy(gobj.collider);
}
public static ColliderDefinition getDefinition(UnityEngine.GameObject gobj){
var definition = new ColliderDefinition();
if ( gobj.collider == null){
definition.type = 0;
return definition;
}
if (gobj.collider is UnityEngine.BoxCollider){
var box = gobj.collider as UnityEngine.BoxCollider;
definition.type = 1;
definition.center = box.center;
definition.boxSize = box.size;
}
if (gobj.collider is UnityEngine.SphereCollider){
var sphere = gobj.collider as UnityEngine.SphereCollider;
definition.type = 2;
definition.center = sphere.center;
definition.sphereRadius = sphere.radius;
}
// A collider that is neither a box nor a sphere leaves type at its default 0, so a later apply
// removes it instead of restoring it.
return definition;
}
public void  apply(UnityEngine.GameObject gobj){
// Type 0 removes whatever collider is present.
if ( type == 0){
UnityEngine.Object.Destroy(gobj.collider);
}
if ( type == 1){
UnityEngine.BoxCollider collider = null;
// An existing BoxCollider is reused; otherwise the current collider is destroyed and a box added,
// and center and size are written in either case.
if ( gobj.GetComponent("BoxCollider") != null){
collider = gobj.GetComponent("BoxCollider") as UnityEngine.BoxCollider;
} else {
UnityEngine.Object.Destroy(gobj.collider);
collider = gobj.AddComponent("BoxCollider") as UnityEngine.BoxCollider;
}
collider.center = center;
collider.size = boxSize;
}
if ( type == 2){
UnityEngine.SphereCollider collider = null;
// Same reuse-or-replace rule as the box branch, keyed on the current collider being a sphere.
if ( gobj.collider is UnityEngine.SphereCollider){
collider = gobj.collider as UnityEngine.SphereCollider;
} else {
UnityEngine.Object.Destroy(gobj.collider);
collider = gobj.AddComponent("SphereCollider") as UnityEngine.SphereCollider;
}
collider.radius = sphereRadius;
collider.center = center;
}
}
}
