using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One interface element on the screen grid, 16 wide and 9 (or 10) high from the bottom left: a
/// quad in front of the interface camera that shows a texture, a text or both. x and y give its
/// centre and GUILayer's transitions move renderx and rendery, where it is drawn. UIManager.update
/// draws every element once a frame from these fields.
/// </summary>
public class UI {

	public static float depth = 10;

	public static float screenWidth {
		get { return 16; }
	}

	public static float screenHeight {
		get { return GameConfig.sixteenByNine() ? 9 : 10; }
	}

	public GameObject displayObject;
	public float renderx;
	public float rendery;
	public float width = 1;
	public float height = 1;
	public float textSize = 1;
	public int maxLength = 30;
	public float alpha = 1;
	public float baseAlpha = 1;
	public float handleX;
	public float handleY;
	public string text = string.Empty;
	public bool visible = true;
	public bool hidden;
	public bool destroyed;
	public UI link;
	public UI parent;
	public int tileColumns = 1;
	public int tileRows = 1;

	float _x;
	float _y;

	/// <summary>
	/// Setting x or y also moves the render position, which the transitions then float from.
	/// </summary>
	public float x {
		get { return _x; }
		set { _x = value; renderx = value; }
	}

	public float y {
		get { return _y; }
		set { _y = value; rendery = value; }
	}

	/// <summary>
	/// Elements keep the name "UI Component" until named; UITools ignores unnamed ones, so only
	/// named elements can be hit.
	/// </summary>
	public string name {
		get { return displayObject.name; }
		set { displayObject.name = value; }
	}

	public static UI create(){
		UI ui = new UI();
		ui.init();
		return ui;
	}

	protected void init(){
		displayObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		displayObject.name = "UI Component";
		displayObject.layer = GameConfig.layerSpecialUI;
		displayObject.AddComponent("TextMesh");
		UIManager.all.Add(this);
		GUILayer.addToCurrentLayer(this);
	}

	public static void linkGroup(UI main, UI[] group){
		foreach(UI ui in group){
			ui.link = main;
		}
	}

	public static float getXForObject(GameObject go){
		return cameraFor(go).WorldToViewportPoint(go.transform.position).x * screenWidth;
	}

	public static float getYForObject(GameObject go){
		return cameraFor(go).WorldToViewportPoint(go.transform.position).y * screenHeight;
	}

	static Camera cameraFor(GameObject go){
		if(go.layer == GameConfig.layerUI || go.layer == GameConfig.layerSpecialUI){
			return Camera.allCameras[1];
		}
		return Camera.allCameras[0];
	}

	/// <summary>
	/// Wraps the text at word breaks so no line is longer than maxLength characters.
	/// </summary>
	public void setText(string txt){
		string wrapped = string.Empty;
		int lineLength = 0;
		foreach(string word in txt.Replace("\n", " \n ").Split(' ')){
			if(word == string.Empty){
				continue;
			}
			if(word == "\n" || (lineLength > 0 && lineLength + 1 + word.Length > maxLength)){
				wrapped += "\n";
				lineLength = 0;
				if(word == "\n"){
					continue;
				}
			} else if(lineLength > 0){
				wrapped += " ";
				lineLength++;
			}
			wrapped += word;
			lineLength += word.Length;
		}
		text = wrapped;
		(displayObject.GetComponent("TextMesh") as TextMesh).text = text;
	}

	public void setTexture(string path){
		displayObject.renderer.material.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
	}

	public void setUVs(float u0, float v0, float u1, float v1){
		GameObjectTools.manipulateUVs(displayObject, u0, v0, u1, v1);
	}

	/// <summary>
	/// Picks one tile of a texture sheet that is columns by rows tiles.
	/// </summary>
	public void setTile(int tileX, int tileY, int columns, int rows){
		tileColumns = columns;
		tileRows = rows;
		setTile(tileX, tileY);
	}

	public void setTile(int tileX, int tileY){
		setUVs((float)tileX / tileColumns, (float)tileY / tileRows, (float)(tileX + 1) / tileColumns, (float)(tileY + 1) / tileRows);
	}

	public void setAlpha(float a){
		alpha = a;
	}

	public void setParent(UI p){
		parent = p;
	}

	public virtual void destroy(){
		destroyed = true;
		Object.Destroy(displayObject);
	}

	public void hide(){
		hidden = true;
	}

	public void show(){
		hidden = false;
	}

	public bool mHit(){
		return !destroyed && UITools.mouseOver(displayObject) && MouseTools.mouseClicking(0);
	}

	public Vector3 mouseRelativePosition(){
		return MouseTools.UIMousePosition() - new Vector3(renderx, rendery, 0);
	}

	/// <summary>
	/// Places the quad at the render position, its handle (-1 left or bottom, 0 centre, 1 right or
	/// top) on that point, and applies size, alpha and visibility.
	/// </summary>
	public virtual void update(){
		if(destroyed){
			return;
		}
		Camera camera = Camera.allCameras[1];
		float px = renderx - handleX * width / 2;
		float py = rendery - handleY * height / 2;
		if(parent != null){
			px += parent.renderx;
			py += parent.rendery;
		}
		float unit = (camera.ViewportToWorldPoint(new Vector3(0, 1, depth)) - camera.ViewportToWorldPoint(new Vector3(0, 0, depth))).magnitude / screenHeight;
		displayObject.transform.position = camera.ViewportToWorldPoint(new Vector3(px / screenWidth, py / screenHeight, depth));
		displayObject.transform.rotation = camera.transform.rotation;
		displayObject.transform.localScale = new Vector3(width * unit, height * unit, 0.01f);
		GameObjectTools.setAlpha(displayObject, Mathf.Clamp(alpha, 0, 1) * baseAlpha);
		displayObject.renderer.enabled = visible && !hidden;
		displayObject.collider.enabled = visible && !hidden;
	}
}
