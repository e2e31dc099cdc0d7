/*
 * Shows an action label and backing over a combine's target object and records whether the mouse
 * is within 0.05 of it; it destroys itself when the target object is gone or stops being
 * refreshed.
 */
using UnityEngine;

public class CraftingScreenDragTarget
{
	public EditorCombineInformation eci;
	public UI text;
	public UI backing;
	public int outOfDate = 0;
	public bool _destroyed = false;
	public bool mouseClose;
	public void destroy()
	{
		this._destroyed = true;
		this.text.destroy();
		this.backing.destroy();
	}

	public void update()
	{
		if (!eci.targetGameObject)
		{
			this.destroy();
			return;
		}
		if (this.text == null)
		{
			this.backing = UI.create();
			this.backing.setTexture("icons/dragtargetover");
			
			this.text = UI.create();
			this.text.textSize = 0.5f;
			this.text.setText(eci.action);
		}
		this.text.x = UI.getXForObject(eci.targetGameObject);
		this.text.y = UI.getYForObject(eci.targetGameObject) - 0.5f;
		
		this.backing.x = this.text.x;
		this.backing.y = this.text.y;
		this.mouseClose = MouseTools.mouseCloseTo(this.backing.displayObject,0.05f);
		if (this.mouseClose)
		{
			this.backing.setTexture("icons/dragtargetover");
		}
		else
		{
			this.backing.setTexture("icons/dragtarget");
		}
		// While the drag set resets this to 0 before each update, it only reaches 1; after two
		// updates without a reset it hits 3 and the target is destroyed.
		this.outOfDate++;
		if (this.outOfDate > 2)
		{
			this.destroy();
		}
	}
}
