/*
 * Keeps one on-screen combine target per target object while items are dragged. update asks each
 * really-dragged item's properties which combines they offer with every screen item. It creates
 * targets for new objects, refreshes known ones, then updates all targets and drops those that
 * destroyed themselves. dragOK returns a pair's combine only while its target is near the mouse.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftingScreenDragSet
{
	public Dictionary<GameObject, CraftingScreenDragTarget> dragTargets = new Dictionary<GameObject, CraftingScreenDragTarget>();
	public void update()
	{
		foreach (Item i in CraftingScreen.current.items)
		{
			if (i._shouldRemove)
			{
				continue;
			}
			if (i == null)
			{
				continue;
			}
			if (i.isReallyDragging())
			{
				foreach (ItemProperty p in i.properties)
				{
					foreach (Item otherItem in CraftingScreen.current.items)
					{
						List<EditorCombineInformation> editorCombines = p.editorCombines(otherItem);
						if (editorCombines != null)
						{
							foreach (EditorCombineInformation e in editorCombines)
							{
								if (!dragTargets.ContainsKey(e.targetGameObject))
								{
									CraftingScreenDragTarget csdt = new CraftingScreenDragTarget();
									csdt.eci = e;
									dragTargets[e.targetGameObject] = csdt;
								}
								else
								{
									dragTargets[e.targetGameObject].outOfDate = 0;
								}
							}
						}
					}
				}
			}
		}

		// Values are copied first, because removing entries while enumerating the dictionary would
		// throw.
		List<CraftingScreenDragTarget> targets = new List<CraftingScreenDragTarget>();

		foreach (CraftingScreenDragTarget dt in this.dragTargets.Values)
		{
			targets.Add(dt);
		}
		
		foreach (CraftingScreenDragTarget dt in targets)
		{
			dt.update();
			if (dt._destroyed)
			{
				this.dragTargets.Remove(dt.eci.targetGameObject);
			}
		}
	}

    public EditorCombineInformation dragOK(Item dragging, Item i)
	{
		// Pairs match on the property's owning item and the other item; the first match near the
		// mouse wins.
		foreach (CraftingScreenDragTarget c in this.dragTargets.Values)
		{
            if (c.eci.itemProperty.item == dragging && c.eci.otherItem == i)
			{
				if (c.mouseClose)
				{
					return c.eci;
				}
			}
		}
		return null;
	}

	public void destroy()
	{
		foreach (CraftingScreenDragTarget target in this.dragTargets.Values)
		{
			target.destroy();
		}
	}
}
