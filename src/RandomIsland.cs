/*
 * Generates a random island. init picks a name from RandomIslandName, a size from 3 to 9 that sets
 * a grid twice as wide as it is tall, and a 30% chance that the name is known. It then makes one
 * RandomScreen per grid cell, keyed as random-xxx-yyy with zero-padded coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomIsland {

	public string name = string.Empty;
	public bool nameKnown = false;

	public int size;
	public int islandWidth;
	public int islandHeight;

	public Dictionary<string, RandomScreen> screens = new Dictionary<string, RandomScreen> ();

	public List<string> getLines()
	{
		List<string> lines = new List<string>();

		lines.Add ("Washed up on island");
		lines.Add ("Island name: " + name);

		return lines;
	}

	public string[] exceptFields()
	{
		return new string[1] {"screens"};
	}

	public void init()
	{
		name = generateName ();
		generateSize ();
		nameKnown = Random.Range (0, 10) < 3 ? true : false;

		// The grid is centred on x 50 and y 5 and integer halving drops odd parts: size 3 gives x
		// 47 to 52 and height 3 gives y 4 and 5, e.g. key random-047-004.
		for (int x = 50 - islandWidth / 2; x < 50 + islandWidth / 2; x++)
		{
			for (int y = 5 - islandHeight / 2; y < 5 + islandHeight / 2; y++)
			{
				RandomScreen screen = new RandomScreen();
				screens["random-" + padi(x, 3) + "-" + padi(y, 3)] = screen;
				
				screen.init();
			}
		}
	}

	public void generateSize()
	{
		// The integer upper bound is excluded, so size runs from 3 to 9.
		size = Random.Range (3, 10);
		islandWidth = size * 2;
		islandHeight = size * 1;
	}

	public string generateName()
	{
		List<string> names = RandomIslandName.islandNames;
		return names[Random.Range(0, names.Count)];
	}

	public string padi(int i, int len = 3)
	{
		string res = i.ToString();
		// Left-pads with zeros up to len; a longer number is left as it is.
		while(res.Length < len)
			res = "0" + res;
		return res;
	}
}
