/*
 * Static entry points for game-wide setup and the per-frame update. init sets up the UI and turns
 * off emission on particle systems under /Particles. update advances input, UI, logging, the two
 * screens and the GUI layer in a fixed order, then quits on F12 or, in the macOS player, Command
 * or Windows plus Tab. isPaused is true while a ModificationScreen exists.
 */
using UnityEngine;

public class GameManager {


	public static void init () {

		UIManager.init ();

		hideActiveParticles();

	}

	public static bool isPaused(){
		return ModificationScreen.current != null;
	}

	public static void update () {
		MappedInput.update ();
		UIManager.update();
		MouseTools.update();
		KeyboardTools.update();
		Logging.update();


		ConstructionScreen.update();
		ModificationScreen.update();

		GUILayer._update ();



		if(Application.platform == RuntimePlatform.OSXPlayer){
			if(Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.LeftWindows)){
				if(Input.GetKey(KeyCode.Tab)){
					Application.Quit();
				}
			}
		}
		if(Input.GetKey(KeyCode.F12)){
			Application.Quit();
		}
	}
	public static void hideActiveParticles(){
		// Find returns null when /Particles is missing, which makes the loop throw; only direct
		// children are checked.
		GameObject forceHide = GameObject.Find("/Particles");
		for(int i = 0; i < forceHide.transform.childCount; i++){
			GameObject child = forceHide.transform.GetChild(i).gameObject;
			ParticleSystem system = child.GetComponent ("ParticleSystem") as ParticleSystem;
			if(system != null){
				system.enableEmission = false;
			}
		}
	}
}
