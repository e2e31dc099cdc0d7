// Stand-in for the engine's object model: objects, game objects, components, the transform
// hierarchy and script behaviours. Script messages are sent by the frame loop in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int instanceId = ++lastId;
		internal bool destroyed;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return instanceId; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Only the name is returned in this stub, unlike Unity, which appends the type in
		/// brackets, as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if (obj != null) Host.destroyQueue.Add(obj); }

		public static void DestroyImmediate(Object obj) { Host.destroyNow(obj); }

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null) return go.copy(null, new Dictionary<object, object>());
			Component c = original as Component;
			if (c != null) return ((GameObject)Instantiate(c.gameObject)).GetComponent(c.GetType());
			return original.copyAsset();
		}

		internal virtual Object copyAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.instanceId = ++lastId;
			return o;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// Only components are searched, so asking for GameObject gives an empty array here,
			// unlike Unity, which returns the game objects themselves.
			foreach (GameObject go in GameObject.all)
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public int layer;
		/// <summary>
		/// Any string is taken as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		internal bool asset;

		public GameObject(string name) : this(name, false) { }

		// An asset (a loaded prefab) stays out of the scene until it is instantiated.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			if (!asset) all.Add(this);
			attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		internal Component attach(Component c)
		{
			c._gameObject = this;
			components.Add(c);
			if (asset) return c;
			c.added();
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) Host.behaviours.Add(b);
			return c;
		}

		internal static Type findType(string typeName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(typeName, false) ?? a.GetType("UnityEngine." + typeName, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		public Component AddComponent(string className)
		{
			Type t = findType(className);
			if (t == null) { Debug.Log("Can't add component because class '" + className + "' doesn't exist!"); return null; }
			return AddComponent(t);
		}

		internal Component AddComponent(Type t) { return attach((Component)Activator.CreateInstance(t)); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component GetComponent(Type t)
		{
			foreach (Component c in components)
				if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string typeName)
		{
			Type t = findType(typeName);
			return t == null ? null : GetComponent(t);
		}

		// Finds by name, or by a path "a/b" (a leading "/" asks for a root object).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in all)
			{
				if (go.destroyed || go.name != parts[0]) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = type == PrimitiveType.Plane ? Mesh.plane() : Mesh.cube();
			go.AddComponent<Renderer>();
			if (type == PrimitiveType.Plane) go.AddComponent<MeshCollider>();
			else go.AddComponent<BoxCollider>();
			return go;
		}

		// A deep copy of this object, its components and its children; references between them
		// are pointed at the copies.
		internal GameObject copy(Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(parent == null ? name + "(Clone)" : name);
			go.layer = layer;
			go.tag = tag;
			map[this] = go;
			map[transform] = go.transform;
			go.transform.setLocal(transform.localPosition, transform.localRotation, transform.localScale);
			if (parent != null) go.transform.attachTo(parent);
			else go.transform.setWorld(transform.position, transform.rotation);
			List<Component> copies = new List<Component>();
			foreach (Component c in components.Skip(1))
			{
				if (c.destroyed) continue;
				Component k = c.copyComponent();
				map[c] = k;
				copies.Add(k);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.copy(go.transform, map);
			foreach (Component k in copies) go.attach(k);
			if (parent == null) foreach (Component k in go.allComponents()) k.remap(map);
			return go;
		}

		internal IEnumerable<Component> allComponents()
		{
			foreach (Component c in components) yield return c;
			foreach (Transform child in transform.children.ToArray())
				foreach (Component c in child.gameObject.allComponents()) yield return c;
		}
	}

	public enum PrimitiveType { Cube, Plane }

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Camera camera { get { return _gameObject.camera; } }
		public Animation animation { get { return _gameObject.animation; } }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }

		internal virtual void added() { }
		internal virtual void removed() { }

		internal virtual Component copyComponent()
		{
			return (Component)copyAsset();
		}

		// Fields that point into the copied hierarchy are pointed at the copies.
		internal virtual void remap(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					object k;
					if (v != null && !(v is ValueType) && map.TryGetValue(v, out k)) f.SetValue(this, k);
				}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition, _position;
		Quaternion _localRotation = Quaternion.identity, _rotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one, _lossyScale = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		// Counts changes of the world placement; colliders cache their world box against it.
		internal int version;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				detach();
				if (value != null) { _parent = value; value.children.Add(this); }
				setWorld(p, r);
			}
		}

		void detach()
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = null;
		}

		internal void attachTo(Transform p)
		{
			detach();
			_parent = p;
			p.children.Add(this);
			refresh();
		}

		internal override void removed() { detach(); }

		internal void setLocal(Vector3 p, Quaternion r, Vector3 s)
		{
			_localPosition = p; _localRotation = r; _localScale = s;
			refresh();
		}

		internal void setWorld(Vector3 p, Quaternion r)
		{
			if (_parent == null) { _localPosition = p; _localRotation = r; }
			else
			{
				Quaternion inv = Quaternion.Inverse(_parent._rotation);
				Vector3 l = inv * (p - _parent._position);
				Vector3 s = _parent._lossyScale;
				_localPosition = new Vector3(div(l.x, s.x), div(l.y, s.y), div(l.z, s.z));
				_localRotation = inv * r;
			}
			refresh();
		}

		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		void refresh()
		{
			if (_parent == null)
			{
				_position = _localPosition; _rotation = _localRotation; _lossyScale = _localScale;
			}
			else
			{
				Vector3 s = _parent._lossyScale;
				_position = _parent._position + _parent._rotation * new Vector3(_localPosition.x * s.x, _localPosition.y * s.y, _localPosition.z * s.z);
				_rotation = _parent._rotation * _localRotation;
				_lossyScale = new Vector3(s.x * _localScale.x, s.y * _localScale.y, s.z * _localScale.z);
			}
			version++;
			foreach (Transform c in children) c.refresh();
		}

		public Vector3 position { get { return _position; } set { setWorld(value, _rotation); } }
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; refresh(); } }
		public Quaternion rotation { get { return _rotation; } set { setWorld(_position, value); } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; refresh(); } }
		public Vector3 eulerAngles { get { return _rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; refresh(); } }
		internal Vector3 lossyScale { get { return _lossyScale; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		// A path of child names, "a/b".
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public Vector3 TransformPoint(Vector3 p)
		{
			return _position + _rotation * new Vector3(p.x * _lossyScale.x, p.y * _lossyScale.y, p.z * _lossyScale.z);
		}

		public void Translate(Vector3 v) { position = _position + _rotation * v; }

		public void Rotate(Vector3 euler) { localRotation = _localRotation * Quaternion.Euler(euler); }

		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }

		public void LookAt(Vector3 target, Vector3 up)
		{
			Vector3 f = (target - _position).normalized;
			if (f == Vector3.zero) return;
			Vector3 r = Vector3.Cross(up, f);
			if (r.magnitude < 1e-5f) r = Vector3.Cross(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			rotation = fromAxes(r, u, f);
		}

		static Quaternion fromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			float trace = r.x + u.y + f.z;
			Quaternion q;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			else if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
			}
			return q;
		}
	}
}
