/*
 * Keeps a static list of blend rules, each pairing a set of source block models with a set of
 * target models under a blend name. shouldBlend fills the list on first use through init and
 * returns the first rule whose sets contain the two models, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockBlending
{
	public string[] fromBlocks;
	public string[] toBlocks;
	public string blendName;
	public int direction;
	
	public static List<BlockBlending> blending = new List<BlockBlending>();
	
	public static bool _initialized = false;
	public static void init()
	{
		if(_initialized)
		{
			return;
		}
		_initialized = true;		
		addRule(new string[]{"sand-up","sand-upvariant1","sand-upvariant2"},
				new string[]{"stone-up","stone-upvariant1","stone-upvariant2"},
				"blend-sandstone",
				1	
		);
	}
	
	public static void addRule(string[] _fromBlocks, string[] _toBlocks, string _blendName, int _direction)
	{	
		BlockBlending blend = new BlockBlending();
		blend.fromBlocks = _fromBlocks;
		blend.toBlocks = _toBlocks;
		blend.blendName = _blendName;
		blending.Add(blend);	
		// A direction of 1 also adds the mirrored rule with -1, so stone beside sand matches as
		// well as sand beside stone; the -1 ends the recursion.
		if(_direction == 1)
		{
			addRule(_toBlocks, _fromBlocks, _blendName, -1);	
		}
	}
	
	public static BlockBlending shouldBlend(string currentModel, string nextModel)
	{	
		init();
		foreach(BlockBlending blend in blending)
		{	
			if(Tools.arrayContains(blend.fromBlocks, currentModel)
			&& Tools.arrayContains(blend.toBlocks, nextModel))	
			{		
				return blend;
			}	
		}
		return null;
	}
	
}
