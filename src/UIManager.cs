using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every interface element and draws them once a frame, before GUILayer moves them for the
/// next one.
/// </summary>
public class UIManager {

	public static List<UI> all = new List<UI>();

	public static void init(){
		all = new List<UI>();
	}

	public static void update(){
		all.RemoveAll(ui => ui.destroyed);
		foreach(UI ui in all.ToArray()){
			ui.update();
		}
	}
}
