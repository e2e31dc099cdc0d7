/// <summary>
/// Keeps a small world-space cursor object on the mouse position, as seen through the second
/// camera, on every fixed step. The system cursor is shown only while newCursorEnabled is false and
/// GameConfig.hideUI is off. When the custom cursor is disabled, the object still follows the mouse
/// but is dropped 1000 units down, out of view.
/// </summary>
public class Cursor : UnityEngine.MonoBehaviour {
	// Use this for initialization
	void Start () {
		UnityEngine.Screen.showCursor = !newCursorEnabled;
		gameObject.renderer.material.shader = UnityEngine.Shader.Find("Self-Illumin/Diffuse");
		// With its collider gone, physics raycasts pass through the cursor.
		UnityEngine.Object.Destroy(collider);
	}

	public static bool newCursorEnabled = false;

	public float scale = 0.08f;
	public static string image = "cursor";

	void FixedUpdate () {
		UnityEngine.Screen.showCursor = !newCursorEnabled;
		if(GameConfig.hideUI){
			UnityEngine.Screen.showCursor = false;
		}


		image = "cursor";
		if(Player.current.getCurrentItem() != null){
			if(Player.current.getCurrentItem().hasProperty("Throwable")){
				image = "cursor-throw";
			}
		}

		// Get rid of obstructing box colliders.
		for(int i = 0; i < transform.childCount; i++){
			// Colliders on child objects are turned off every step, so children added later are
			// covered too.
			if(transform.GetChild(i).collider != null){
				transform.GetChild(i).collider.enabled = false;
			}
		}
		image = "cursor";
		gameObject.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, 180f);
		gameObject.layer = GameConfig.layerSpecialUI;
		// Index 1 requires at least two cameras, and the result depends on the order
		// Camera.allCameras returns them in.
		UnityEngine.Camera cam = UnityEngine.Camera.allCameras[1];
		UnityEngine.Vector3 looking = UnityEngine.Input.mousePosition;
		// Sets the depth for ScreenToWorldPoint, placing the cursor 5 units in front of that
		// camera.
		looking.z = 5;
		transform.position = cam.ScreenToWorldPoint(looking);
		transform.position += UnityEngine.Vector3.down * 0.014f + UnityEngine.Vector3.right * 0.004f;
		transform.localScale = new UnityEngine.Vector3(scale, scale, 0.001f);
		if(!newCursorEnabled){
			transform.position += UnityEngine.Vector3.down * 1000;
		}
	}
}
