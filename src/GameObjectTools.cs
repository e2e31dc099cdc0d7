/*
 * Static Unity helpers for finding objects, walking hierarchies, fitting meshes to a size, pushing
 * rigidbodies, building joints, and adjusting colliders, materials and UVs. Several static
 * collections are shared across calls: two name-to-object lookup caches, a cache of flattened
 * hierarchies keyed by root, and a table of saved scales. Hierarchy-wide helpers such as setAlpha,
 * getRandomChild, getAllMaterials and findChild read through getAllGameObjects, so they see a
 * cached snapshot until that root's entry is cleared. onScreen reads the static currentCamera,
 * which must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameObjectTools
{
    /// <summary>
    /// Lookup results for Find, keyed by object name.
    /// </summary>
    public static Dictionary<string, GameObject> findCache = new Dictionary<string, GameObject> ();

    public static List<GameObject> list = new List<GameObject>();
    public static Dictionary<GameObject, Vector3> scales = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// A name is looked up in the scene only on its first request. A null result is cached too, so
    /// a name first requested before its object exists keeps returning null.
    /// </summary>
    public static GameObject Find(string name)
    {
        if (!findCache.ContainsKey(name)) {
            findCache[name] = GameObject.Find(name);
        }
        return findCache[name];
    }

    /// <summary>
    /// Measures bounds at unit scale by swapping localScale to one and back, and clears this
    /// object's hierarchy cache before reading. Example: largest extent 2 and size 1 give a uniform
    /// scale of 0.4 / 2 = 0.2. The object's own scale is restored; only the computed value is
    /// returned.
    /// </summary>
    public static Vector3 fitMeshSize(GameObject go, float size)
    {
        float largest = 0f;
        Vector3 oldscale = go.transform.localScale;
        go.transform.localScale = Vector3.one;
        CachedBounds.reset(go);
        clearAllGameObjectsCache(go);
        Bounds bounds = CachedBounds.getBounds(go);
        Vector3 extents = bounds.extents;
        largest = Mathf.Max(Mathf.Max(extents.x, extents.y), extents.z);
        go.transform.localScale = oldscale;
        return Vector3.one * (0.4f / largest) * size;
    }

    /// <summary>
    /// Returns the largest uniform scale at which the unit-scale extents fit inside box. Example:
    /// box (1,2,3) with extents (0.5,0.5,0.5) gives ratios (2,4,6), so the result is (2,2,2).
    /// </summary>
    public static Vector3 boxFitMeshSize(GameObject go, Vector3 box)
    {
        Vector3 oldscale = go.transform.localScale;
        go.transform.localScale = Vector3.one;
        CachedAccess.reset(go);
        Bounds bounds = CachedBounds.getBounds(go);
        Vector3 extents = bounds.extents;
        Vector3 ratio = Vector3.zero;
        ratio.x = box.x / extents.x;
        ratio.y = box.y / extents.y;
        ratio.z = box.z / extents.z;
        go.transform.localScale = oldscale;
        return Vector3.one * Mathf.Min(ratio.x, ratio.y, ratio.z);
    }

    /// <summary>
    /// Moves go to the average world position of its direct children without moving them. Children
    /// are detached first so the parent's move leaves their world positions alone, then they are
    /// reattached. Example: children at (0,0,0) and (2,0,0) put go at (1,0,0). With no children,
    /// the position is unchanged.
    /// </summary>
    public static void centerOnChildren(GameObject go)
    {
        Vector3 newPos = Vector3.zero;
        float count = 0;
        List<GameObject> children = getChildrenList(go);
        foreach (GameObject child in children)
        {
            // Detaching here is what stops the children from following the parent when it moves.
            child.transform.parent = null;
            newPos += child.transform.position;
            count++;
        }
        if (count > 0)
        {
            newPos /= count;
            go.transform.position = newPos;
        }

        foreach (GameObject child in children)
        {
            child.transform.parent = go.transform;
        }
    }

    public static void fitMesh(GameObject go, float size)
    {
        go.transform.localScale = fitMeshSize(go, size);
    }

    public static void moveTowardsPoint(GameObject go, Vector3 position, float speed)
    {
        go.gameObject.transform.position = Vector3.MoveTowards(go.gameObject.transform.position, position, speed);
    }

    /// <summary>
    /// Adds an upward or downward velocity change that shrinks as the body approaches speed in that
    /// direction. If the body moves against yvel, the full yvel is applied. Example: yvel 2, speed
    /// 10, current y velocity 5 gives h = 0.5, so 1 is added. At or beyond speed, nothing is added.
    /// VelocityChange ignores mass.
    /// </summary>
    public static void addYVelocityUntilSpeed(GameObject go, float yvel, float speed)
	{
		if (yvel > 0) {
			if (go.rigidbody.velocity.y < 0) {
				go.rigidbody.AddForce (Vector3.up * yvel, ForceMode.VelocityChange);
				return;
			}
			float h = (go.rigidbody.velocity.y / speed);
			if (h < 0) h = 0;
			if (h > 1) h = 1;
			go.rigidbody.AddForce (Vector3.up * yvel * (1 - h), ForceMode.VelocityChange);
		} else {
			if (go.rigidbody.velocity.y > 0) {
				go.rigidbody.AddForce (Vector3.up * yvel, ForceMode.VelocityChange);
				return;
			}
			float h = Mathf.Abs(go.rigidbody.velocity.y / speed);
			if (h < 0) h = 0;
			if (h > 1) h = 1;
			go.rigidbody.AddForce (Vector3.up * yvel * (1 - h), ForceMode.VelocityChange);
		}
	}

	/// <summary>
	/// Same scheme as addYVelocityUntilSpeed, applied along the world x axis.
	/// </summary>
	public static void addXVelocityUntilSpeed(GameObject go, float xvel, float speed)
	{
		if (xvel > 0) {
			if (go.rigidbody.velocity.x < 0) {
				go.rigidbody.AddForce (Vector3.right * xvel, ForceMode.VelocityChange);
				return;
			}
			float h = (go.rigidbody.velocity.x / speed);
			if (h < 0) h = 0;
			if (h > 1) h = 1;
			go.rigidbody.AddForce (Vector3.right * xvel * (1 - h), ForceMode.VelocityChange);
		} else {
			if (go.rigidbody.velocity.x > 0) {
				go.rigidbody.AddForce (Vector3.right * xvel, ForceMode.VelocityChange);
				return;
			}
			float h = Mathf.Abs(go.rigidbody.velocity.x / speed);
			if (h < 0) h = 0;
			if (h > 1) h = 1;
			go.rigidbody.AddForce (Vector3.right * xvel * (1 - h), ForceMode.VelocityChange);
		}
	}
	
	/// <summary>
	/// Pushes against the x velocity only. The force is scaled by mass, so bodies of any mass slow
	/// by the same proportion.
	/// </summary>
	public static void dampenVelocityX(GameObject go, float amount)
	{
		Vector3 vel = go.rigidbody.velocity;
		Vector3 velx = new Vector3 (vel.x, 0, 0);
		go.rigidbody.AddForce (-velx * go.rigidbody.mass * amount * 50);
	}

	/// <summary>
	/// Replaces the RGB of every color key but keeps each key's alpha. The array is assigned back
	/// so the animator uses the new colors.
	/// </summary>
	public static void setParticleColor(GameObject go, Color col)
	{
		ParticleAnimator particle = go.GetComponent("ParticleAnimator") as ParticleAnimator;
		Color[] colors = particle.colorAnimation;
		for (int i = 0; i < colors.Length; i++) {
			colors [i].r = col.r;
			colors [i].g = col.g;
			colors [i].b = col.b;
		}
		particle.colorAnimation = colors;
	}

	/// <summary>
	/// Picks uniformly from go itself and all its descendants, as returned by the hierarchy cache.
	/// The integer Random.Range excludes its upper bound.
	/// </summary>
	public static GameObject getRandomChild(GameObject go)
	{
		GameObject[] arr = getAllGameObjects (go).ToArray ();
		return arr [UnityEngine.Random.Range (0, arr.Length)];
	}
	
	/// <summary>
	/// Alpha is clamped to 0..1, then written to every object in the cached hierarchy.
	/// </summary>
	public static void setAlpha(GameObject go, float alpha)
	{
		alpha = Interpolation.clamp (alpha, 0, 1);
		List<GameObject> objects = getAllGameObjects (go);
		foreach (GameObject obj in objects) {
 			_setAlpha(obj, alpha);
		}
	}

    /// <summary>
    /// Only materials exposing a _Color property are changed; objects without a renderer are
    /// skipped.
    /// </summary>
    public static void _setAlpha(GameObject go, float alpha)
    {
        if (go.renderer != null) {
            if (go.renderer.material != null) {
                if (go.renderer.material.HasProperty("_Color"))
                {
                    Color col = go.renderer.material.color;
                    col.a = alpha;
                    go.renderer.material.color = col;
                }
            }
        }
    }
	
	/// <summary>
	/// Calls func on go and then on each direct child. Grandchildren are not visited.
	/// </summary>
	public static void applyRecursively(GameObject go, Action<GameObject> func) {
		func (go);
		for (int i = 0; i < go.transform.childCount; i++) {
			func(go.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Appends to the static list, for example as the callback of applyRecursively. Nothing in this
	/// class clears that list.
	/// </summary>
	public static void collectChildren(GameObject go) {
		list.Add (go);
	}
	
	/// <summary>
	/// Returns the full size (max minus min) of the mesh's local bounds, or the zero vector when
	/// there is no MeshFilter.
	/// </summary>
	public static Vector3 meshBounds(GameObject go)
	{
		Vector3 maxVertex = new Vector3(0,0,0);
        MeshFilter mf = go.GetComponent("MeshFilter") as MeshFilter;
        if (mf != null)
        {
			Vector3 size = mf.mesh.bounds.max - mf.mesh.bounds.min;
			if (size.magnitude > maxVertex.magnitude) maxVertex = size;
        }
		return maxVertex;
	}

	/// <summary>
	/// Each entry in verts is an [x, y] pair that becomes a 1.1-unit square quad at z 9.5, with
	/// four vertices, four UVs and six indices. Example: a mesh with 8 vertices and 12 indices plus
	/// two squares grows to 16 vertices and 24 indices, and the first new quad uses vertices 8 to
	/// 11.
	/// </summary>
	public static void addSquaresToMesh(GameObject go, List<float[]> verts)
	{
		// Pos: x,y
		MeshFilter mf = go.GetComponent("MeshFilter") as MeshFilter;
		Mesh mesh = mf.mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = mesh.uv;
		int[] triangles = mesh.triangles;
		int newIndex = vertices.Length;
		int newTriIndex = triangles.Length;
		
		System.Array.Resize(ref vertices, vertices.Length + 4 * verts.Count);
		System.Array.Resize(ref uvs, uvs.Length + 4 * verts.Count);
		System.Array.Resize(ref triangles, triangles.Length + 6 * verts.Count);
				
		foreach (float[] pos in verts)
		{
			float x = pos[0];
			float y = pos[1];
			float realsize = 0.55f;
			
			vertices[newIndex] = new Vector3(x - realsize, y - realsize, 9.5f);
			vertices[newIndex+1] = new Vector3(x + realsize, y - realsize, 9.5f);
			vertices[newIndex+2] = new Vector3(x + realsize, y + realsize, 9.5f);
			vertices[newIndex+3] = new Vector3(x - realsize, y + realsize, 9.5f);
			
			// The two triangles (2,1,0) and (3,2,0) share the diagonal from corner 0 to corner 2
			// and use the same winding.
			triangles[newTriIndex+0] = newIndex+2;
			triangles[newTriIndex+1] = newIndex+1;
			triangles[newTriIndex+2] = newIndex + 0;
			triangles[newTriIndex+3] = newIndex+3;
			triangles[newTriIndex+4] = newIndex+2;
			triangles[newTriIndex+5] = newIndex + 0;

			uvs[newIndex] = new Vector2(0, 0);
			uvs[newIndex+1] = new Vector2(1, 0);
			uvs[newIndex+2] = new Vector2(1, 1);
			uvs[newIndex+3] = new Vector2(0, 1);
			
			newIndex += 4;
			newTriIndex += 6;
		}
		
		// Vertices are assigned before triangles because Unity rejects triangle indices that point
		// past the current vertex count.
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Anchors at go's local origin and attaches it to parent's rigidbody.
	/// </summary>
	public static FixedJoint fixedJoint(GameObject gameObject, GameObject parent)
	{
		FixedJoint joint = gameObject.AddComponent("FixedJoint") as FixedJoint;
		joint.anchor = Vector3.zero;
		joint.connectedBody = parent.rigidbody;
		return joint;
	}

	/// <summary>
	/// Locks all three linear and all three angular axes, so the pair moves as one until the break
	/// force of 99999 is exceeded.
	/// </summary>
	public static ConfigurableJoint configurableJoint(GameObject gameObject, GameObject parent)
	{
		ConfigurableJoint joint = gameObject.AddComponent("ConfigurableJoint") as ConfigurableJoint;
		joint.anchor = Vector3.zero;
		joint.axis = Vector3.up;
		joint.xMotion = ConfigurableJointMotion.Locked;
		joint.yMotion = ConfigurableJointMotion.Locked;
		joint.zMotion = ConfigurableJointMotion.Locked;
		joint.angularXMotion = ConfigurableJointMotion.Locked;
		joint.angularYMotion = ConfigurableJointMotion.Locked;
		joint.angularZMotion = ConfigurableJointMotion.Locked;
		joint.breakForce = 99999;
		joint.connectedBody = parent.rigidbody;
		return joint;
	}
	
	public static CharacterJoint createCharacterJoint(GameObject a, GameObject b)
	{
		CharacterJoint joint = a.AddComponent("CharacterJoint") as CharacterJoint;
		joint.axis = new Vector3(0,1,0);
		joint.connectedBody = b.gameObject.rigidbody;
		return joint;
	}

	public static HingeJoint createHingeJoint(GameObject a, GameObject b)
	{
		HingeJoint joint = a.AddComponent("HingeJoint") as HingeJoint;
		joint.axis = new Vector3(0,0,1);
		// The hinge pivots about local z, one unit below the object's origin.
		joint.anchor = new Vector3(0,-1,0);
		joint.connectedBody = b.gameObject.rigidbody;
		return joint;
	}
	
	/// <summary>
	/// Despite the name, this enables a spring (100, damper 10) on a hinge about local x. No
	/// connectedBody is set, so the joint attaches to the world.
	/// </summary>
	public static HingeJoint createJointWithoutSpring(GameObject gameObject, Vector3 offset)
	{
		gameObject.AddComponent("HingeJoint");
		HingeJoint joint = gameObject.GetComponent("HingeJoint") as HingeJoint;
		joint.axis = new Vector3(1,0,0);
		joint.anchor = offset;
		joint.useSpring = true;
		JointSpring spring = new JointSpring();
		spring.spring = 100;
		spring.damper = 10;
		joint.spring = spring;
		return joint;
	}

	/// <summary>
	/// Hinge about local z with a stiffer spring (500, damper 100), also attached to the world.
	/// </summary>
	public static HingeJoint createJoint(GameObject gameObject, Vector3 offset)
	{
		gameObject.AddComponent("HingeJoint");
		HingeJoint joint = gameObject.GetComponent("HingeJoint") as HingeJoint;
		joint.axis = new Vector3(0,0,1);
		joint.anchor = offset;
		joint.useSpring = true;
		JointSpring spring = new JointSpring();
		spring.spring = 500;
		spring.damper = 100;
		joint.spring = spring;
		return joint;
	}

    /// <summary>
    /// Must run before getOriginalScale for the same object, or that lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public static void storeOriginalScale(GameObject go) {
        scales[go] = go.transform.localScale;
    }

    public static Vector3 getOriginalScale(GameObject go) {
        return scales[go];
    }

    public static void IgnoreCollisionNotStupid(Collider c1, Collider c2) {
        IgnoreCollisionNotStupid(c1, c2, true);
    }
    /// <summary>
    /// The enabled parameter is the ignore flag passed to Physics: true ignores collisions, false
    /// restores them. Nothing happens if either collider is null, both are the same collider, or
    /// either is disabled. Exceptions from Physics are swallowed, and both enabled flags are
    /// written back afterwards.
    /// </summary>
    public static void IgnoreCollisionNotStupid(Collider c1, Collider c2, bool enabled) {
        if (c1 == null || c2 == null) return;
        if (c1 == c2) return;
        bool c1Enabled = c1.enabled;
        bool c2Enabled = c2.enabled;
        if (!c1.enabled || !c2.enabled) return;
        c1.enabled = true;
        c2.enabled = true;
        try {
            Physics.IgnoreCollision(c1, c2, enabled);
        }catch{}

        c1.enabled = c1Enabled;
        c2.enabled = c2Enabled;
    }
    /// <summary>
    /// Only box and sphere colliders are changed; other collider types are left untouched.
    /// </summary>
    public static void setColliderCenter(Collider collider, Vector3 offset)
    {
        if (collider is BoxCollider)
        {
            BoxCollider box = (BoxCollider)collider;
            box.center = offset;
        }
        else if (collider is SphereCollider)
        {
            SphereCollider sphere = (SphereCollider)collider;
            sphere.center = offset;
        }
    }
    /// <summary>
    /// A box's size is multiplied component by component. A sphere's radius is multiplied by size.x
    /// / 2, so size.x 4 doubles it.
    /// </summary>
    public static void setColliderScale(Collider collider, Vector3 size)
    {
        if (collider is BoxCollider)
        {
            BoxCollider box = (BoxCollider)collider;
            Vector3 oldsize = box.size;
            oldsize.Scale(size);
            box.size = oldsize;
        }
        else if (collider is SphereCollider)
        {
            SphereCollider sphere = (SphereCollider)collider;
            sphere.radius *= size.x / 2;
        }
    }
    /// <summary>
    /// Takes the direction of off after the transform's rotation and scale, but keeps off's own
    /// length. Example: off (0,1,0) on an unrotated transform scaled by 3 lands 1 unit above the
    /// position, not 3. Non-uniform scale can still tilt the direction.
    /// </summary>
    public static Vector3 transformPointNoScale(Transform to, Vector3 off)
    {
        Vector3 point = to.TransformPoint(off);
        Vector3 newoff = point - to.transform.position;
        newoff = newoff.normalized * off.magnitude;
        return to.transform.position + newoff;
    }
    /// <summary>
    /// Checks direct children only, using a case-sensitive substring match.
    /// </summary>
    public static GameObject[] getChildrenNameContains(GameObject go, string name)
    {
        var children = getChildrenList(go);
        var ret = new List<GameObject>();
        foreach (var child in children)
        {
            if (child.name.Contains(name))
            {
                ret.Add(child);
            }
        }
        return ret.ToArray();
    }
    public static GameObject[] getChildren(GameObject go)
    {
        return getChildrenList(go).ToArray();
    }
    /// <summary>
    /// Returns direct children in transform order.
    /// </summary>
    public static List<GameObject> getChildrenList(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            children.Add(go.gameObject.transform.GetChild(i).gameObject);
        }
        return children;
    }

	/// <summary>
	/// Maps a root to its flattened hierarchy. Entries are not refreshed when children change;
	/// callers must clear them.
	/// </summary>
	static public Dictionary<GameObject, List<GameObject>> allGameObjectsCache = new Dictionary<GameObject, List<GameObject>>();
	/// <summary>
	/// Counts calls to getAllGameObjects and drives the periodic consistency check.
	/// </summary>
	static public int allGameObjectsCount = 0;

	public static void clearAllGameObjectsCache(GameObject gobj)
	{
		if (allGameObjectsCache.ContainsKey(gobj)) {
			allGameObjectsCache.Remove(gobj);
		}
	}

	public static void clearAllGameObjectsCache()
	{
		allGameObjectsCache.Clear();
		allGameObjectsCount = 0;
	}

    /// <summary>
    /// A null root gets a fresh empty list that is not cached. Otherwise the cached list itself is
    /// returned, so changing it changes the cache.
    /// </summary>
    public static List<GameObject> getAllGameObjects(GameObject go)
    {
		if (go == null) return new List<GameObject>();
		allGameObjectsCount++;
		if (allGameObjectsCache.ContainsKey(go))
		{
			// On every 10000th call that hits the cache, the hierarchy is rebuilt and a size
			// mismatch is logged. The cached list is kept either way.
			if (allGameObjectsCount % 10000 == 0) {
				checkAllGameObjectsCache(go, allGameObjectsCache[go]);
			}
			return allGameObjectsCache[go];
		}
		List<GameObject> ret = _getAllGameObjects(go);
		allGameObjectsCache[go] = ret;
        return ret;
    }

	public static void checkAllGameObjectsCache(GameObject go, List<GameObject> cacheGameObjects)
	{
		List<GameObject> g = _getAllGameObjects(go);
		if (g.Count != cacheGameObjects.Count) {
			Debug.Log ("GOT CACHE MISSMATCH: " + go.name);
		}
	}

    /// <summary>
    /// Depth-first pre-order. Example: root with child A (which holds A1) and child B gives [root,
    /// A, A1, B].
    /// </summary>
    public static List<GameObject> _getAllGameObjects(GameObject go)
    {
        List<GameObject> allObjects = new List<GameObject>();
        allObjects.Add(go);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject subgo = go.transform.GetChild(i).gameObject;
            List<GameObject> subgos = _getAllGameObjects(subgo);
            foreach (GameObject sub in subgos)
            {
                allObjects.Add(sub);
            }
        }
        return allObjects;
    }

	/// <summary>
	/// Only screen x and y are tested, with the edges counting as on screen.
	/// </summary>
	public static bool onScreen(GameObject go) {
		Camera cam = currentCamera;
		Vector3 scp = cam.WorldToScreenPoint (go.transform.position);
		if (scp.x < 0 || scp.y < 0 || scp.x > Screen.width || scp.y > Screen.height) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Pairs a and its direct children with b and its direct children. Pairs are skipped when
	/// either collider is missing or disabled, or both are the same collider.
	/// </summary>
	public static void ignoreCollisionRecursively(GameObject a, GameObject b)
	{
		List<GameObject> aGos = getChildrenList (a);
		aGos.Add (a);
		List<GameObject> bGos = getChildrenList (b);
		bGos.Add (b);
		foreach (GameObject aGo in aGos)
		{
			foreach (GameObject bGo in bGos)
			{
				if (aGo.collider != null && bGo.collider != null)
					if (aGo.collider.enabled && bGo.collider.enabled)
					if (aGo.collider != bGo.collider)
					Physics.IgnoreCollision(aGo.collider, bGo.collider);
			}
		}
	}

	/// <summary>
	/// Collects one material per renderer across the cached hierarchy.
	/// </summary>
	public static List<Material> getAllMaterials(GameObject go)
	{
		List<Material> materials = new List<Material>();
        List<GameObject> gos = getAllGameObjects(go);
        foreach (GameObject part in gos)
        {
            if (part != null && part.renderer != null && part.renderer.material != null)
            materials.Add(part.renderer.material);
        }
		return materials;
	}

	public static void setMaterialAlpha(List<Material> list, float amount)
	{
		foreach (Material m in list)
		{
			if (m.HasProperty("_Color"))
			{
				Color c = m.color;				
				c.a = amount;
				m.color = c;
			}
		}
	}

	/// <summary>
	/// Sets each vertex's UV to a rectangle corner chosen by the sign of its local x and y. v is
	/// flipped so the inputs count from the top. Example: v0 0.25 gives the upper vertices v =
	/// 0.75.
	/// </summary>
	public static void manipulateUVs(GameObject gameObject, float u0, float v0, float u1, float v1) {
		if (!gameObject) return; // Couldn't find object...
		v0 = 1.0f - v0;
		v1 = 1.0f - v1;
		MeshFilter meshFilter = gameObject.GetComponent("MeshFilter") as MeshFilter;
		Vector2[] uvs = meshFilter.mesh.uv;
		Vector3[] verts = meshFilter.mesh.vertices;
		for (int i = 0; i < uvs.Length; i++) {
			Vector2 uv = uvs[i];
			Vector3 vert = verts[i];
			if (vert.x > 0) {
				uv.x = u1;
			} else {
				uv.x = u0;
			}
			if (vert.y > 0) {
				uv.y = v0;
			} else {
				uv.y = v1;
			}
			uvs[i] = uv;
		}
		meshFilter.mesh.uv = uvs;
	}

	/// <summary>
	/// Objects without a rigidbody, or with a kinematic one, are placed at point directly.
	/// Otherwise velocity gains (point - position) * 20 / weight, and any upward part is divided
	/// again by sqrt(weight). Example: weight 4 and offset (1,2,0) give (5,10,0), then (5,5,0). z
	/// is snapped to point.z.
	/// </summary>
	public static void dragTowardsRigidbody(GameObject gameObject, Vector3 point, float weight)
	{
		if (gameObject.rigidbody == null) {
			gameObject.transform.position = point;
			return;
		}
		if (gameObject.rigidbody.isKinematic) {
			gameObject.transform.position = point;
			return;
		}
		Vector3 dir = (point - gameObject.transform.position) * (20f / weight);
		if (dir.y > 0) {
			dir.y = dir.y / (Mathf.Sqrt(weight));
		}
		Vector3 targetVelocity = gameObject.rigidbody.velocity + dir;
		Vector3 pos = gameObject.transform.position;
		pos.z = point.z;
		gameObject.transform.position = pos;
		gameObject.rigidbody.velocity = targetVelocity;
	}

    /// <summary>
    /// Each item is cast to MonoBehaviour to reach its GameObject.
    /// </summary>
    public static void IgnoreCollisionBetweenMonoGroup<T>(List<T> objs)
    {
        List<GameObject> gos = new List<GameObject>();
        foreach (T t in objs)
        {
            gos.Add((t as MonoBehaviour).gameObject);
        }
        IgnoreCollisionBetweenGroup(gos);
    }

    /// <summary>
    /// Every ordered pair is visited, so each unordered pair is handled twice.
    /// </summary>
    public static void IgnoreCollisionBetweenGroup(List<GameObject> objs)
    {
        foreach (GameObject a in objs)
        {
            foreach (GameObject b in objs)
            {
                if (a == b)
                    continue;
                IgnoreCollisionNotStupid(a.collider, b.collider);
            }
        }
    }

	/// <summary>
	/// Read by onScreen; it must be assigned before that call.
	/// </summary>
	public static Camera currentCamera;

    public static void maybeSetLocalScale(GameObject gobj, Vector3 scale) {
        // Writes only when the new scale differs by more than 0.001.
        if (Vector3.Distance(gobj.transform.localScale, scale) > 0.001f) {
            gobj.transform.localScale = scale;
        }
    }

    /// <summary>
    /// Searches gobj and all descendants in pre-order and returns the first exact name match, or
    /// null.
    /// </summary>
    public static GameObject findChild(GameObject gobj, string name) {
        List<GameObject> gos = getAllGameObjects(gobj);
        foreach (GameObject go in gos) {
            if (go.name == name) {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns -1 for an empty list.
    /// </summary>
    public static float closestGameObjectDistance(GameObject gobj, List<GameObject> objs) {
        float closest = -1.0f;
        foreach (GameObject go in objs) {
            if (closest < 0.0f || Vector3.Distance(gobj.transform.position, go.transform.position) < closest) {
                closest = Vector3.Distance(gobj.transform.position, go.transform.position);
            }
        }
        return closest;
    }
    public static void deleteMaterial(GameObject obj, string matName)
    {
        List<Material> mats = new List<Material>();
        // Removes every material whose name contains matName and keeps the rest in order.
        foreach (Material m in obj.renderer.materials) {
            if (!(m.name.Contains(matName)))
                mats.Add(m);
        }
        obj.renderer.materials = mats.ToArray();
    }
    /// <summary>
    /// A second name cache, separate from findCache, with the same rule of caching null results.
    /// </summary>
    public static Dictionary<string, GameObject> cachedFind = new Dictionary<string, GameObject>();
    public static GameObject staticCachedFind(string name)
    {
        if (!cachedFind.ContainsKey(name))
        {
            cachedFind[name] = GameObject.Find(name);
        }
        return cachedFind[name];
    }
}
