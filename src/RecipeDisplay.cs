using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The recipe list beside the crafting screen: each recipe's name, the models of its ingredients,
/// the tool that makes it and what it makes.
/// </summary>
public class RecipeDisplay {

	public List<UI> elements = new List<UI>();

	public static RecipeDisplay createRecipeDisplay(){
		Recipe.init();
		RecipeDisplay display = new RecipeDisplay();
		GUIHelper gui = new GUIHelper();
		List<object> rows = new List<object>();
		foreach(Recipe recipe in Recipe.allRecipies){
			List<object> row = new List<object>();
			UI title = gui.text(recipe.name, 0.5f, 20);
			title.width = 2f;
			title.height = 0.4f;
			row.Add(title);
			foreach(string ingredient in recipe.ingredientsDisplay){
				row.Add(display.model(gui, ingredient));
			}
			row.Add(display.model(gui, recipe.getTypeModel()));
			row.Add(display.model(gui, recipe.outputsDisplay[0]));
			rows.Add(gui.horiz(row.ToArray(), 0.05f));
		}
		Layout all = gui.vert(rows.ToArray(), 0.05f);
		display.elements = all.flatten();
		gui.attachLayout(all, 13f, gui.screenHeight / 2);
		return display;
	}

	UIModelDisplay model(GUIHelper gui, string name){
		UIModelDisplay m = gui.modelDisplay(name);
		m.width = 0.4f;
		m.height = 0.4f;
		return m;
	}

	public void destroy(){
		foreach(UI ui in elements){
			ui.destroy();
		}
	}
}
