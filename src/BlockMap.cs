/*
 * Stores a fixed 200 by 200 grid of blocks, behaviours and filled flags in flat arrays indexed by
 * y * width + x, and answers occupancy queries in grid or world coordinates. World positions are
 * shifted by the offsets shared with BlockBehaviour before indexing. The static current field can
 * hold one map for shared access.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockMap
{
	public static BlockMap current;
	
	public Block[] blocks;
	public BlockBehaviour[] behaviours;
	public bool[] filled;
	
	public static float offx = BlockBehaviour.offx;
	public static float offy = BlockBehaviour.offy;
	public static float offz = BlockBehaviour.offz;
	
	public int width;
	public int height;
		
	public BlockMap()
	{
		blocks = new Block[40000];
		filled = new bool[40000];
		behaviours = new BlockBehaviour[40000];
		width = 200;
		height = 200;
	}
		
	public List<GameObject> allBlocks = new List<GameObject>();
	public List<BlockBehaviour> allBlockBehaviours = new List<BlockBehaviour>();
	
	public Block getBlock(int x, int y)
	{
		return blocks[(y * width) + x];	
	}
	
	public BlockBehaviour getBlockBehaviour(int x, int y)
	{
		return behaviours[(y * width) + x];	
	}
	
	public void setBlockFilled(int x, int y)
	{
		filled[(y * width) + x] = true;
	}
	
	public bool getBlockFilled(int x, int y)
	{
		int index = (y * width) + x;
		// Only the combined index is checked; any index outside the array counts as filled, so
		// queries past either end of the grid read as solid.
		if(index < 0 || index >= filled.Length)
		{
			return true;	
		}
		return filled[index];	
	}
	
	public bool anythingAt(int x, int y)
	{
		int index = (y * width) + x;
		if(index < 0 || index >= filled.Length)
		{
			return true;	
		}
		return filled[index] || blocks[index] != null;	
	}
	
	public bool filledAtWorldSpace(float x, float y)
	{
		return getBlockFilled((int)(x-offx), (int)(y-offy));
	}
	
	public bool anythingAtWorldSpace(float x, float y)
	{
		// Adding 0.5 before truncating rounds to the nearest cell for non-negative values, e.g. x
		// - offx = 3.6 gives cell 4, where filledAtWorldSpace would truncate to 3.
		if(anythingAt((int)(x - offx + 0.5f), (int)(y - offy + 0.5f)))
		{	
			return true;	
		}	
		return false;
	}
	
	/// <summary>
	/// An edge cell has something on one side and nothing on the opposite side, so a cell with
	/// neighbours on both sides is no edge.
	/// </summary>
	public bool leftEdge(int x, int y)
	{
		return anythingAt(x-1, y) && !anythingAt(x+1, y);	
	}
	
	public bool rightEdge(int x, int y)
	{
		return anythingAt(x+1, y) && !anythingAt(x-1, y);	
	}
	
	public bool topEdge(int x, int y)
	{
		return anythingAt(x, y+1) && !anythingAt(x, y-1);	
	}
	
	public bool bottomEdge(int x, int y)
	{
		return anythingAt(x, y-1) && !anythingAt(x, y+1);	
	}
	
}
