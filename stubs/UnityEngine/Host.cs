// Stand-in for the engine's host: time, input, screen, application, resources, the text field and
// web requests, and the frame loop that runs the scripts headless on typed commands (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Colon = 58,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

	public static class Time
	{
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
		/// <summary>
		/// deltaTime is a fixed sixtieth of a second scaled by timeScale, not the measured frame
		/// time that Unity reports; at timeScale 0.5 it is 1/120.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1600 by 900, whereas in Unity these values follow the actual window
		/// or resolution.
		/// </summary>
		public static int width { get { return 1600; } }
		public static int height { get { return 900; } }
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static bool isEditor { get; internal set; }
		public static RuntimePlatform platform { get; internal set; }
		public static bool runInBackground;
		public static int targetFrameRate;

		/// <summary>
		/// This ends the command loop in Run even when the program is started with --editor,
		/// whereas Unity ignores Application.Quit in the editor.
		/// </summary>
		public static void Quit() { Host.quitting = true; }

		static Application() { platform = RuntimePlatform.LinuxPlayer; }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Always gives level 3, whatever the settings are, whereas Unity returns the quality level
		/// currently in use.
		/// </summary>
		public static int GetQualityLevel() { return 3; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Break and both DrawLine overloads do nothing here, whereas in Unity, Break pauses the
		/// editor and DrawLine draws in the Scene view.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static bool[] buttons = new bool[8], buttonsBefore = new bool[8];
		internal static float wheel, wheelNow;
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }

		static float axis(KeyCode plus, KeyCode altPlus, KeyCode minus, KeyCode altMinus)
		{
			return (GetKey(plus) || GetKey(altPlus) ? 1 : 0) - (GetKey(minus) || GetKey(altMinus) ? 1 : 0);
		}

		/// <summary>
		/// Axes jump straight to -1, 0 or 1 as keys are held, with opposing keys cancelling to 0
		/// and no smoothing. Unity's keyboard axes ease toward these values and take their names
		/// and keys from the Input Manager.
		/// </summary>
		public static float GetAxis(string name)
		{
			switch (name)
			{
				case "Horizontal": return axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
				case "Vertical": return axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
				case "Rotate": return axis(KeyCode.E, KeyCode.E, KeyCode.Q, KeyCode.Q);
				case "Mouse ScrollWheel": return wheelNow;
			}
			throw new ArgumentException("Input Axis " + name + " is not setup.");
		}

		internal static void endFrame()
		{
			before = new HashSet<KeyCode>(held);
			buttonsBefore = (bool[])buttons.Clone();
		}
	}

	public static class GUI
	{
		internal static string typed = string.Empty;

		// The one text field there is has the focus: what was typed is added to it, a backspace
		// taking away the last character.
		public static string TextArea(Rect position, string text)
		{
			// The position is ignored and nothing is drawn, and the first TextArea call in a frame
			// takes every typed key, whereas Unity edits only the field that has keyboard focus.
			foreach (char c in typed) text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
			typed = string.Empty;
			return text;
		}
	}

	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		Task<string> request;
		string failure;

		public WWW(string url)
		{
			request = Task.Run(async () =>
			{
				HttpResponseMessage response = await client.GetAsync(url);
				string body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return body;
			});
		}

		public bool isDone { get { return request.IsCompleted; } }
		/// <summary>
		/// progress is 0 until the request has finished and then 1, with none of the partial values
		/// that Unity reports.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return !isDone ? null : request.IsFaulted ? request.Exception.GetBaseException().Message : failure; } }
		public string text { get { return isDone && !request.IsFaulted ? request.Result : string.Empty; } }
		/// <summary>
		/// The clip is blank, because the downloaded body is never decoded as audio as it is in
		/// Unity.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD) { return isDone && error == null ? new AudioClip() : null; }
	}

	// Assets are read from Assets/Resources under the working directory; the file's extension
	// gives its type. A missing model or a typed asset that is not there is a blank placeholder.
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string root = Path.Combine("Assets", "Resources");

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			Object asset;
			if (!loaded.TryGetValue(key, out asset)) loaded[key] = asset = read(path, type);
			return asset;
		}

		static Object read(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (name == string.Empty) return null;
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			string ext = file == null ? string.Empty : Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			// Only a .prefab file's contents are read; materials, textures and clips are blank
			// objects chosen by extension. Where Unity's Resources.Load returns null for an asset
			// that is not there, this builds a placeholder.
			if (ext == ".mat") asset = new Material();
			else if (ext == ".physicmaterial") asset = new PhysicMaterial();
			else if (ext == ".ogg" || ext == ".wav") asset = new AudioClip();
			else if (ext == ".png") asset = new Texture();
			else if (type != null && type != typeof(GameObject) && type != typeof(Object)) asset = (Object)Activator.CreateInstance(type);
			else asset = model(name, ext == ".prefab" ? File.ReadAllLines(file) : new string[0]);
			asset.name = name;
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}

		static GameObject blank(string name, Transform parent, bool mesh = true)
		{
			GameObject go = new GameObject(name, true);
			if (mesh)
			{
				go.AddComponent<MeshFilter>().mesh = Mesh.cube();
				go.AddComponent<Renderer>();
				go.AddComponent<Animation>();
			}
			if (parent != null) go.transform.attachTo(parent);
			return go;
		}

		// A blank model; a .prefab file turns it ("rotation x y z"), sizes its mesh ("size x y z"),
		// adds named children ("child a/b x y z", or "point a/b x y z" for one with no mesh) and
		// animation clips ("clip name" on the model, "clip a/b name" on a child).
		static GameObject model(string name, string[] lines)
		{
			GameObject go = blank(name, null);
			foreach (string line in lines)
			{
				string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				if (w[0] == "rotation") go.transform.localEulerAngles = new Vector3(number(w[1]), number(w[2]), number(w[3]));
				else if (w[0] == "size")
				{
					Mesh m = go.GetComponent<MeshFilter>().mesh;
					m.vertices = m.vertices.Select(v => new Vector3(v.x * number(w[1]), v.y * number(w[2]), v.z * number(w[3]))).ToArray();
					m.RecalculateBounds();
				}
				else if (w[0] == "child" || w[0] == "point")
				{
					Transform t = go.transform;
					foreach (string part in w[1].Split('/')) t = t.Find(part) ?? blank(part, t, w[0] == "child").transform;
					if (w.Length >= 5) t.localPosition = new Vector3(number(w[2]), number(w[3]), number(w[4]));
				}
				else if (w[0] == "clip")
				{
					Transform t = w.Length > 2 ? go.transform.Find(w[1]) : go.transform;
					t.gameObject.animation.AddClip(new AnimationClip(), w[w.Length - 1]);
				}
			}
			return go;
		}

		internal static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}

	// The frame loop and the typed commands: the keyboard, mouse and screen of the stand-in.
	public static class Host
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool quitting;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		// Sends a message to one behaviour; an exception is reported and the frame goes on.
		static void send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = method(b.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.InnerException.Message);
				Console.Error.WriteLine(e.InnerException.StackTrace);
			}
		}

		internal static void message(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && b.enabled) send(b, name, arg);
			}
		}

		// Start comes once, before a behaviour's first other message.
		static void everyone(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.enabled) continue;
				if (!b.started)
				{
					b.started = true;
					send(b, "Start", null);
				}
				if (name != null) send(b, name, null);
			}
		}

		internal static void destroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) destroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse()) if (!(c is Transform)) destroyNow(c);
				go.transform.removed();
				go.transform.destroyed = true;
				go.destroyed = true;
				GameObject.all.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				MonoBehaviour b = component as MonoBehaviour;
				if (b != null) { send(b, "OnDestroy", null); behaviours.Remove(b); }
				component.removed();
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		public static void frame()
		{
			Time.frameCount++;
			Input.wheelNow = Input.wheel;
			Input.wheel = 0;
			everyone(null);
			// Each frame runs FixedUpdate once and steps physics by the same deltaTime, whereas
			// Unity runs FixedUpdate zero or more times a frame on its own fixed timestep.
			everyone("FixedUpdate");
			Physics.step(Time.deltaTime);
			everyone("Update");
			Animation.poseBones();
			everyone("LateUpdate");
			everyone("OnGUI");
			// Keys typed for a text field go to the field of this frame only.
			GUI.typed = string.Empty;
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) destroyNow(o);
			}
			Input.endFrame();
		}

		static Camera cameraFor(GameObject go)
		{
			Camera[] cameras = Camera.allCameras;
			return (go.layer == 20 || go.layer == 26) && cameras.Length > 1 ? cameras[1] : cameras[0];
		}

		static bool visible(GameObject go, out Vector3 at)
		{
			at = Vector3.zero;
			Renderer r = go.renderer;
			if (r == null || !r.enabled || r.material == null || r.material.color.a <= 0.01f) return false;
			at = cameraFor(go).WorldToScreenPoint(r.bounds.center);
			return at.z > 0 && at.x >= 0 && at.x <= Screen.width && at.y >= 0 && at.y <= Screen.height;
		}

		static bool coversScreen(GameObject go)
		{
			Renderer r = go.renderer;
			if (r == null || !r.enabled || r.material == null) return false;
			Bounds b = r.bounds;
			Camera c = cameraFor(go);
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue), hi = new Vector3(float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = b.center + new Vector3((i & 1) != 0 ? b.extents.x : -b.extents.x, (i & 2) != 0 ? b.extents.y : -b.extents.y, (i & 4) != 0 ? b.extents.z : -b.extents.z);
				Vector3 s = c.WorldToScreenPoint(corner);
				if (s.z <= 0) return false;
				lo = new Vector3(Math.Min(lo.x, s.x), Math.Min(lo.y, s.y));
				hi = new Vector3(Math.Max(hi.x, s.x), Math.Max(hi.y, s.y));
			}
			return lo.x <= 0 && lo.y <= 0 && hi.x >= Screen.width && hi.y >= Screen.height;
		}

		// The name of an element's material or texture, where it has one.
		static string look(Material m)
		{
			string name = m.mainTexture != null ? m.mainTexture.name : m.name;
			return name == string.Empty ? string.Empty : " " + name;
		}

		static string at(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0}", p.x, p.y); }

		// What a player would see: where the view is, the ambient light, each visible text,
		// interface element and moving object, and the fade.
		static void screen()
		{
			Console.WriteLine("screen at frame " + Time.frameCount);
			Vector3 view = Camera.allCameras[0].transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "view {0:F2} {1:F2}", view.x, view.y));
			Color sky = RenderSettings.ambientLight;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ambient {0:F2} {1:F2} {2:F2}", sky.r, sky.g, sky.b));
			float fade = 0;
			foreach (GameObject go in GameObject.all.ToArray())
			{
				Vector3 p;
				if (coversScreen(go)) fade = Math.Max(fade, go.renderer.material.color.a);
				if (go.rigidbody != null && go.renderer == null && go.transform.children.Any(c => visible(c.gameObject, out p)))
				{
					p = cameraFor(go).WorldToScreenPoint(go.transform.position);
					Console.WriteLine("object \"" + go.name + "\" at " + at(p));
				}
				if (!visible(go, out p)) continue;
				TextMesh t = go.GetComponent<TextMesh>();
				if (t != null && t.text.Trim().Length > 0)
					Console.WriteLine("text \"" + t.text.Replace("\n", "\\n") + "\" at " + at(p));
				else if (go.rigidbody != null || (go.collider == null && go.GetComponent<MonoBehaviour>() != null))
					Console.WriteLine("object \"" + go.name + "\" at " + at(p));
				else if ((go.layer == 20 || go.layer == 26) && go.collider != null && go.collider.enabled)
					Console.WriteLine("element \"" + go.name + "\"" + look(go.renderer.material) + " at " + at(p));
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "fade {0:F2}", fade));
		}

		static void click(string name)
		{
			GameObject go = GameObject.all.ToArray().FirstOrDefault(o =>
			{
				Vector3 p;
				return o.name == name && visible(o, out p);
			});
			if (go == null) { Console.Error.WriteLine("click: nothing visible is named " + name); return; }
			Vector3 s = cameraFor(go).WorldToScreenPoint(go.renderer.bounds.center);
			Input.mousePosition = new Vector3(s.x, s.y, 0);
			frame();
			Input.buttons[0] = true;
			frame(); frame();
			Input.buttons[0] = false;
			frame(); frame();
		}

		static KeyCode key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		static void run(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string rest = w.Length > 1 ? w[1] : string.Empty;
			string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "frames":
					for (int i = int.Parse(rest); i > 0 && !quitting; i--) frame();
					break;
				case "key": Input.held.Add(key(rest)); break;
				case "release": Input.held.Remove(key(rest)); break;
				case "mouse": Input.mousePosition = new Vector3(Resources.number(args[0]), Resources.number(args[1]), 0); break;
				case "down": Input.buttons[int.Parse(rest)] = true; break;
				case "up": Input.buttons[int.Parse(rest)] = false; break;
				case "wheel": Input.wheel = Resources.number(rest); break;
				case "click": click(rest); break;
				case "type": GUI.typed += rest.Replace("\\n", "\n").Replace("\\b", "\b"); break;
				case "screen": screen(); break;
				default: Console.Error.WriteLine("unknown command: " + line); break;
			}
		}

		// Hands control to the frame loop: commands come from the file named on the command line,
		// else from standard input; --editor runs as the editor does, --platform NAME on another
		// platform (OSXPlayer, WindowsPlayer; LinuxPlayer by default), --seed N starts the random
		// sequence from N (else from the clock).
		public static void Run(string[] args)
		{
			Application.isEditor = args.Contains("--editor");
			int platform = Array.IndexOf(args, "--platform");
			if (platform >= 0) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[platform + 1]);
			int seed = Array.IndexOf(args, "--seed");
			if (seed >= 0) Random.generator = new System.Random(int.Parse(args[seed + 1]));
			string file = args.Where((a, i) => !a.StartsWith("--") && (i == 0 || (args[i - 1] != "--platform" && args[i - 1] != "--seed"))).FirstOrDefault();
			TextReader input = file != null ? new StreamReader(file) : Console.In;
			string line;
			while (!quitting && (line = input.ReadLine()) != null)
			{
				try
				{
					run(line);
				}
				catch (FormatException)
				{
					Console.Error.WriteLine("bad command: " + line);
				}
				catch (ArgumentException)
				{
					Console.Error.WriteLine("bad command: " + line);
				}
			}
			Console.Out.Flush();
		}
	}
}
