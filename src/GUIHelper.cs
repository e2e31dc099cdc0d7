/*
 * Builds UI widgets and arranges them into layout trees. The arrangement helpers accept a mix of
 * UI and Layout objects and wrap bare UI in leaf layouts. They compute the result at once, so it
 * can be nested inside another helper call. attachLayout then turns a finished tree into
 * positioned UI centred on a given point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIHelper
{
    public float screenWidth = UI.screenWidth;
    public float screenHeight = UI.screenHeight;

    public UI text(string txt, float mult = 1, int length = 5)
    {
        UI ui = UI.create();

        ui.maxLength = length;
        // The size is halved before the multiplier is applied, so mult 2 keeps the default text
        // size and the default mult 1 halves it.
        ui.textSize *= 0.5f * mult;
        ui.setText(txt);

        return ui;
    }

    public UI image(string path)
    {
        UI ui = UI.create();

        ui.setTexture(path);

        return ui;
    }

    public UIModelDisplay modelDisplay(string model)
    {
        UIModelDisplay display = UIModelDisplay.createModelDisplay();
        display.setModel(model);

        return display;
    }


    public UI empty()
    {
        UI ui = UI.create();

        ui.baseAlpha = 0;

        return ui;
    }

    public UI button(string path, string txt = "")
    {
        Button button = Button.createButton();

        button.text.setText(txt);


        // Any texture path containing "button" shrinks the button to 40% of its created height.
        if (path.Contains("button"))
        {
            button.height *= 0.4f; //HACK
        }


        if (path != string.Empty)
        {
            button.setTexture(path);
        }

        // The caption doubles as the name that GUILayer.buttonHit matches, so buttons with the
        // same text on one layer resolve to the first one.
        button.name = txt;

        return button;
    }

    public UI backing()
    {
        UI ui = UI.create();

        ui.baseAlpha = 0.75f;
        ui.x = UI.screenWidth / 2;
        ui.y = UI.screenHeight / 2; ;
        ui.width = UI.screenWidth;
        ui.height = UI.screenHeight;

        ui.setTexture("gui/black");

        return ui;
    }

    public Layout overlay(object[] objs)
    {
        List<Layout> kids = wrapWithLayouts(objs);

        LayoutOverlay lo = new LayoutOverlay();

        lo.children = kids;

        // The layout is computed here so that it already reports its width and height to any
        // parent that wraps it.
        lo.compute();

        return lo;
    }
    
    public Layout vert( object[] objs, float padding = 0.1f)
	{
        List<Layout> kids = wrapWithLayouts(objs);

        LayoutVert lo = new LayoutVert();
        lo.padding = padding;

        lo.children = kids;

        lo.compute();

        return lo;
	}

    public Layout horiz(object[] objs, float padding = 0.1f)
	{
        List<Layout> kids = wrapWithLayouts(objs);

        LayoutHoriz lo = new LayoutHoriz();
        lo.padding = padding;
        lo.children = kids;

        lo.compute();

        return lo;
	}

    public LayoutPad pad(UI ui, float width, float height)
    {
        LayoutPad p = new LayoutPad();

        p.children.Add(wrap(ui));

        p._width = width;
        p._height = height;

        p.compute();

        return p;
    }

    public Layout wrap( object o )
    {
        if (o is Layout)
        {
            return (Layout)o;
        }
        else
        {
            // Anything that is not a Layout must be a UI, or the cast throws. The leaf copies its
            // entity's size at wrap time.
            UI cast = (UI)o;

            Layout blayout = new Layout();
            blayout.entity = cast;

            blayout._width = blayout.entity.width;
            blayout._height = blayout.entity.height;

            return blayout;
        }
    }

    public List<Layout> wrapWithLayouts(object[] objs)
    {
        List<Layout> kids = new List<Layout>();

        foreach (object o in objs)
        {
            if (o is Layout)
            {
                kids.Add((Layout)o);
            }
            else
            {
                kids.Add(wrap(o));
            }
        }

        return kids;
    }

    public void attachLayout(Layout l, float x, float y, UI parent = null)
    {
        // flatten places the tree with its root centred on (0, 0). Adding x and y to every element
        // then centres the whole layout on (x, y).
        List<UI> flat = l.flatten();

        foreach (UI ui in flat)
        {
            ui.x += x;
            ui.y += y;

			if( parent != null ) {
            	ui.setParent(parent);
			}
        }
    }
}
