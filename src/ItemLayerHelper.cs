/*
 * Handles per-item depth layers, rotation input and transparency, plus static per-frame layer
 * selection shared by every item. staticUpdate sets currentLayer, clamped to -2 to 2, and the fade
 * state used when objects stand in front of the player. Each item's update writes the layer into
 * its definition while it is dragged with the layer GUI open, accumulates rotation input and
 * rotates the item. It then fades the item's materials in or out depending on the GUI and its
 * layer. The fade swaps material shaders, and the originals are kept in a shared dictionary keyed
 * by material instance id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLayerHelper {
	public Item item;

	public static int currentLayer = 0;

	public float layerDifference = 1f;

	public bool alphadOut = false;

	public float currentAlpha = 1f;

	public static Dictionary<string,Shader> oldShaders = new Dictionary<string, Shader>();

	public float rotationDownTime = 0;

	public int rotationDownTimeOverall = 0;

	public static bool objectsInFrontOfPlayer = false;
	public static float inFrontOfPlayerAlpha = 1f;
	public static float inFrontOfPlayerAlphaDisplay = 1f;
	public int ticks = 0;

	public static LayerGUI layerGUI;


	public bool leftRotateDown () {
		return Input.GetAxis("Rotate") < -0.5f;
	}

	public bool rightRotateDown () {
		return Input.GetAxis("Rotate") > 0.5f;
	}

	public bool leftRotateHit () {
		return Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Home);
	}

	public bool rightRotateHit () {
		return Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.End);
	}


	/// <summary>
	/// Expected to run once per tick. Rotation speed and snapping count ticks, not time.
	/// </summary>
	public void update () {
		ticks ++;
		if (LayerGUI.visible && item.isReallyDragging()) {
			item.definition.layer = currentLayer;
			item.definition.zdepth = 10 + (currentLayer*layerDifference);
		}



		if (LayerGUI.visible && item.rigidbody != null && !item.rigidbody.isKinematic) {
			item.rigidbody.angularVelocity = Vector3.zero;
		}

		if (leftRotateDown()) {
			rotationDownTime -= 1;
			rotationDownTimeOverall -= 1;
		} else if (rightRotateDown()) {
			rotationDownTime += 1;
			rotationDownTimeOverall += 1;
		} else {
			rotationDownTimeOverall = 0;
			// When no rotate input is held, the speed decays by a quarter each tick, for example
			// 20, 15, 11.25, and the run count resets.
			rotationDownTime *= 0.75f;
		}

		if (rotationDownTime < -20) {
			rotationDownTime = -20;
		}

		if (rotationDownTime > 20) {
			rotationDownTime = 20;
		}


		if (item.isReallyDragging()) {
			updateRotation();
		}



		if (LayerGUI.visible == false) {

			if (inFrontOfPlayerAlphaDisplay < 1) {
				// With the GUI hidden, only items on layer -1 or below fade, and only while the
				// player fade display is below 1, which means 0.1.
				if (item.definition.layer <= -1) {
					alphaOut(inFrontOfPlayerAlphaDisplay);
				} else {
					alphaIn();
				}
			} else {
				alphaIn();
			}

		} else {


			// With the GUI open, items behind the current layer drop to 0.4 alpha and items on
			// hidden layers drop to 0.05.
			if (item.definition.layer < currentLayer) {
				alphaOut(0.4f);
			} else if (LayerGUI.layerShouldBeVisible(item.definition.layer) == false) {
				alphaOut(0.05f);
			} else {
				alphaIn();
			}
		}
		

		if (item.inInventory()) {
			// This runs after the fade, so that tick's alpha still used the old layer.
			item.definition.layer = 0;
		}
	}

	public void updateRotation () {
		// Speed is clamped to ±20, so this is at most 5 degrees per tick. Left input makes it
		// negative, so subtracting it increases z.
		float r = rotationDownTime/4f;

		if (ConstructionScreen.current != null && ConstructionScreen.snapEnabled) {
			updateRotationSnap();
			return;
		}


		if (leftRotateDown()) {
			if (item.rigidbody != null && !item.rigidbody.isKinematic) {
				item.rigidbody.angularVelocity = Vector3.zero;
			}
			Vector3 eulerAngles = item.transform.eulerAngles;
			eulerAngles.z -= r;
			item.transform.eulerAngles = eulerAngles;
		}

		if (rightRotateDown()) {
			if (item.rigidbody != null && !item.rigidbody.isKinematic) {
				item.rigidbody.angularVelocity = Vector3.zero;
			}
			Vector3 eulerAngles = item.transform.eulerAngles;
			eulerAngles.z -= r;
			item.transform.eulerAngles = eulerAngles;
		}

	}

	public void updateRotationSnap () {
		if (item.rigidbody != null && !item.rigidbody.isKinematic) {
			item.rigidbody.angularVelocity = Vector3.zero;
		}
		Vector3 eulerAngles = item.transform.eulerAngles;
		int angle = 5;
		if (rotationDownTime > 10 || rotationDownTime < -10) {
			angle = 2;
		}

		// The snap happens when the held-tick count modulo the step is 1. With a step of 5 that is
		// ticks 1, 6 and 11. Past ±10 speed the step is 2, so the snap comes every other tick.
		bool snapThisTick = (Mathf.Abs(rotationDownTimeOverall) % angle) == 1;


		if (leftRotateDown()) {

			if (snapThisTick) {
				// Rounds to the nearest 5 degrees before stepping, so 37 becomes 35 and then 40.
				eulerAngles.z = Mathf.Floor(((eulerAngles.z+2.5f)/5f))*5;
				eulerAngles.z += 5;
			}

		}

		if (rightRotateDown()) {

			if (snapThisTick) {
				eulerAngles.z = Mathf.Floor(((eulerAngles.z+2.5f)/5f))*5;
				eulerAngles.z -= 5;
			}


		}

		item.transform.eulerAngles = eulerAngles; 
	}


	public bool ignoreMouseHits () {
		return currentAlpha < 1;
	}

	public bool wrongLayer  () {
		if (item.inInventory()) {
			return false;
		}
		if (ConstructionScreen.current == null) {
			return false;
		}
		return LayerGUI.layerShouldBeVisible(item.definition.layer) == false || item.definition.layer < currentLayer;
	}


	public void alphaOut (float target = 0.2f) {

		// Repeated calls with the same target do nothing, but a new target is reapplied to every
		// material.
		if (currentAlpha == target) return;

		currentAlpha = target;
		List<GameObject> items = GameObjectTools.getAllGameObjects(item.gameObject);
		foreach (GameObject go in items) {
			List<Material> mats = GameObjectTools.getAllMaterials(go);
			
			foreach (Material m in mats) {
				string id = m.GetInstanceID().ToString();
				if (!oldShaders.ContainsKey(id)) {
					oldShaders[id] = m.shader;
				}
				m.shader = Shader.Find("Transparent/Diffuse");
				Color c = m.color;
				c.a = target;
				m.color = c;
			}
		}

	}
	public void alphaIn () {

		if (currentAlpha == 1) return;

		currentAlpha = 1;


		List<GameObject> items = GameObjectTools.getAllGameObjects(item.gameObject);
		foreach (GameObject go in items) {
			List<Material> mats = GameObjectTools.getAllMaterials(go);

			foreach (Material m in mats) {
				string id = m.GetInstanceID().ToString();

				if (oldShaders.ContainsKey(id)) {

					m.shader = oldShaders[id];
				} else {
					// Materials never faded by this helper fall back to the Diffuse shader.
					m.shader = Shader.Find("Diffuse");
				}
				Color c;


				// Materials without a _Color property end up white at full alpha.
				if (m.HasProperty("_Color")) {
					c = m.color;
				} else {
					c = Color.white;
				}
				c.a = 1;
				m.color = c;
			}
		}
	}

	/// <summary>
	/// Should run once per tick before the items update. Nothing here runs in the main menu,
	/// including the developer quicksave.
	/// </summary>
	public static void staticUpdate () {

		if (MainMenu.inMainMenu) return;

		if (KeyboardTools.GetDeveloperKeyDown(KeyCode.F1)) {
			LevelHibernate.quickSave();
		}

	if (layerGUI == null) {
			layerGUI = new LayerGUI();
			layerGUI.init();
		}

		layerGUI.update();



		if (Input.GetKeyDown(KeyCode.PageUp)) {
			currentLayer ++;
		}
		if (Input.GetKeyDown(KeyCode.PageDown)) {
			currentLayer --;
		}

		float scroll = Input.GetAxis("Mouse ScrollWheel");

		// Scroll input below 0.05 in size is ignored. Otherwise each tick with scroll moves the
		// layer by exactly one.
		if (Mathf.Abs(scroll) > 0.05f) {
			if (scroll > 0) {
				currentLayer ++;
			} else {
				currentLayer --;
			}
		}

		currentLayer = Interpolation.clamp(currentLayer,-2,2);

		objectsInFrontOfPlayer = Player.current.pointsInFrontCount() > 2;

		if (objectsInFrontOfPlayer) {
			// Alpha moves 0.05 per tick between 0.1 and 1. The display value snaps to 1 or 0.1 at
			// 0.5, so starting from 1 it takes about ten ticks to switch.
			inFrontOfPlayerAlpha -= 0.05f;
		} else {
			inFrontOfPlayerAlpha += 0.05f;
		}

		inFrontOfPlayerAlpha = Mathf.Clamp(inFrontOfPlayerAlpha,0.1f,1f);

		inFrontOfPlayerAlphaDisplay = inFrontOfPlayerAlpha > 0.5f ? 1 : 0.1f;
	}
}
