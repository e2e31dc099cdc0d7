/*
 * Base for the crafting and construction screens, sharing one current screen. Its static update
 * lazily creates the two toolbar buttons and hides them when UI is hidden. It shows each button's
 * open or closed tile and toggles the screens. Opening either screen first destroys whichever
 * screen is current, so opening one closes the other.
 */
using UnityEngine;

public class ModificationScreen
{
	public static ModificationScreen current;
	public static UI craftingScreenButton;
	public static UI constructionScreenButton;
	public static void update()
	{
		if (MainMenu.inMainMenu)
		{
			return;
		}
		float size = 1f;
		if (ModificationScreen.craftingScreenButton == null)
		{
			craftingScreenButton = Button.createButton();
			craftingScreenButton.x = 0.6f * size;
			craftingScreenButton.width = size;
			craftingScreenButton.height = size;
			craftingScreenButton.setTexture("gui/craftbuttons");
			craftingScreenButton.setTile(0,0,4,1);
			craftingScreenButton.displayObject.name = "Crafting Screen Button";
			constructionScreenButton = Button.createButton();
			constructionScreenButton.x = 1.7f * size;
			constructionScreenButton.width = size;
			constructionScreenButton.height = size;
			constructionScreenButton.setTexture("gui/craftbuttons");
			constructionScreenButton.setTile(0,0,4,1);
			constructionScreenButton.displayObject.name = "Construction Screen Button";
		}
		if (MainMenu.inMainMenu || GameConfig.hideUI)
		{
			// A y of 1000 moves the buttons off-screen.
			craftingScreenButton.y = 1000f;
			constructionScreenButton.y = 1000f;
		}
		else
		{
			craftingScreenButton.y = 0.6f * size;
			constructionScreenButton.y = 0.6f * size;
		}
		// Tiles 0 and 1 are the crafting button's closed and open looks; 2 and 3 are the
		// construction button's.
		craftingScreenButton.setTile(CraftingScreen.current == null ? 0 : 1, 0);
		constructionScreenButton.setTile(ConstructionScreen.current == null ? 2 : 3, 0);
		if (ModificationScreen.craftingScreenButton.mHit())
		{
			if (CraftingScreen.current == null)
			{
				if (current != null)
				{
					current.destroy();
				}
				CraftingScreen.init(Player.current.item);
			}
			else
			{
				CraftingScreen.current.destroy();
			}
		}
		// Space toggles the construction screen the same way as its button.
		if (constructionScreenButton.mHit() || Input.GetKeyDown(KeyCode.Space))
		{
			if (ConstructionScreen.current == null)
			{
				if (current != null)
				{
					current.destroy();
				}
				ConstructionScreen.init();
			}
			else
			{
				ConstructionScreen.current.destroy();
			}
		}
	}

	public virtual void destroy()
	{
	}
}
