/*
 * Holds the crafting recipe table, built once on first use. detectRecipes returns the first
 * recipe, in the order added, whose tool matches exactly and whose every ingredient matches a
 * different item. appliesTo records the matched items in appliedItems, and clearRecipes empties
 * that record on all recipes. addRecipe leaves the new recipe in cur, so init can replace the
 * display arrays of the recipe just added.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Recipe {

	public string[] ingredients;
	public string[] ingredientsDisplay;
	public string[] outputs;
	public string[] outputsDisplay;
	public List<Item> appliedItems;
	public string toolRestriction = "";
	public string sound = "";
	public string name = "";

	public static bool _inited = false;
	public static List<Recipe> allRecipies = new List<Recipe>();
	public static Recipe cur = null;
	public static void init(){
		// The guard makes init run only once, and clearRecipes does not reset it.
		if(_inited){
			return;
		}
		_inited = true;

		addRecipe("Door", new string[]{"plank", "plank", "plank"}, new string[]{"woodendoor"});
		cur.ingredientsDisplay = new string[]{"plank_4", "plank_4", "plank_4"};
		addRecipe("Thatching", new string[]{"branch", "branch", "branch"}, new string[]{"thatching"});
		cur.ingredientsDisplay = new string[]{"treebranch", "treebranch", "treebranch"};
		// Must stay before "Planks": "tree" also matches "tree-big", because a dash may follow it,
		// so the first match wins.
		addRecipe("Big Planks", new string[]{"tree-big"}, new string[]{"fatplank_4", "fatplank_4", "fatplank_4", "fatplank_4", "fatplank_4", "fatplank_4", "fatplank_4", "fatplank_4"}, "saw", "wood_carve_**");
		addRecipe("Planks", new string[]{"tree"}, new string[]{"plank_4", "plank_4", "plank_4", "plank_4", "plank_4", "plank_4", "plank_4", "plank_4"}, "saw", "wood_carve_**");
		addRecipe("Stone Block", new string[]{"small_rock", "small_rock", "small_rock"}, new string[]{"stoneblock"});
		addRecipe("Sticks", new string[]{"plank"}, new string[]{"stick_4", "stick_4", "stick_4"}, "saw", "wood_carve_**");
		cur.ingredientsDisplay = new string[]{"plank_4"};
		addRecipe("Window", new string[]{"stick", "stick"}, new string[]{"window"});
		cur.ingredientsDisplay = new string[]{"stick_4", "stick_4"};
		addRecipe("Bed", new string[]{"plank", "yarrow", "yarrow"}, new string[]{"bed"});
		cur.ingredientsDisplay = new string[]{"plank_4", "yarrow", "yarrow"};
		addRecipe("Sail", new string[]{"plank","yarrow"}, new string[]{"sail"});
		cur.ingredientsDisplay = new string[]{"plank_4", "yarrow"};


		// Listed before "Corner Piece", so a fatplank, which also matches "plank", picks this
		// recipe first.
		addRecipe("Large Corner Piece", new string[]{"fatplank"}, new string[]{"joint_obscure", "joint_obscure", "joint_obscure"}, "axe");
		cur.ingredientsDisplay = new string[]{"fatplank_4"};
		addRecipe("Corner Piece", new string[]{"plank"}, new string[]{"joint_obscure", "joint_obscure", "joint_obscure"}, "axe");
		cur.ingredientsDisplay = new string[]{"plank_4"};
		addRecipe("Water Scoop", new string[]{"joint_obscure"}, new string[]{"waterwheel"}, "saw", "wood_carve_**");

		addRecipe("Generator", new string[]{"joint_obscure", "stick"}, new string[]{"power_anchor"}, "hammer", "wood_carve_**");
		cur.ingredientsDisplay = new string[]{"joint_obscure", "stick_4"};

		addRecipe("Light Bulb", new string[]{"joint_obscure"}, new string[]{"lightbulb"}, "hammer", "wood_carve_**");

		addRecipe("Fireplace Base", new string[]{"stoneblock", "stoneblock", "stoneblock"}, new string[]{"fireplacebase"});
		addRecipe("Chimney Top", new string[]{"stoneblock", "stoneblock"}, new string[]{"fireplacetop"});
		addRecipe("Chimney", new string[]{"stoneblock"}, new string[]{"fireplacemid"});
	}

	public static bool toolValidForRestriction(string tool, string restriction){
		// Exact string match, so each recipe needs exactly its tool; when none is given, the
		// restriction defaults to "hammer".
		return tool == restriction;
	}
	public static void addRecipe(string name, string[] ingredients, string[] outputs, string toolRestriction = "hammer", string sound = ""){
		Recipe r = new Recipe();
		cur = r;
		r.name = name;
		r.ingredients = ingredients;
		// The display arrays start out as the same arrays as ingredients and outputs, until init
		// assigns new ones.
		r.ingredientsDisplay = ingredients;
		r.outputs = outputs;
		r.outputsDisplay = outputs;
		r.toolRestriction = toolRestriction;
		r.sound = sound;
		allRecipies.Add(r);
	}
	public static Recipe detectRecipes(List<Item> objs, string tool){
		init();
		foreach(Recipe r in allRecipies){
			if(r.appliesTo(objs, tool)){
				return r;
			}
		}
		return null;
	}

	public bool appliesTo(List<Item> objs, string tool){
		if(!toolValidForRestriction(tool, toolRestriction)){
			return false;
		}
		// Each matched item is removed from the working list, so repeated ingredients need
		// separate items; "Door" needs three plank items.
		objs = Tools.clone(objs);
		// Reset on each call and left partly filled when a match fails.
		appliedItems = new List<Item>();
		foreach(string i in this.ingredients){
			Item o = findIngredientInItemList(objs, i);
			if(o == null){
				return false;
			}
			appliedItems.Add(o);
			objs.Remove(o);
		}
		return true;
	}

	public string getTypeModel(){
		if(toolRestriction == "saw"){
			return "saw";
		}
		if(toolRestriction == "axe"){
			return "premade_axe";
		}
		return "premade_hammer";
	}

	/// <summary>
	/// Substring match on the definition name, so "plank" also matches any name containing
	/// "fatplank"; a letter may not follow it, so "tree" does not match "treebranch".
	/// </summary>
	public Item findIngredientInItemList(List<Item> objs, string ingredient){
		foreach(Item i in objs){
			// Escape makes the ingredient match literally. The lookahead checks only lowercase
			// letters, so "stick" matches "stick_4".
			if(Regex.IsMatch(i.definition.name, Regex.Escape(ingredient) + "(?![a-z])")){
				return i;
			}
		}
		return null;
	}

	public static void clearRecipes(){
		foreach(Recipe r in Recipe.allRecipies){
			r.appliedItems = null;
		}
	}
}
