/*
 * Developer-only level switcher, drawn only while developer keys are enabled. Space toggles a text
 * box of level names; typing a name and pressing Enter switches to that level. Arrow keys step to
 * a neighbouring level whose name has the form prefix-XXX-YYY, found by adding to the numeric
 * parts. swapTicks counts OnGUI calls and is reset by swapLevel, so arrow steps need more than ten
 * calls between them.
 */
using UnityEngine;

public class GameInterface : MonoBehaviour {

	public string level = "elvel";
	public static GameInterface current;
	public static bool visible = false;

	// Use this for initialization
	public void Start () {
		current = this;
	}

	int swapTicks;
	public void FixedUpdate () {
		UITools.detectMouseOver();
	}
	public void Update () {
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.Space)){
			visible = !visible;
		}
	}

	void OnGUI () {
		if (!KeyboardTools.developerKeysEnabled) {
			return;
		}

		if(visible){
		level = GUI.TextArea (new Rect (10, Screen.height - 30, 200, 20), level);
		} else {
		// While toggled off, the box is still drawn, but 50 pixels below the bottom edge of the
		// screen.
		level = GUI.TextArea (new Rect (10, Screen.height + 50, 200, 20), level);
		}

		swapTicks ++;
		// A TextArea accepts Enter as a newline, which is used here as the submit signal and then
		// stripped from the name.
		if(level.Contains("\n")){
			level = level.Replace("\n", "");
			Player.current.SwitchToLevel(level);
		}
		if(swapTicks > 10){
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.UpArrow)){
			swapLevel(0, -1);
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.DownArrow)){
			swapLevel(0, 1);
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.RightArrow)){
			swapLevel(1, 0);
		}
		if(KeyboardTools.GetDeveloperKeyDown(KeyCode.LeftArrow)){
			swapLevel(-1, 0);
		}
		}
	}

	/// <summary>
	/// Same rewrite as swapLevel, without checking that the level exists; it throws if the name has
	/// fewer than two dashes or a part is not an integer.
	/// </summary>
	public static string modifyLevel(string level, int xoff, int yoff){
		string[] parts = level.Split ("-".ToCharArray ());
		parts[1] = modify(parts[1], xoff);
		parts[2] = modify(parts[2], yoff);
		return parts[0] + "-" + parts[1] + "-" + parts[2];
	}

	public void swapLevel(int xoff, int yoff){
		// Bad names, such as ones without three dash parts or with non-numeric parts, throw here
		// and are silently ignored.
		try{
			this.swapTicks = 0;
			level = Level.current.name;
			string[] parts = level.Split ("-".ToCharArray ());
			parts[1] = modify(parts[1], xoff);
			parts[2] = modify(parts[2], yoff);
			string end = parts[0] + "-" + parts[1] + "-" + parts[2];
			if(BlockBehaviour.levelExists(end)){
				Player.current.SwitchToLevel(end);
				level = end;
			}
		} catch (System.Exception){

		}
	}
	/// <summary>
	/// Adds amount and zero-pads to at least three digits: "099" with +1 gives "100", and "007"
	/// with +1 gives "008".
	/// </summary>
	public static string modify(string str, int amount){
		int start = int.Parse (str);
		start = start + amount;
		string end = start + "";
		while(end.Length < 3){
			end = "0" + end;
		}
		return end;
	}
}
