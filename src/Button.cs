using UnityEngine;

/// <summary>
/// An element with a caption, which floats and fades with it.
/// </summary>
public class Button : UI {

	public new UI text;

	public static Button createButton(){
		Button button = new Button();
		button.init();
		button.text = UI.create();
		button.text.link = button;
		return button;
	}

	public override void update(){
		if(text.x != x || text.y != y){
			text.x = x;
			text.y = y;
		}
		text.setAlpha(alpha);
		text.visible = visible;
		base.update();
	}

	public override void destroy(){
		base.destroy();
		text.destroy();
	}
}
