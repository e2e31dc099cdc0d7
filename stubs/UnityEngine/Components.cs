// Stand-in for the engine's rendering, sound, animation and particle components. Nothing is drawn
// or heard: each keeps the values set on it. Cameras project for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader, even a name that matches no shader, whereas Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		public Shader shader;
		public int renderQueue = 2000;
		public Texture mainTexture;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : new Color(0, 0, 0, 0);
		}

		public void SetColor(string property, Color c) { colors[property] = c; }

		/// <summary>
		/// _TintColor always counts as present, and otherwise only colors already set do; in Unity
		/// the answer depends on the material's shader.
		/// </summary>
		public bool HasProperty(string property) { return property == "_TintColor" || colors.ContainsKey(property); }

		internal override Object copyAsset()
		{
			Material m = (Material)base.copyAsset();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class PhysicMaterial : Object { }

	public class AudioClip : Object { }

	public class AnimationClip : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		// A unit cube about its origin: four corners for each of the six faces.
		internal static Mesh cube()
		{
			Mesh m = new Mesh { name = "Cube" };
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			for (int axis = 0; axis < 3; axis++)
				for (int side = -1; side <= 1; side += 2)
				{
					int a = (axis + 1) % 3, b = (axis + 2) % 3, start = v.Count;
					for (int i = 0; i < 4; i++)
					{
						Vector3 p = Vector3.zero;
						p[axis] = side * 0.5f;
						p[a] = (i == 1 || i == 2) ? 0.5f : -0.5f;
						p[b] = i >= 2 ? 0.5f : -0.5f;
						v.Add(p);
					}
					t.AddRange(new[] { start, start + 1, start + 2, start, start + 2, start + 3 });
				}
			m.vertices = v.ToArray();
			m.uv = v.Select(p => new Vector2(p.x + 0.5f, p.y + 0.5f)).ToArray();
			m.triangles = t.ToArray();
			m.RecalculateBounds();
			return m;
		}

		internal static Mesh plane()
		{
			Mesh m = new Mesh { name = "Plane" };
			m.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, 5) };
			m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			m.triangles = new[] { 0, 2, 1, 0, 3, 2 };
			m.RecalculateBounds();
			return m;
		}

		internal Mesh copy()
		{
			Mesh m = (Mesh)copyAsset();
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		internal override Component copyComponent()
		{
			MeshFilter f = (MeshFilter)base.copyComponent();
			if (mesh != null) f.mesh = mesh.copy();
			return f;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _materials = { new Material() };

		public Material material
		{
			get { return _materials.Length == 0 ? null : _materials[0]; }
			set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
		}

		public Material[] materials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }

		// The world box of the mesh, or a point at the object without one.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.mesh == null) return new Bounds(transform.position, Vector3.zero);
				return Physics.worldBox(transform, f.mesh.bounds.center, f.mesh.bounds.size);
			}
		}

		internal override Component copyComponent()
		{
			Renderer r = (Renderer)base.copyComponent();
			r._materials = _materials.Select(m => m == null ? null : (Material)m.copyAsset()).ToArray();
			return r;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time;
		public float startWidth;
		public float endWidth;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
		public float range = 10;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float dopplerLevel = 1;
		public float minDistance = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying turns true when there is a clip and then stays true, because nothing plays
		/// out; in Unity it goes false again when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return r != null; }
	}

	public class AnimationState : TrackedReference
	{
		public string name;
		public float speed = 1;
		public float time;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;
		// The bones (the model's children when a clip first played) and their local turn; while
		// a clip plays they are put back to it once a frame, before LateUpdate.
		Dictionary<Transform, Quaternion> pose;
		internal static HashSet<Animation> posing = new HashSet<Animation>();

		internal static void poseBones()
		{
			foreach (Animation a in posing.ToArray())
				foreach (KeyValuePair<Transform, Quaternion> bone in a.pose)
					if (!bone.Key.destroyed) bone.Key.localRotation = bone.Value;
		}

		void bones(Transform t)
		{
			foreach (Transform child in t.children) { pose[child] = child.localRotation; bones(child); }
		}

		internal override void removed() { posing.Remove(this); }

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		/// <summary>
		/// A state stays playing until Stop, because clips have no length here; in Unity, isPlaying
		/// turns false when a clip that does not loop reaches its end.
		/// </summary>
		public bool isPlaying { get { return playing != null; } }

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			playing = s;
			if (pose == null) { pose = new Dictionary<Transform, Quaternion>(); bones(transform); }
			posing.Add(this);
			return true;
		}

		/// <summary>
		/// There is no blending: the named state starts at once, as with Play, and fadeLength is
		/// ignored, whereas Unity fades between clips over time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop() { playing = null; posing.Remove(this); }

		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		internal override Component copyComponent()
		{
			Animation a = (Animation)base.copyComponent();
			a.states = states.Select(s => new AnimationState { name = s.name, speed = s.speed, time = s.time }).ToList();
			a.playing = null;
			a.pose = null;
			return a;
		}
	}

	public struct Particle
	{
		public Vector3 position;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float emitterVelocityScale = 0.05f;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEmission = 50;
		public float maxEmission = 50;
		public Particle[] particles = new Particle[0];

		/// <summary>
		/// Emit and Simulate make and move no particles and leave particles untouched; Unity's
		/// legacy emitter spawns and moves them.
		/// </summary>
		public void Emit() { }
		public void ClearParticles() { particles = new Particle[0]; }
		public void Simulate(float deltaTime) { }
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool enableEmission = true;

		/// <summary>
		/// No particles are made and count is ignored, whereas Unity emits that many particles.
		/// </summary>
		public void Emit(int count) { }
	}

	public class Camera : Behaviour
	{
		internal static List<Camera> cameras = new List<Camera>();
		public float farClipPlane = 1000;
		internal float fieldOfView = 60;
		internal float nearClipPlane = 0.3f;

		internal override void added() { cameras.Add(this); }
		internal override void removed() { cameras.Remove(this); }

		public static Camera[] allCameras { get { return cameras.Where(c => c.enabled && !c.destroyed).ToArray(); } }

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float halfHeight(float depth) { return (float)Math.Tan(fieldOfView * Math.PI / 360) * depth; }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(l.z);
			if (Math.Abs(h) < 1e-6f) h = 1e-6f;
			return new Vector3(l.x / (h * aspect) / 2 + 0.5f, l.y / h / 2 + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = halfHeight(v.z);
			Vector3 l = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}
}
