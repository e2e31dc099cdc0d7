/*
 * Runs the title screen. It builds the start and volume widgets, fades them in by frame count and
 * shows the result of a remote version check. The Start button opens a mode-selection layer built
 * by playHit and generateGame, whose buttons are named so checkButton can recognise them. Picking
 * Play records gameContext and starts a fade counter. When that counter passes 1, saved player
 * state is loaded, or a new one is made for the mode, and the menu is moved away.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MainMenu:MonoBehaviour {

	public UI updateDisplay;
	public HttpRequest updateRequest;

	public Button play;
	public Button reset;

	public Slider soundVolume;
	public Slider musicVolume;

	public bool housingClicked = false;

	public static bool inMainMenu = true;

	public int ticks = 0;
	/// <summary>
	/// Zero means idle. Any positive value is fade-out progress, raised by 0.01 per frame and
	/// finished above 1.
	/// </summary>
	public float startingGame = 0f;

	/// <summary>
	/// Mode chosen on the menu; it becomes the new PlayerState's mod id and name and selects the
	/// intro.
	/// </summary>
	public static string gameContext = string.Empty;
	public UI backButton;

	void Start(){
		GUILayer._init();
		//try to initialize the overall game..
		ScriptingTest.init();
		AudioPreload.init();

		updateDisplay = UI.create();
		updateDisplay.textSize /= 3;
				
		Config config = Config.getConfig();
		this.updateRequest = HttpRequest.request("http://www.studio.example/games/title/version/" + config.key + "/" + GameConfig.version + "/");

		Logging.start();

		play = Button.createButton();
		play.text.setText("Start");
		play.name = "start";

		reset = Button.createButton();
		reset.text.setText("Reset");

		soundVolume = Slider.create ();
		soundVolume.text.textSize /= 3;
		soundVolume.text.setText("Sound");
		soundVolume.height /= 2;

		musicVolume = Slider.create ();
		musicVolume.text.textSize /= 3;
		musicVolume.text.setText("Music");
		musicVolume.height /= 2;

		soundVolume.prog = Config.getConfig().soundVolume;
		musicVolume.prog = Config.getConfig().musicVolume;


		soundVolume.x = 15.2f;
		soundVolume.y =  0.3f;

		musicVolume.x = 13.5f;
		musicVolume.y =  0.3f;
	}

	/// <summary>
	/// Names match generateGame: Play is the short name and Reset is the short name plus _reset.
	/// The 0.01 check stops a fade already under way from restarting.
	/// </summary>
	public void checkButton(string name, string mapName){
		if(GUILayer.buttonHit(name)){
			gameContext = mapName;
			if(startingGame < 0.01f){
				startingGame = 0.01f;
			}
			this.housingClicked = false;
			GUILayer.push();
		}
	
		if (GUILayer.buttonHit(name + "_reset")) {
			//start reset code..
			Dictionary<string,string> ps = new Dictionary<string,string>();
			ps.Add ("gameEvent","reset");
			ps.Add ("mapSet", mapName);
			// The reset is logged before that map set's saved state is cleared.
			Logging.logSpecific(ps);

			//now actually blow away the state..
			LevelHibernate.clearState(mapName);
		}
	}

	void Update () {

		if(GUILayer.buttonHit("back")){
			GUILayer.pop();
		}
	
		// These run even after leaving the menu, unlike the code after the return below.
		checkButton("normal", "islanda");
		checkButton("housing", "housing");
		checkButton("random", "random");

		// Update still runs to the end on the frame that clears inMainMenu, and that is when the
		// menu objects further down get moved away.
		if(!inMainMenu){
			return;
		}
		//watch for a keyboard input
		if(inMainMenu){
		    // F1 skips the fade and enters the base game at once.
		    if(KeyboardTools.GetDeveloperKeyDown(KeyCode.F1)){
				inMainMenu = false;
				gameContext = "islanda";
				PlayerState.loadPlayerState();

				if(PlayerState.playerState != null){
					Player.current.loadState();
					Player.current.resetCamera();
				} else {
					PlayerState.playerState = new PlayerState();
					PlayerState.playerState.currentMod = new Mod();
					PlayerState.playerState.currentMod.id = gameContext;
					PlayerState.playerState.currentMod.name = gameContext;
					Player.current.showIntro();
				}

			}
		}

		if(startingGame > 0){
			startingGame += 0.010f;


			// Example: Play sets 0.01 and each frame adds 0.01, so after about 100 frames the game
			// starts. With no saved state, any context other than random or islanda gets the
			// housing intro.
			if(startingGame > 1){
				startingGame = 0f;
				inMainMenu = false;
				PlayerState.loadPlayerState();
				if(PlayerState.playerState != null){
					Player.current.loadState();
					Player.current.resetCamera();
				} else {
					Debug.Log("setting state");
					PlayerState.playerState = new PlayerState();
					PlayerState.playerState.currentMod = new Mod();
					PlayerState.playerState.currentMod.id = gameContext;
					PlayerState.playerState.currentMod.name = gameContext;
					if(gameContext == "random"){
	                    Player.current.showRandomIntro();
					} else if(gameContext == "islanda"){
						Player.current.showIntro();
					} else {
						Player.current.showHousing();
					}
				}
			}
		}


		// Volumes are pushed to Audio and saved only when a slider has moved, so the config is not
		// written every frame.
		if(Mathf.Abs(Audio.gameMasterVolume - soundVolume.prog) > 0.001f 
		   || Mathf.Abs(Audio.musicMasterVolume - musicVolume.prog) > 0.0001f){
			Audio.gameMasterVolume = soundVolume.prog;
			Audio.musicMasterVolume  = musicVolume.prog;
			Config.getConfig().soundVolume = soundVolume.prog;
			Config.getConfig().musicVolume = musicVolume.prog;
			Config.save();;
		}

		//check for button hits..
		if (inMainMenu) {
			if( GUILayer.buttonHit("start")){
				playHit();
			}
		}

		var offsetX =  -2.3f;
		var offsetY = 2.4f;

		play.x = 15 + offsetX;
		play.y = 0.5f + offsetY;
		// Alpha grows by 1/50 per frame from tick 85, reaching 1 at tick 135.
		play.setAlpha( (ticks - 85)/50f);
		play.height = 0.5f;

		reset.x = 13.5f + offsetX;
		reset.y = 0.5f + offsetY + 100000;
		reset.setAlpha( (ticks - 50)/50f);
		reset.height = 0.5f;

		soundVolume.setAlpha( (ticks - 140)/50f);
		musicVolume.setAlpha( (ticks - 150)/50f);

		if(GameConfig.sixteenByNine()){
			//offset a little more for the gui..
			reset.x -= 0.5f;
			play.x -= 0.5f;


			reset.y -= 0.2f;
			play.y -= 0.2f;
		}

		//automatically fade from white..
		if(ticks  < 50){
			// The fade goes from 1 at tick 0 toward 0 by tick 50.
			CameraControl.current.setFade("menufade", 1f - ticks/50f);
		}


		if(startingGame > 0){
			// During the start ramp the fade rises with startingGame, and the lines below lower
			// the audio volume by the same amount.
			CameraControl.current.setFade("menufade",startingGame);
		}


		if(inMainMenu){
		    Audio.gameVolume = 1f -  CameraControl.current.getFade("menufade");
		    Audio.musicVolume =  1f -  CameraControl.current.getFade("menufade");
		}

		//set automatically..
		updateDisplay.x = 0.1f;
		updateDisplay.y = 0.1f;
		updateDisplay.maxLength = 256;
		updateDisplay.handleX = -1;
		updateDisplay.handleY = -1;


		// Adds a dot every 10 frames, cycling every 40. It is overwritten below once the request
		// yields JSON.
		if(ticks % 40 < 10){
			updateDisplay.setText("Checking for Updates");
		} else if (ticks % 40 < 20){
			updateDisplay.setText("Checking for Updates.");
		} else if (ticks % 40 < 30){
			updateDisplay.setText("Checking for Updates..");
		} else {
			updateDisplay.setText("Checking for Updates...");
		}

		if(updateRequest.finished()){
			JsonData data = null;
			// An errored request or unparsable text leaves data null, and the dots keep cycling.
			try{
				if(updateRequest.data() != string.Empty){
				    data = JsonMapper.ToObject(updateRequest.data());
				}
			} catch {
			}

			if(data != null){
				// The local version string is parsed with invariant culture, so a dot decimal
				// works in any locale. Example: remote 1.3 against local 1.2 shows the new-version
				// text.
				var remoteVersion =  ((float)(double) data["version"]);
				if(remoteVersion > float.Parse(GameConfig.version, System.Globalization.CultureInfo.InvariantCulture)){
                    updateDisplay.setText("New version available! " + data["human_version"]);
				} else {
					updateDisplay.setText("No new updates.");
				}

			}
		}

		updateDisplay.displayObject.renderer.material.color = new Color32(148, 180, 170, 255);
		updateDisplay.displayObject.name = "Update Display";


		ticks += 1;

		// Weather is set once, on the second frame.
		if(ticks == 2){
			Level.current.setWeather (new LevelWeatherStormy());
		}

		var mainMenuGameObject =  GameObject.Find ("MainMenuObject");
		Camera camera = Camera.allCameras [0];

		List<GameObject> allChildren = GameObjectTools.getAllGameObjects (mainMenuGameObject);
		foreach (GameObject gameObject in allChildren) {

			// Children whose names contain hide are kept invisible.
			if(gameObject.name.Contains("hide")
			   && gameObject.renderer != null ){
				gameObject.renderer.enabled = false;
			}
		}

		GameObject plane002 = GameObject.Find ("Plane002");
		GameObjectTools.setAlpha( plane002, (ticks - 30)/50f);
		if(inMainMenu){
			mainMenuGameObject.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y, 10f);
		} else {
			mainMenuGameObject.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y, -10000f);
		}

		//now remove the main menu items
		if(!inMainMenu){
			// Widgets are moved far off rather than destroyed.
			play.y = 1000f;
			reset.y = 1000f;
			updateDisplay.y = 1000f;
			soundVolume.y = 1000f;
			musicVolume.y = 1000f;

		}
	}

	/// <summary>
	/// Pushes a mode-selection GUI layer that the back button pops in Update. Random is offered
	/// only with experimental changes enabled.
	/// </summary>
	public void playHit(){
		GUILayer.push();
		GUIHelper gui = new GUIHelper();
		gui.backing ();
		//show the main items
		Layout normal = generateGame("Base Game","normal","gui/basegame");
		Layout housing = generateGame("Free Build","housing","gui/freebuild");
		Layout random = null;

		if(GameConfig.experimentalChanges){
			random = generateGame("Random","random","gui/basegame");
		}

		backButton = gui.button("gui/button", "back");

		object [] managed = new object [] { normal, housing };

		if(GameConfig.experimentalChanges){
			managed = new object [] { normal, housing, random };
		}
		var mainOptions = gui.horiz (managed, 2);
		//actually, just add some padding...
		var backPad = gui.pad (backButton, 14f, 1f);
		backPad.alignX = -1;
		var allElements = gui.vert (new object [] {  mainOptions, backPad}, 1);
		gui.attachLayout (allElements, 8, UI.screenHeight / 2 - 1f);
	}

	//wraps text in a nice way..
	public Layout textPad(UI text){
		GUIHelper gui = new GUIHelper();
		return gui.pad(text, 1f, 0.25f);
	}

	/// <summary>
	/// Builds one mode card: a title over a framed image, then Reset and Play buttons.
	/// </summary>
	public Layout generateGame(string name, string shortname, string texture){
		GUIHelper gui = new GUIHelper();
		UI title = gui.text(name, 1.4f, 5);
		var image =  gui.image(texture);
		image.width = image.height = 3f;
		var frame =  gui.image("gui/levelframe");
		frame.width = frame.height = 3.25f;
		var overlay = gui.overlay(new object [] { frame, image });
		var titled = gui.vert (new object [] { textPad(title), overlay }, 0.1f);
		var reset = gui.button(string.Empty, "Reset");
		var play = gui.button(string.Empty, "Play");
		play.name = shortname;
		reset.name = shortname + "_reset";
		var buttons = gui.horiz(new object [] { textPad(reset), textPad(play) }, 0.75f);
		return gui.vert (new object [] { titled, buttons }, 0.1f);
	}
}
