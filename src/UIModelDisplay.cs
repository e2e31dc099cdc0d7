/*
 * Each frame after the quad is placed, the loaded model follows the quad's position. It is
 * refitted only when the quad's size changes, and the quad's alpha and visibility are copied to
 * each renderer in it.
 */
using UnityEngine;

/// <summary>
/// An element that shows an item's model, fitted into its box.
/// </summary>
public class UIModelDisplay : UI {

	public GameObject model;
	/// <summary>
	/// The size last passed to fitMesh; it starts at 0, so the first update always fits.
	/// </summary>
	float fittedSize;

	public static UIModelDisplay createModelDisplay(){
		UIModelDisplay display = new UIModelDisplay();
		display.init();
		return display;
	}

	public void setModel(string modelName){
		if(model != null){
			// A new model replaces the old one.
			Object.Destroy(model);
		}
		model = Object.Instantiate(Resources.Load("objects/" + modelName)) as GameObject;
		model.name = modelName;
		foreach(GameObject go in GameObjectTools.getAllGameObjects(model)){
			// Every object in the model shares the quad's interface layer.
			go.layer = GameConfig.layerSpecialUI;
		}
	}

	public override void update(){
		base.update();
		if(model != null){
			model.transform.position = displayObject.transform.position;
			// Fitting to the smaller side keeps the model inside both width and height.
			float size = Mathf.Min(displayObject.transform.localScale.x, displayObject.transform.localScale.y);
			if(size != fittedSize){
				GameObjectTools.fitMesh(model, size);
				fittedSize = size;
			}
			GameObjectTools.setAlpha(model, Mathf.Clamp(alpha, 0, 1) * baseAlpha);
			foreach(GameObject go in GameObjectTools.getAllGameObjects(model)){
				if(go.renderer != null){
					go.renderer.enabled = visible && !hidden;
				}
			}
		}
	}

	public override void destroy(){
		base.destroy();
		if(model != null){
			Object.Destroy(model);
		}
	}
}
