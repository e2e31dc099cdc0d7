/*
 * Lays out UI elements in nested boxes. Leaf layouts hold one UI entity and report its size.
 * Container subclasses place each child's centre relative to their own corner and derive their own
 * size from the children. flatten walks the tree, recomputing each node, and writes absolute
 * positions into the entities, with the root's centre at the origin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Layout
{

    public UI entity;

    public float x;
    public float y;

    /// <summary>
    /// For containers, compute sets the size. For LayoutPad, the caller fixes it. Leaf layouts
    /// report their entity's size through getWidth and getHeight instead.
    /// </summary>
    public float _width;
    public float _height;

    public List<Layout> children = new List<Layout>();

    public Layout()
    {
        x = 0;
        y = 0;

        this._width = 0;
        this._height = 0;
    }

    public virtual float getWidth()
    {

        if (entity != null)
        {
            return entity.width;
        }

        return 0;
    }

    public virtual float getHeight()
    {
        if (entity != null)
        {
            return entity.height;
        }

        return 0;
    }

    public virtual void compute()
    {

    }

    public virtual List<UI> flatten(float xoff = 0, float yoff = 0)
    {
        compute();

        List<UI> upui = new List<UI>();

        // A node with an entity is treated as a leaf, and its children are ignored.
        if (entity != null)
        {
            entity.x = x + xoff;
            entity.y = y + yoff;

            upui.Add(entity);

        }
        else
        {

            foreach (Layout l in children)
            {
                // Child positions are relative to this node's corner, so half the size is
                // subtracted to centre the node on its own x, y. Example: a horizontal layout of
                // two 1-wide leaves with padding 0.1 is 2.1 wide, with children at 0.5 and 1.6.
                // Flattened at 0, the offset is -1.05, so the entities land at -0.55 and 0.55.
                List<UI> flat = l.flatten(xoff + x - getWidth() / 2, yoff + y - getHeight() / 2);

                foreach (UI ui in flat)
                {
                    upui.Add(ui);
                }
            }

        }

        return upui;
    }

    public float greatestWidth(List<Layout> objs)
    {

        float x = 0;

        foreach (Layout child in objs)
        {
            float width = child.getWidth();

            if (width > x)
            {
                x = width;
            }
        }

        return x;
    }

    public float greatestHeight(List<Layout> objs)
    {

        float y = 0;

        foreach (Layout child in objs)
        {
            float height = child.getHeight();

            if (height > y)
            {
                y = height;
            }
        }

        return y;
    }
}

public class LayoutHoriz : Layout
{
    public float padding;

    public override void compute()
    {
        _height = greatestHeight(children);
        _width = 0;

        foreach (Layout l in children)
        {
            l.x = _width + l.getWidth() / 2;
            l.y = _height / 2;

            _width += l.getWidth() + padding;
        }

        // The padding added after the last child is taken back. With no children, the width ends
        // at -padding.
        _width -= padding;
    }

    public override float getWidth()
    {
        return _width;
    }

    public override float getHeight()
    {
        return _height;
    }
}

public class LayoutOverlay : Layout
{
    public float padding;

    public override void compute()
    {
        _height = greatestHeight(children);
        _width = greatestWidth(children);

        foreach (Layout l in children)
        {
            l.x = _width / 2;
            l.y = _height / 2;
        }
    }

    public override float getWidth()
    {
        return _width;
    }

    public override float getHeight()
    {
        return _height;
    }
}

public class LayoutPad : Layout
{
    public int alignX;
    public int alignY;

    public override float getWidth()
    {
        return _width;
    }

    public override float getHeight()
    {
        return _height;
    }

    public override void compute()
    {
        // Only children[0] is positioned. -1 puts it against the near edge, 0 centres it, and any
        // other value puts it against the far edge.
        if (alignX == -1)
        {
            children[0].x = children[0].getWidth() / 2;
        }
        else if (alignX == 0)
        {
            children[0].x = _width / 2;
        }
        else
        {
            children[0].x = _width - children[0].getWidth() / 2;
        }

        if (alignY == -1)
        {
            children[0].y = children[0].getHeight() / 2;
        }
        else if (alignY == 0)
        {
            children[0].y = _height / 2;
        }
        else
        {
            children[0].y = _height - children[0].getHeight() / 2;
        }

    }
}

public class LayoutVert : Layout
{

    public float padding;
    public int align; // -1, 0, 1 - left, center, right 

    public override void compute()
    {
        _width = greatestWidth(children);
        _height = 0;

        // Children are stacked from the end of the list, starting at y = 0, so the first child in
        // the list gets the largest y.
        List<Layout> rkids = Tools.clone(children);

        rkids.Reverse();

        foreach (Layout l in rkids)
        {
            // Any align value outside -1..1 leaves the child's x as it was.
            if (align == -1)
            {
                l.x = l.getWidth() / 2;
            }
            else if (align == 0)
            {
                l.x = _width / 2;
            }
            else if (align == 1)
            {
                l.x = _width - l.getWidth() / 2;
            }


            l.y = _height + l.getHeight() / 2;

            _height += l.getHeight() + padding;
        }

        _height -= padding;
    }

    public override float getWidth()
    {
        return _width;
    }

    public override float getHeight()
    {
        return _height;
    }
}
