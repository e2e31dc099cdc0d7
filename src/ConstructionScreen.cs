/*
 * Runs the construction mode screen as the current ModificationScreen, with a snap checkbox. init
 * creates it, and update ticks it while it is current. A right-click calls destroy, which clears
 * both current references, restores the player's position and saves.
 */
using UnityEngine;

public class ConstructionScreen : ModificationScreen
{
	public static ConstructionScreen current;

	public Vector3 playerInitialPosition;

	public static bool snapEnabled = true;

	public static void init()
	{
		ConstructionScreen.current = new ConstructionScreen();
		ModificationScreen.current = ConstructionScreen.current;
		ConstructionScreen.current._init();
		ItemLayerHelper.currentLayer = 0;
	}

	public static void update()
	{
		if (ConstructionScreen.current != null)
		{
			ConstructionScreen.current._update();
		}
	}

	public UI snapCheckbox;

	public UI snapText;

	public void _init()
	{
		this.playerInitialPosition = Player.current.transform.position;
		this.snapCheckbox = UI.create();
		this.snapCheckbox.setTexture("gui/checkbox");
		this.snapCheckbox.setTile(0, 0, 2, 1);
		this.snapCheckbox.x = 14.7f;
		this.snapCheckbox.y = 2.8f;
		this.snapCheckbox.width = 1f;
		this.snapCheckbox.height = 1f;
		this.snapCheckbox.displayObject.name = "Display Checkbox";
		this.snapText = UI.create();
		this.snapText.textSize *= 0.5f;
		this.snapText.setText("Snap");
		this.snapText.x = 14f;
		this.snapText.y = 2.8f;
		this.snapCheckbox.link = this.snapText;
	}

	public void _update()
	{
		// While the screen is open, the player is held 1000 units forward of where it started,
		// with no velocity.
		Player.current.transform.position = this.playerInitialPosition + Vector3.forward * 1000f;
		Player.current.rigidbody.velocity = Vector3.zero;
		if (this.snapCheckbox.mHit())
		{
			ConstructionScreen.snapEnabled = !ConstructionScreen.snapEnabled;
		}
		// Tile 1 shows snap as enabled, tile 0 as disabled.
		this.snapCheckbox.setTile((!ConstructionScreen.snapEnabled) ? 0 : 1, 0);
		if (Input.GetMouseButtonDown(1))
		{
			this.destroy();
		}
	}

	public override void destroy()
	{
		this.snapCheckbox.destroy();
		this.snapText.destroy();
		ConstructionScreen.current = null;
		ModificationScreen.current = null;
		// The player is put back before quickSave runs; every item's scale is then updated.
		Player.current.transform.position = this.playerInitialPosition;
		LevelHibernate.quickSave();
        foreach (Item item in Item.allItems)
        {
            item.updateScale();
        }
	}
}
