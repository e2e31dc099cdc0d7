using UnityEngine;

/// <summary>
/// A label shown beside an item: a dark backing with its text on top.
/// </summary>
public class ItemDisplay {

	public UI backing;
	public UI text;
	public bool lockedToScreen;

	public static ItemDisplay create(){
		ItemDisplay display = new ItemDisplay();
		display.backing = UI.create();
		display.backing.setTexture("gui/black");
		display.backing.baseAlpha = 0.5f;
		display.text = UI.create();
		display.text.link = display.backing;
		return display;
	}

	/// <summary>
	/// Once locked, the label is kept inside the screen wherever it is moved.
	/// </summary>
	public float x {
		get { return backing.x; }
		set {
			float half = backing.width / 2;
			backing.x = lockedToScreen ? Mathf.Clamp(value, half, UI.screenWidth - half) : value;
			text.x = backing.x;
		}
	}

	public float y {
		get { return backing.y; }
		set {
			float half = backing.height / 2;
			backing.y = lockedToScreen ? Mathf.Clamp(value, half, UI.screenHeight - half) : value;
			text.y = backing.y;
		}
	}

	public float width {
		get { return backing.width; }
		set { backing.width = value; }
	}

	public float height {
		get { return backing.height; }
		set { backing.height = value; }
	}

	public void lockToScreen(){
		lockedToScreen = true;
		x = x;
		y = y;
	}

	public void hide(){
		backing.hide();
		text.hide();
	}

	public void show(){
		backing.show();
		text.show();
	}

	public void destroy(){
		backing.destroy();
		text.destroy();
	}
}
