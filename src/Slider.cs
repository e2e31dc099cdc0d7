/*
 * Each update starts a drag only on a left press over the bar or handle, ends it whenever the
 * button is up, and while dragging turns the pointer's x into prog. It then places its separate
 * handle and label elements from the bar's values.
 */
using UnityEngine;

/// <summary>
/// A bar with a handle and a label; pressing on it and dragging sets prog between 0 and 1.
/// </summary>
public class Slider : UI {

	public new UI text;
	public UI handle;
	public float prog;
	public bool dragging;

	public static Slider create(){
		Slider slider = new Slider();
		slider.init();
		slider.name = "Slider";
		slider.width = 1.5f;
		slider.setTexture("gui/bar-empty");
		slider.text = UI.create();
		slider.text.link = slider;
		slider.handle = UI.create();
		slider.handle.name = "Slider Handle";
		slider.handle.setTexture("gui/bar-full");
		slider.handle.link = slider;
		return slider;
	}

	public override void update(){
		if((UITools.mouseOver(displayObject) || UITools.mouseOver(handle.displayObject)) && Input.GetMouseButtonDown(0)){
			dragging = true;
		}
		if(!Input.GetMouseButton(0)){
			dragging = false;
		}
		if(dragging){
			// With width 1.5 and renderx 8 the left edge is 7.25, so a pointer at x 8 gives (8 -
			// 7.25) / 1.5 = 0.5.
			prog = Mathf.Clamp((MouseTools.UIMousePosition().x - (renderx - width / 2)) / width, 0, 1);
		}
		handle.x = x - width / 2 + prog * width;
		handle.y = y;
		// The handle is a square as tall as the bar.
		handle.width = height;
		handle.height = height;
		handle.setAlpha(alpha);
		text.x = x;
		// The label sits one bar height above the bar's centre.
		text.y = y + height;
		text.setAlpha(alpha);
		base.update();
	}

	public override void destroy(){
		base.destroy();
		text.destroy();
		handle.destroy();
	}
}
