/*
 * Drives a five-row layer panel shown only while a construction screen exists, with a visibility
 * toggle and a selectable backing per row plus a selection marker. init must run first, since it
 * builds the widgets and sets singleton, which layerShouldBeVisible reads. Layers run from -2 to 2
 * and map to array indices by adding 2.
 */
using UnityEngine;

public class LayerGUI
{
	

	public static bool visible;

	public void update()
	{
		LayerGUI.visible = !(ConstructionScreen.current == null);
		if (!LayerGUI.visible)
		{
			this.selectionWidget.visible = false;
			for (int i = 0; i < this.layerVisibility.Length; i++)
			{
				this.layerVisibility[i].visible = false;
			}
			for (int i = 0; i < this.layers.Length; i++)
			{
				this.layers[i].visible = false;
			}
			return;
		}
		// The marker sits just left of the current layer's toggle; currentLayer must stay in -2..2
		// or indexing fails.
		this.selectionWidget.x = this.layerVisibility[ItemLayerHelper.currentLayer+2].x - 1.1f - 0.2f;
		this.selectionWidget.y = this.layerVisibility[ItemLayerHelper.currentLayer+2].y - 0.1f;
		this.selectionWidget.visible = true;
		this.selectionWidget.link = this.layers[ItemLayerHelper.currentLayer+2];
		for (int i = 0; i < this.layerVisible.Length; i++)
		{
			if (!this.layerVisible[i])
			{
				// Hidden layers show the left half of the toggle texture and visible ones the
				// right half.
				this.layerVisibility[i].setUVs(0f, 0f, 0.5f, 1f);
			}
			else
			{
				this.layerVisibility[i].setUVs(0.5f, 0f, 1f, 1f);
			}
			if (this.layerVisibility[i].mHit())
			{
				this.layerVisible[i] = !this.layerVisible[i];
			}
			// Positions are recomputed every frame, replacing those set in init: row 0 lands at x
			// 14.9, y about 3.81.
			this.layerVisibility[i].x = 15f + i / 8f - 0.1f;
			this.layerVisibility[i].y = 5f + (i - 2.5f) / 2.1f;
			this.layerVisibility[i].visible = true;
			this.layers[i].x = 14.52f + i / 8f - 0.15f;
			this.layers[i].y = this.layerVisibility[i].y - 0.2f;
			this.layers[i].visible = true;
			// Rows whose index is below the current layer's index use tile column 1.
			if (ItemLayerHelper.currentLayer+2 > i)
			{
				this.layers[i].setTile(1, i);
			}
			else
			{
				this.layers[i].setTile(0, i);
			}
			if (this.layers[i].mHit())
			{
				// A click converts the row index back to a layer; a later hit row in the same pass
				// wins.
				ItemLayerHelper.currentLayer = i-2;
			}
		}
	}

	public static bool layerShouldBeVisible(int layer)
	{
		// Expects a layer in -2..2 and an initialised singleton.
		return LayerGUI.singleton.layerVisible[layer+2];
	}
	
	public void init()
	{
		LayerGUI.singleton = this;
		this.layerVisibility = new UI[5];
		this.layers = new UI[5];
		this.layerVisible = new bool[5];
		for (int i = 4; i >=0; i--)
		{
			this.layerVisibility[i] = UI.create();
			this.layerVisibility[i].x = 15f;
			this.layerVisibility[i].y = 5f + (i - 2.5f)/2f;
			this.layerVisibility[i].setTexture("gui/layervisible");
			this.layerVisibility[i].width = 0.5f;
			this.layerVisibility[i].height = 0.5f;
			this.layerVisibility[i].displayObject.name="Visible";
			this.layers[i] = UI.create();
			this.layers[i].x = 14f;
			this.layers[i].y = 5f + (i-2.5f)/2f;
			this.layers[i].setTexture("gui/layerbacking");
			this.layers[i].displayObject.name="Selectable Widget";
			this.layers[i].setTile(0, i, 2, 5);
			this.layers[i].width = 0.75f;
			this.layers[i].height = 0.75f;
			this.layerVisibility[i].link = this.layers[i];
			this.layerVisible[i] = true;
		}
		this.selectionWidget = UI.create();
		this.selectionWidget.setTexture("gui/layerselectwidget");
		this.selectionWidget.x = 14f;
		this.selectionWidget.y = 5f;
	}
	
	public LayerGUI()
	{
	}
	
	static LayerGUI()
	{
	}
	
	public UI selectionWidget;
	
	public UI[] layerVisibility;
	
	public UI[] layers;
	
	public bool[] layerVisible;
	
	public static LayerGUI singleton;
}
