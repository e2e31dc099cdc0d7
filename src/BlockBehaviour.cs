/*
 * Builds a level from a Tiled .tmx map. initMap reads the file, turns each object element into a
 * LevelObject and each comma-separated tile layer into a TileLayer. It merges layers with flatten,
 * then addTiles turns every layer's tile ids into block GameObjects, colliders and spawn points on
 * the current BlockMap. Tile ids are looked up in the static behaviour table, which init fills
 * once per process with templates through create, createTerrain and createPlacers. Before
 * building, preprocessTiles rewrites a layer around the marker tile "121", and the neighbour
 * helpers it uses all read the shared currentTiles array and width, so both must be set first.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class BlockBehaviour {
	/// <summary>
	/// Template table indexed by tile id; create stores at num + 1, so create(121, ...) is what
	/// getBlock(122) returns.
	/// </summary>
	public static BlockBehaviour[] behaviour = new BlockBehaviour[1000];
	/// <summary>
	/// Counts layers passed to _addTiles and becomes each layer's number; initMap resets it per
	/// map.
	/// </summary>
	public static int currentTileLayer = 0;
	/// <summary>
	/// Properties of the layer being parsed; initMap replaces the dictionary at every layer
	/// element, so each TileLayer keeps its own reference.
	/// </summary>
	public static Dictionary<string,string> layerProperties = new Dictionary<string, string> ();
	public static List<TileLayer> allTileLayers = new List<TileLayer> ();
	
	/// <summary>
	/// World offset added to every tile and object position; offz is only used for the z of placed
	/// blocks and the player start.
	/// </summary>
	public static float offx = 2;
	public static float offy = 53;
	public static float offz = 10;
	/// <summary>
	/// Grid size used by every index helper; initMap resets both to 100 and then replaces them with
	/// the square root of each layer's tile count.
	/// </summary>
	public static int width = 100;
	public static int height = 100;
	
	public int id = 0;
	
	static string currentTileType = string.Empty;
	/// <summary>
	/// Grid the neighbour helpers read; preprocessTiles and addTiles point it at the layer being
	/// processed.
	/// </summary>
	public static string[] currentTiles = null;
	public bool playerStart = false;
	
	public bool physical = false;
	public string model = null;
	public float scaleX;
	public float scaleY;
	public string tileType = null;
	public float overlayLocationX = 0;
	public float overlayLocationY = 0;
	public string[] overlayPossibilities = new string[0];
	public bool grabbable = false;
	public bool climbable = false;
	public bool climbableWall = false;
	
	public bool collides = true;
	public bool meshCollides = false;
	public bool shouldScale = true;
	public string createItem = string.Empty;
	public bool itemGroundStart = false;
	public bool itemAirStart = false;
	
	//where the blocks currently are
	public float x = 0;
	public float y = 0;
	public string basePath = "boxes";
	
	public Vector3 pushInTop = Vector3.zero;
	public Vector3 pushInBottom = Vector3.zero;
	public Vector3 pushInLeft = Vector3.zero;
	public Vector3 pushInRight = Vector3.zero;
	
	//only caluculated externally, not a map reader
	public static bool[] markedTiles = null;
	public static string currentMapName = null;
	/// <summary>
	/// Extra layer filled with "0" and sized to the first tile layer; preprocessTiles writes "141"
	/// into it, and initMap appends it as the layer named "final".
	/// </summary>
	public static string[] finalTiles;
	
	public static BlockMap map;
	
	/// <summary>
	/// Block of eight ids that the next createPlacers call fills; it starts at 31, so the first
	/// call uses create(248) to create(255).
	/// </summary>
	public static int placePosition = 31;
	
	/// <summary>
	/// Overlay state that create copies into each new template; set through setOverlay before each
	/// create.
	/// </summary>
	public static float currentOverlayX = 0;
	public static float currentOverlayY = 0;
	public static string[] currentOverlayPossibilities = new string[0];
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Positions of "box1" cells, collected by addTiles and merged into one mesh at the end of
	/// initMap.
	/// </summary>
	public static List<float[]> extraVerts;

	/// <summary>
	/// Converts a Tiled object from pixels to tiles (divide by 32), flips y against the map height
	/// and applies the world offset. Example with height 100: x=64, y=320, w=32, h=64 gives x=4, y
	/// = 100-10+53-2 = 141, stored as 141.5.
	/// </summary>
	public static void readObjects(XmlReader reader)
	{
		string name = reader.GetAttribute("name");

		string x = reader.GetAttribute("x");
		string y = reader.GetAttribute("y");
		string width = reader.GetAttribute("width");
		string height = reader.GetAttribute("height");

		float fx = Convert.ToSingle(x, CultureInfo.InvariantCulture) / 32f;
		float fy = Convert.ToSingle(y, CultureInfo.InvariantCulture) / 32f;
		float fw = Convert.ToSingle(width, CultureInfo.InvariantCulture) / 32f;
		float fh = Convert.ToSingle(height, CultureInfo.InvariantCulture) / 32f;

		// Uses whatever height holds when the object is read, which is 100 before any data element
		// and the layer's side length after one.
		fy = BlockBehaviour.height - fy;

		fx += offx;
		fy += offy;
		fy -= fh;

		LevelObject obj = new LevelObject();
		obj.name = name;
		obj.x = fx;
		obj.y = fy + 0.5f; //not sure why the adjustment is needed
		obj.width = fw;
		obj.height = fh;

		// The first read moves to the child node (the properties element) and the second to the
		// first property, each skipping whitespace.
		if(!reader.IsEmptyElement)
		{
			reader.Read();
			while(reader.NodeType == XmlNodeType.Whitespace)
				reader.Read();
			
			//properties
			reader.Read();
			while(reader.NodeType == XmlNodeType.Whitespace)
				reader.Read();

			// Each pass reads two nodes, the property element and the node after it, so the loop
			// expects exactly one node between property elements. It stops on the first node not
			// named "property", and initMap's loop resumes from there.
			while(reader.Name == "property")
			{
				string key = reader.GetAttribute("name");
				string val = reader.GetAttribute("value");

				obj.properties.Add(key, val);
				
				reader.Read();
				reader.Read();
			}
		}

		Level.current.addObject(obj);
	}

	/// <summary>
	/// Registers the item placers in groups of eight; the order fixes each item's tile id, so
	/// inserting or reordering names shifts every later id.
	/// </summary>
	public static void createAllPlacers()
	{
		createPlacers(
			"stone_boulder",
			"axehead",
			"pickhead",
			"ropepile",
			"placedbinding",
			"touchbinding",
			"premade_pick",
			"chainsaw");

		createPlacers(
			"premade_hammer",
			"nails",
			"grapplinghook",
			"saw",
			"spear",
			"rifle",
			"pistol",
			"premade_axe");

		createPlacers(
			"combatknife",
			"bow",
			"sharpeningstone",
			"cup",
			"bottle",
			"boomerang",
			"bola",
			"bowl");

		createPlacers(
			"fishingline",
			"woodblock",
			"reinforcedwoodblock",
			"unworkedwoodblock",
			"stoneblock",
			"reinforcedstoneblock",
			"unworkedstoneblock",
			"thatchedblock");

		createPlacers(
			"birdfeathers",
			"hidepelt",
			"bone1",
			"smallbulletbox",
			"largebulletbox",
			"riflebulletbox",
			"arrow",
			"glowworm");

		createPlacers(
			"whiting",
			"boar",
			"worm",
			"trout",
			"bear",
			"snake",
			"fish-1",
			"bird1");

		createPlacers(
			"bird2",
			"eagle",
			"bat",
			"crab",
			"chicken",
			"rabbit",
			"rat",
			"piranha");

		createPlacers(
			"beehive",
			"fish",
			"jellyfish",
			"boxjellyfish",
			"coneshell",
			"bubbleweed",
			"greenweed",
			"mintbush");

		createPlacers(
			"mushroomcrop",
			"posionmushroomcrop",
			"herbbush",
			"aloeplant",
			"tree-big",
			"tree",
			"sugarcanecrop",
			"wheatcrop");

		createPlacers(
			"seaweed",
			"potatocrop",
			"watermelloncrop",
			"pumpkinpatch",
			"tomatobush",
			"seeds",
			"beanplant",
			"lotusplant");

		createPlacers(
			"wildrice",
			"berrybush",
			"posionberrybush",
			"coral1",
			"mintleaves",
			"coconut",
			"coconutmilk",
			"banana");

		createPlacers(
			"mushrooms",
			"posionmushroom",
			"herbs",
			"honey",
			"crustationmeat",
			"fishmeat",
			"redmeat",
			"whitemeat");

		createPlacers(
			"potato",
			"sweetpotato",
			"pumpkin",
			"beans",
			"tomato",
			"sugar",
			"wheat",
			"watermellon");

		createPlacers(
			"aloeleaf",
			"mintleaf",
			"onion",
			"yarrow",
			"berries",
			"posionberries",
			"beans",
			"weeds");

		createPlacers(
			"steelbox",
			"woodbox",
			"musilibar",
			"wattssoup",
			"powerthurst",
			"photoframe",
			"eyepatch",
			"goblinstatue");

		createPlacers(
			"pillow",
			"bed",
			"rollout",
			"springboard",
			"rubberball",
			"soccerball",
			"matches",
			"firstaid");

		createPlacers(
			"bandages",
			"chair",
			"table",
			"bookshelf",
			"torch",
			"woodenroofing",
			"stick",
			"stoneroofing");

		createPlacers(
			"door",
			"window",
			"fireplace",
			"fishing hook",
			"explosion_crate",
			"crate",
			"bucket",
			"tree");

		createPlacers(
			"lightsource1",
			"lightsource2",
			"lightsource3",
			"lightsource4",
			"lightsource5",
			"lightsource6",
			"lightsource7",
			"lightsource8");
		
		createPlacers(
			"lightsource9",
			"lightsource10",
			"lightsource11",
			"lightsource12",
			"lightsource13",
			"lightsource14",
			"lightsource15",
			"lightsource16");
		
		createPlacers(
			"lightsource17",
			"lightsource18",
			"lightsource19",
			"lightsource20",
			"lightsource21",
			"lightsource22",
			"lightsource23",
			"lightsource24");
		
		createPlacers(
			"dropspawner",
			"grass1",
			"block",
			"vent",
			"heathaze1",
			"heathaze2",
			"heathaze3",
			"flint");
		
		createPlacers(
			"stingray",
			"wolf",
			"shark",
			"bird1",
			"jellyfish",
			"bird2",
			"bird3",
			"eagle");
		
		createPlacers(
			"duck",
			"mosquito",
			"fly",
			"butterfly",
			"blockmedium",
			"blockheavy",
			"driftwood1",
			"shell1");
		
		createPlacers(
			"driedleaves",
			"plank_4",
			"steel_crate",
			"steel_crate_back",
			"plank_4_back",
			"crate_back",
			"ammo",
			"waterfall_left");
		
		createPlacers(
			"waterfall_right",
			"cape",
			"bandages",
			"spearhead",
			"firecracker",
			"boar_carcass",
			"secret_cover",
			"seed_yarrow");
		
		createPlacers(
			"farming_dirt",
			"chicken_carcass",
			"crab_carcass",
			"anchor_point",
			"anchor_link",
			"thatching",
			"waterwheel",
			"windmill");
		
		createPlacers(
			"stoneblock",
			"quarry",
			"woodendoor",
			"fireplacemid",
			"fireplacemid1",
			"fireplacebase",
			"fireplacetop",
			"lightbulb");
		
		createPlacers(
			"powersocket",
			"stone_anchor",
			"bed",
			"window",
			"plank_1",
			"plank_2",
			"plank_3",
			"plank_4");
		
		createPlacers(
			"plank_5",
			"plank_6",
			"fatplank_1",
			"fatplank_2",
			"fatplank_3",
			"fatplank_4",
			"fatplank_5",
			"fatplank_6");
		
		createPlacers(
			"stick_1",
			"stick_2",
			"stick_3",
			"stick_4",
			"stick_5",
			"stick_6",
			"power_anchor",
			"lightbulb");

		// The three empty names still take ids, as placers whose createItem is empty.
		createPlacers(
			"sail",
			"joint_obscure",
			"joint_obscure_big",
			"random_shrubbery",
			"random_tree",
			string.Empty,
			string.Empty,
			string.Empty);
	}

	/// <summary>
	/// Recursive flood fill from cell i. It marks each cell once, turns "0" into "-1" and spreads
	/// into neighbours that canMark accepts, with hasLeft and hasRight stopping spread across row
	/// wraps.
	/// </summary>
	public static void mark(int i)
	{
		if(markedTiles[i])
			return;

		markedTiles[i] = true;

		if(currentTiles[i] == "0")
			currentTiles[i] = "-1";

		if(hasLeft(i) && canMark(left(i)))
			mark(i - 1);
		if(hasRight(i) && canMark(right(i)))
			mark(i + 1);
		if(hasTop(i) && canMark(top(i)))
			mark(i - width);
		if(hasBottom(i) && canMark(bottom(i)))
			mark(i + width);
	}

	/// <summary>
	/// Open for the flood fill: empty cells and ids 180 and above; the tile must parse as an
	/// integer.
	/// </summary>
	public static bool canMark(string tile)
	{
		if(tile == "0")
			return true;
		if(int.Parse(tile) >= 180)
			return true;
		return false;
	}

	/// <summary>
	/// True for any neighbour that is neither a generic terrain tile nor "0", so a generic tile
	/// touching only such tiles is kept.
	/// </summary>
	public static bool validGenericTileConnection(string tile)
	{
		if(genericTile(tile))
			return false;
		if(tile == "0")
			return false;

		return true;
	}

	/// <summary>
	/// Rewrites a layer only when it contains "121", which getBlock maps to the player start
	/// template from create(120). It flood-fills the open area around that cell, clears isolated
	/// tiles, and picks a shaped terrain id for each generic tile from its neighbours. Finally it
	/// fills empty cells the fill never reached with solid filler. It works on and returns the
	/// passed array itself, except for the shape pass.
	/// </summary>
	public static string[] preprocessTiles(string[] tiles)
	{
		// Set first so mark and the neighbour helpers see this layer.
		currentTiles = tiles;

		bool anyMarks = false;
		for(int i = 0; i < tiles.Length; i++)
		{
			if(tiles[i] == "121")
				anyMarks = true;
		}

		// Without a marker the layer is returned untouched and markedTiles keeps its previous
		// contents.
		if(!anyMarks)
			return tiles;

		markedTiles = new bool[tiles.Length];

		for(int i = 0; i < tiles.Length; i++)
		{
			if(tiles[i] == "121")
			{
				// The fill starts from the marker's neighbours, skipping terrain that generic
				// tiles connect to.
				if(hasLeft(i) && !genericTileForConnecting(left(i)))
					mark(i - 1);
				if(hasRight(i) && !genericTileForConnecting(right(i)))
					mark(i + 1);
				if(hasTop(i) && !genericTileForConnecting(top(i)))
					mark(i - width);
				if(hasBottom(i) && !genericTileForConnecting(bottom(i)))
					mark(i + height);
			}
		}

		//reset isolated overlays
		for(int i = 0; i < tiles.Length; i++)
		{
			// With experimentalChanges on, tiles above 300 with no flood-filled "-1" among their
			// eight neighbours are cleared.
			if(GameConfig.experimentalChanges && int.Parse(tiles[i]) > 300)
			{
				bool anyAdjacent = false;
				for(int x = -1; x <= 1; x++)
				{
					for(int y = -1; y <= 1; y++)
					{
						if(x == 0 && y == 0)
							continue;
						if(offset(i,x,y) == "-1")
							anyAdjacent = true;
					}
				}

				if(!anyAdjacent)
					tiles[i] = "0";
			}
		}

		//reset tile that has nothing adjacent to it
		for(int i = 0; i < tiles.Length; i++)
		{
			// With experimentalChanges on, a generic tile with no connecting tile among its eight
			// neighbours is cleared before shapes are picked.
			if(GameConfig.experimentalChanges && genericTile(tiles[i]))
			{
				bool anyAdjacent = false;
				for(int x = -1; x <= 1; x++)
				{
					for(int y = -1; y <= 1; y++)
					{
						if(x == 0 && y == 0)
							continue;
						if(validGenericTileConnection(offset(i,x,y)))
							anyAdjacent = true;
					}
				}

				if(!anyAdjacent)
				{
					Debug.Log("resetting tile");
					tiles[i] = "0";
				}
			}
		}

		// Shapes are written to a copy while every check reads the unmodified tiles, so one cell's
		// choice never affects its neighbour's. When several conditions match, the later
		// assignment wins; the top-and-bottom case is checked last.
		string[] modified = (string[])tiles.Clone();
		for(int i = 0; i < tiles.Length; i++)
		{
			string name = tiles[i];
			if(genericTile(tiles[i]))
			{
				if(topf(i) && leftf(i))
				{
					// empty returns true for anything but "0", so here a non-empty right neighbour
					// selects "26". Example: a "118" tile with a generic neighbour above and to
					// the left and "0" on its right becomes t("10","118") = "14".
					if(empty(right(i)))
						name = t("26",name);
					else
						name = t("10",name);
				}

				if(topf(i) && rightf(i))
				{
					if(empty(bottom(i)))
						name = t("25",name);
					else
						name = t("9",name);
				}

				if(bottomf(i) && leftf(i))
				{
					if(empty(right(i)))
						name = t("18",name);
					else
						name = t("2",name);
				}

				if(bottomf(i) && rightf(i))
				{
					if(empty(top(i)))
						name = t("17",name);
					else	
						name = t("1",name);
				}

				if(leftf(i) && rightf(i))
				{
					if(empty(top(i)))
					{
						// Surface variant chosen by a hash of the map name and cell index among
						// "41", "42" and "50".
						int rand = Tools.jenkinsRange(currentMapName + i.ToString() + i.ToString() + i.ToString(),0,2);
						int lit = Tools.jenkinsRange(currentMapName + i.ToString(),0,3);

						if(rand == 0)
							name = t("41",name);
						else if(rand == 1)
							name = t("42",name);
						else if(rand == 2)
							name = t("50",name);
						if(lit == 1 && top(i) == "-1")
						{
						}
					}
					else	
						name = t("49",name);
				}

				if(leftf(i) && rightf(i) && empty(bottom(i)))
				{
				}
					
				// For about one hash value in three, the same index in the final layer is set to
				// "141"; the current cell's own shape is unaffected.
				if(Tools.jenkinsRange(currentMapName + i.ToString(),0,3) == 2)
				{
					finalTiles[i] = "141";
				}

				if(topf(i) && bottomf(i))
				{
					if(empty(left(i)))
						name = t("33",name);
					else
						name = t("34",name);
				}
			}
			modified[i] = name;
		}
		tiles = modified;

		// Cells reached by the flood fill become empty again, and cells left at "0" become "122",
		// the "box1" template registered by create(121).
		for(int i = 0; i < tiles.Length; i++)
		{
			if(tiles[i] == "-1")
				tiles[i] = "0";
			else if(tiles[i] == "0")
				tiles[i] = "122";
		}

		return tiles;
	}

	/// <summary>
	/// Turns a shape number into a terrain-specific id: generic tiles 116 to 119 add 0, 2, 4 or 6,
	/// matching the offsets used with createTerrain. Example: t("10","117") returns "12"; any other
	/// tile adds 0.
	/// </summary>
	public static string t(string shape, string tile)
	{
		int offset = 0;
		if(tile == "116") offset = 0;
		if(tile == "117") offset = 2;
		if(tile == "118") offset = 4;
		if(tile == "119") offset = 6;
			
		return (int.Parse(shape) + offset).ToString();
	}
		
	public static bool nothing(string tile)
	{
		return tile == "0";
	}
		
	public static bool empty(string tile)
	{
		return tile != "0";
	}
	
	/// <summary>
	/// The f variants report whether the neighbour is terrain a generic tile joins with; out of
	/// range gives false.
	/// </summary>
	public static bool topf(int i)
	{
		if((i - width) < 0)
			return false;
			
		return genericTileForConnecting(currentTiles[i-width]);
	}
		
	public static bool leftf(int i)
	{
		if((i - 1) < 0)
			return false;
			
		return genericTileForConnecting(currentTiles[i-1]);
	}
	
	public static bool rightf(int i)
	{
		if((i+1) >= currentTiles.Length)
			return false;
			
		return genericTileForConnecting(currentTiles[i+1]);
	}
	
	public static bool bottomf(int i)
	{
		if((i+width) >= currentTiles.Length)
			return false;
			
		return genericTileForConnecting(currentTiles[i+width]);
	}
	
	public static bool genericTile(string t)
	{
		return t == "116" || t == "117" || t == "118" || t == "119";
	}
	
	/// <summary>
	/// Generic tiles 116 to 119 and ids 128 to 135 count as joinable; empty strings from off-grid
	/// lookups are rejected before int.Parse.
	/// </summary>
	public static bool genericTileForConnecting(string t)
	{
		if(t == string.Empty)
			return false;
		
		return t == "116" || t == "117" || t == "118" || t == "119" || (int.Parse(t) >= 128 && int.Parse(t) < 136);
	}
		
	/// <summary>
	/// Index of the cell x columns and y rows away, or an empty string when it falls outside the
	/// array.
	/// </summary>
	public static string offset(int i, int x, int y)
	{
		int index = i + x + y * width;
			
		if(index < 0 || index >= currentTiles.Length)
			return string.Empty;
			
		return currentTiles[index];
	}
		
	/// <summary>
	/// Raw neighbour lookups; they return an empty string off the top or bottom of the array or the
	/// ends of the array.
	/// </summary>
	public static string top(int i)
	{
		if((i - width) < 0)
			return string.Empty;
			
		return currentTiles[i-width];
	}
		
	public static string left(int i)
	{
		if((i - 1) < 0)
			return string.Empty;
			
		return currentTiles[i-1];
	}
		
	public static string right(int i)
	{
		if((i+1) >= currentTiles.Length)
			return string.Empty;
			
		return currentTiles[i+1];
	}
		
	public static string bottom(int i)
	{
		if((i+width) >= currentTiles.Length)
			return string.Empty;
			
		return currentTiles[i+width];
	}
		
	/// <summary>
	/// Column tests based on i % width; hasTop and hasBottom only check the array bounds.
	/// </summary>
	public static bool hasLeft(int i)
	{
		int x = i % width;
		return x > 0;
	}
		
	public static bool hasRight(int i)
	{
		int x = i % width;
		return !(x == (width - 1));
	}
		
	public static bool hasTop(int i)
	{
		return (i - width) >= 0;
	}
		
	public static bool hasBottom(int i)
	{
		return (i + width) < currentTiles.Length;
	}

	public static bool levelExists(string mapName)
	{
		// Same path rule initMap uses: current directory, then
		// Assets/Resources/levels/<gameContext>/<mapName>.tmx.
		string path = Directory.GetCurrentDirectory()
			+ "/Assets/Resources/levels/" +
				MainMenu.gameContext + "/" + mapName + ".tmx";

		return File.Exists(path);
	}

	/// <summary>
	/// Loads a map. It resets per-map state, parses objects and tile layers in document order, and
	/// adds the final layer. It then merges and builds all layers and finally draws every "box1"
	/// cell as one combined mesh.
	/// </summary>
	public static void initMap(string mapName)
	{
		currentTileLayer = 0;
		allTileLayers = new List<TileLayer>();

		currentMapName = mapName;

		width = 100;
		height = 100;

		extraVerts = new List<float[]>();
		
		string path = Directory.GetCurrentDirectory()
			+ "/Assets/Resources/levels/" +
				MainMenu.gameContext + "/" + mapName + ".tmx";
		
		StreamReader reader = File.OpenText(path);
		
		string fileContents = string.Empty;
		while(!reader.EndOfStream)
		{
			fileContents += reader.ReadLine() + "\n";
		}
		
		reader.Close();
		
		// The map must be registered before parsing, because readObjects adds to Level.current and
		// addTiles writes into map and Level.current.blockMap.
		map = new BlockMap();
		BlockMap.current = map;
		Level.current.blockMap = map;
		
		XmlTextReader r = new XmlTextReader(new StringReader(fileContents));
		// A null resolver stops the reader from fetching external resources named in the file.
		r.XmlResolver = null;
		
		// Fills the template table; runs only on the first call in the process.
		init();
		
		finalTiles = null;
		
		string currentName = string.Empty;
		while(r.Read())
		{
			if(r.NodeType == XmlNodeType.Element)
			{
				if(r.Name == "object")
				{
					readObjects(r);
				}
				if(r.Name == "layer")
				{
					currentName = r.GetAttribute("name");
					layerProperties = new Dictionary<string, string>();
				}
				if(r.Name == "properties")
				{
				}
				if(r.Name == "property")
				{
					layerProperties[r.GetAttribute("name")] = r.GetAttribute("value");
				}
				if(r.Name == "data")
				{
					// Moves to the text node holding the comma-separated ids.
					r.Read();
					string allDataString = r.Value.ToString();
					string[] tilesString = allDataString.Split(',');
					
					// Assumes a square layer: 10000 ids give width and height of 100.
					width = (int)Mathf.Round(Mathf.Sqrt(tilesString.Length));
					height = width;
					
					if(finalTiles == null)
					{
						finalTiles = new string[tilesString.Length];
						for(int i = 0; i < finalTiles.Length; i++)
							finalTiles[i] = "0";
					}

					_addTiles(currentName, tilesString);
				}
			}
		}

		// Appended last, so marks written into finalTiles while earlier layers are processed are
		// in place when this layer is built.
		if(finalTiles != null)
			_addTiles("final", finalTiles);

		finalizeTiles();
		
		GameObject all = GameObject.Instantiate(Resources.Load("boxes/box1")) as GameObject;
		all.transform.position = Vector3.zero;
		all.transform.localScale = Vector3.one;
		all.transform.eulerAngles = Vector3.zero;
		all.renderer.material = Resources.Load("blackblock") as Material;
		
		GameObjectTools.addSquaresToMesh(all, extraVerts);
		Level.current.extraVerts = all;
	}

	/// <summary>
	/// Snapshots the current layer state; the tile array itself is kept by reference, not copied.
	/// </summary>
	public static void _addTiles(string name, string[] tiles)
	{
		TileLayer layer = new TileLayer();
		layer.properties = layerProperties;
		layer.number = currentTileLayer;
		layer.name = name;
		layer.tiles = tiles;
		layer.width = width;
		layer.height = height;
		allTileLayers.Add(layer);
		currentTileLayer++;
	}

	/// <summary>
	/// Merges one pair per call: when lower.consume(upper) succeeds, upper is removed and the
	/// method returns at once, since changing the list would break the running foreach.
	/// </summary>
	public static bool flatten()
	{
		foreach(TileLayer lower in allTileLayers)
		{
			foreach(TileLayer upper in allTileLayers)
			{
				if(lower.consume(upper))
				{
					allTileLayers.Remove(upper);
					return true;
				}
			}
		}

		return false;
	}

	public static void finalizeTiles()
	{
		// Repeats until no pair merges, then builds every remaining layer in list order.
		while(flatten()){}

		foreach(TileLayer tileLayer in allTileLayers)
		{
			addTiles(tileLayer.tiles);
		}
	}
		
	/// <summary>
	/// Builds one layer. Templates are resolved for all cells first so blending can look at the
	/// next cell. Each non-null template is cloned, so per-cell x, y and placement never change the
	/// shared template.
	/// </summary>
	public static void addTiles(string[] tiles)
	{
		tiles = preprocessTiles(tiles);
		currentTiles = tiles;
		
		BlockBehaviour[] behaviours = new BlockBehaviour[tiles.Length];
		for(int i = 0; i < tiles.Length; i++)
		{
			int t = int.Parse(tiles[i]);
			behaviours[i] = BlockBehaviour.getBlock(t);
		}
		
		for(int i = 0; i < tiles.Length; i++)
		{
			int t = int.Parse(tiles[i]);
			
			BlockBehaviour blockInfo = behaviours[i];
			
			// Grid row 0 is the top: with width and height 100, i=205 gives bx=5, by=98 and world
			// position (7, 151).
			int bx = i % width;
			int by = height - (i / width);

			int ti = i % width;
			int tj = i / width;

			if(blockInfo == null)
				continue;
			
			blockInfo = blockInfo.clone();
			
			blockInfo.x = bx + offx;
			blockInfo.y = by + offy;
			Level.current.blockMap.allBlockBehaviours.Add(blockInfo);
			
			if(blockInfo.playerStart)
			{
				Player.startLocation = new Vector3(bx + offx, by + offy, 0 + offz);
			}
			
			if(blockInfo.itemGroundStart)
			{
				Level.current.groundStarts.Add(
					new float[]{bx + offx, by + offy});
			}

			if(blockInfo.itemAirStart)
			{
				Level.current.airStarts.Add(
					new float[]{bx + offx, by + offy});
			}
			
			
			if(blockInfo.physical)
			{
				// "box1" cells create no GameObject: they mark the map cell filled and add a
				// square to the shared mesh.
				if(blockInfo.model == "box1")
				{
					if(map.getBlock(bx,by) == null)
					{
						map.setBlockFilled(bx,by);
					}
					
					extraVerts.Add(
						new float[]{bx + offx, by + offy});
					
					continue;
				}
				
				UnityEngine.Object prefab = null;
				
				string prefabString = blockInfo.model;
				Vector3 multiply = Vector3.one;
				// If this model blends with the next cell's model, the blend prefab is used, and
				// direction -1 mirrors it in x.
				if(i < (behaviours.Length - 1) && behaviours[i+1] != null)
				{
					BlockBlending blending = BlockBlending.shouldBlend(blockInfo.model, behaviours[i+1].model);
					if(blending != null)
					{
						prefabString = blending.blendName;
						if(blending.direction == -1)
							multiply.x = -1;
					}
				}
				
				string fullname = blockInfo.basePath + "/" + prefabString;
				
				if(fullname.Contains("***"))
					fullname = Tools.findRandomResource(fullname);
				
				try
				{
					prefab = Resources.Load(fullname);
				}
				catch
				{
					
				}

				// A missing prefab is skipped, and logged only when the template names a model.
				if(prefab == null)
				{
					if(blockInfo.model != string.Empty)
						Debug.Log("model not found: " + blockInfo.model);
				}
				else
				{
					GameObject newblock = GameObject.Instantiate(prefab) as GameObject;

					if(blockInfo.model == "decorations-25")
					{
						Level.current.godRays.Add(newblock);
					}
					
					// Unscaled prefabs keep their own proportions times 2.55; others get 2.55
					// times scaleX and scaleY on x and z, so a -1 from create or blending mirrors
					// them.
					if(!blockInfo.shouldScale)
					{
						newblock.transform.localScale = newblock.transform.localScale * 2.55f;
					}
					else
					{
						Vector3 newscale = new Vector3(2.55f * blockInfo.scaleX, 2.55f, 2.55f * blockInfo.scaleY);
						newscale.Scale(multiply);
						newblock.transform.localScale = newscale;
					}
					
					newblock.AddComponent("Block");
					if(blockInfo.meshCollides)
					{
						newblock.AddComponent("MeshCollider");
					}
					else if(blockInfo.collides)
					{
						// Uses a thin box unless the cell sits at a slope edge, in which case a
						// shaped mesh collider is added as a child.
						if(!shouldCreateShapedCollider(tiles, ti, tj))
						{
							newblock.AddComponent("BoxCollider");
							BoxCollider bc = newblock.GetComponent("BoxCollider") as BoxCollider;
							bc.material = Resources.Load("PhysicsMaterials/Box") as PhysicMaterial;
							bc.center = new Vector3(0,0,0);
							bc.size = new Vector3(0.4f,2,0.4f);
						}
						else
						{
							createChildCollider(newblock);
						}
					}
					
					Block b = (Block)newblock.GetComponent("Block");
					
					if(Mathf.Abs(bx + offx - 21) < 0.2f &&
						Mathf.Abs(by + offy - 100) < 0.2f)
					{
						Debug.Log("got block " + blockInfo.model);
					}
					b.x = bx;
					b.y = by;
					
					b.map = map;
					
					// Only the first block placed at a cell is stored in the map's lookup arrays;
					// later layers at the same cell are still added to allBlocks.
					if(b.map.blocks[by * b.map.width + bx] == null)
					{
						b.map.blocks[by * b.map.width + bx] = b;
						
						b.map.behaviours[by * b.map.width + bx] = blockInfo;
					}
					
					b.map.allBlocks.Add(b.gameObject);
					
					b.behaviour = blockInfo;
					b.animation.Play();
					b.num = t;
					
					for(int child = 0; child < b.gameObject.transform.childCount; child++)
					{
						if(b.gameObject.transform.GetChild(child).gameObject.animation != null)
						{
							b.gameObject.transform.GetChild(child).gameObject.animation.Play();
						}
					}

                    newblock.transform.position = new Vector3(bx + offx, by + offy, 0 + offz);

					// Blocks on a map edge are shifted by the template's push vector for that
					// side; decoration templates set these in init.
					if(BlockMap.current.leftEdge(bx, by))
					{
						b.onLeft = true;
						newblock.transform.position += blockInfo.pushInLeft * 1;
					}
					if(BlockMap.current.rightEdge(bx, by))
					{
						b.onRight = true;
						newblock.transform.position += blockInfo.pushInRight;
					}
					if(BlockMap.current.topEdge(bx, by))
					{
						b.onTop = true;
						newblock.transform.position += blockInfo.pushInTop;
					}
					if(BlockMap.current.bottomEdge(bx, by))
					{
						b.onBottom = true;
						newblock.transform.position += blockInfo.pushInBottom;
					}
					
					newblock.name = newblock.name + blockInfo.id + "," + b.onLeft + "," + 
						b.onRight + "," + b.onTop + "," + b.onBottom;
					
					// A scene object at Particles/<model> serves as the template; its clone is
					// moved by the block's position and is skipped when reducedDetail is on.
					if(GameObject.Find("Particles/" + blockInfo.model) != null)
					{
						if(!GameConfig.reducedDetail)
						{
							b.particles = GameObject.Instantiate(
								GameObject.Find("Particles/" + blockInfo.model)) as GameObject;
							
							b.particles.transform.position = b.particles.transform.localPosition + b.transform.position;
							
							ParticleSystem system = b.particles.GetComponent("ParticleSystem") as ParticleSystem;
							system.enableEmission = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Set by shouldCreateShapedCollider and read by the createChildCollider call that follows it,
	/// so the two must run in that order.
	/// </summary>
	public static string createShapedColliderName = string.Empty;
	
	/// <summary>
	/// A shaped collider is needed when the cell above is empty and, on either side, the side
	/// neighbour is empty while the cell below it is full. Row y+1 is lower in the world, since by
	/// counts down from the top. Indexes past the end read as "-1", which counts as neither empty
	/// nor full.
	/// </summary>
	public static bool shouldCreateShapedCollider(string[] tiles, int x, int y)
	{
		int topleft = (y * width + x) - 1;
		int bottomleft = ((y + 1) * width + x) - 1;
		int topright = (y * width + x) + 1;
		int bottomright = ((y + 1) * width + x) + 1;
		int top = ((y -1) * width + x);
		
		string topLeftTile = topleft >= tiles.Length ? "-1" : tiles[topleft];
		string bottomLeftTile = bottomleft >= tiles.Length ? "-1" : tiles[bottomleft];
		string topRightTile = topright >= tiles.Length ? "-1" : tiles[topright];
		string bottomRightTile = bottomright >= tiles.Length ? "-1" : tiles[bottomright];
		string touch = top >= tiles.Length || top < 0 ? "-1" : tiles[top];
		
		bool slope1 = emptyBlock(topLeftTile) && fullBlock(bottomLeftTile);
		bool slope2 = emptyBlock(topRightTile) && fullBlock(bottomRightTile);
		bool shouldCreate = emptyBlock(touch);
		
		if(shouldCreate)
		{
			if(slope1 || slope2)
			{
				createShapedColliderName = topLeftTile + "," + bottomLeftTile + "," + topRightTile + "," + bottomRightTile;
			}	
		}
		
		return shouldCreate && (slope1 || slope2);
	}
	
	public static bool emptyBlock(string block)
	{
		// Empty means "0" or any id above 150; the string must parse as an integer.
		return block == "0" || int.Parse(block) > 150;
	}
	
	public static bool fullBlock(string block)
	{
		return block != "-1" && block != "0" && block != "122";
	}
	
	
	/// <summary>
	/// Adds a hidden child at the block's position carrying a MeshCollider, named after the four
	/// neighbour ids recorded by shouldCreateShapedCollider.
	/// </summary>
	public static void createChildCollider(GameObject go)
	{
		GameObject child =
			GameObject.Instantiate(Resources.Load("boxes/edge-collision")) as GameObject;
		child.transform.parent = go.transform;
		child.transform.position = go.transform.position;
		child.transform.localScale = Vector3.one;
		child.renderer.enabled = false;
		
		child.AddComponent("MeshCollider");
		
		child.name = createShapedColliderName;
	}
	
	public static void setTileType(string type)
	{
		currentTileType = type;
	}

	/// <summary>
	/// Registers one terrain set at ids shifted by offset; create stores each at id + 1. Each
	/// create copies the tile type and overlay set just before it, so the setOverlay order matters,
	/// and both are reset at the end. Negative sx or sy mirror the prefab.
	/// </summary>
	public static void createTerrain(int offset, string terr)
	{
		setTileType(terr);
		setOverlay(0,0,new string[0]);

		create(0 + offset,terr + "-angle-inner",-1,-1);
		create(1 + offset,terr + "-angle-inner",1,-1);
		create(8 + offset,terr + "-angle-inner",-1,1);
		create(9 + offset,terr + "-angle-inner",1,1);
		BlockBehaviour behaviour = create(16 + offset,terr + "-angle-outer-up",1,1);
		behaviour.grabbable = true;
		behaviour.climbable = true;
		behaviour = create(17 + offset,terr + "-angle-outer-up",-1,1);
		behaviour.grabbable = true;
		behaviour.climbable = true;
		behaviour = create(24 + offset,terr + "-angle-outer-down",-1,-1);
		behaviour = create(25 + offset,terr + "-angle-outer-down",1,-1);
		
		string[] overlays1 = new string[]{terr + "-overlay1",
											terr + "-overlay2",
											terr + "-overlay3"};
		string[] overlays2 = new string[]{terr + "-overlay1",
											terr + "-overlay2",
											terr + "-overlay3",
											terr + "-blob-2",
											terr + "-blob-3",
											terr + "-blob-4"};
		setOverlay(-1,0,overlays1);
		create(32 + offset,terr + "-side",1,1);
		setOverlay(1,0,overlays1);
		create(33 + offset,terr + "-side",-1,1);
		setOverlay(0,1,overlays2);
		create(40 + offset,terr + "-up",1,1);
		setOverlay(0,1,overlays2);
		create(41 + offset,terr + "-upvariant1",1,1);
		setOverlay(0,-1,overlays1);
		create(48 + offset,terr + "-down",1,1);
		setOverlay(0,1,overlays2);
		create(49 + offset,terr + "-upvariant2",1,1);

		setOverlay(-1,0,new string[0]);
		// Side pieces again at +96, as climbable walls without overlays.
		behaviour = create(32 + offset + 96,terr + "-side",1,1);
		behaviour.climbableWall = true;
		behaviour.climbable = true;
		behaviour.grabbable = true;
		setOverlay(+1,0,new string[0]);
		behaviour = create(33 + offset + 96,terr + "-side",-1,1);
		behaviour.climbableWall = true;
		behaviour.climbable = true;
		behaviour.grabbable = true;

		setOverlay(0,0,new string[0]);
		setTileType(string.Empty);
	}

	static bool hasInited = false;

	/// <summary>
	/// Runs once per process; the table and placePosition are then reused for every map.
	/// </summary>
	public static void init()
	{
		if(hasInited)
			return;

		hasInited = true;

		BlockBehaviour behaviour;

		for(int i = 0; i < 8; i++)
		{
			string[] names = new string[]{
				"decoration_heavycave",
				"decoration_lightcave",
				"decoration_heavyforest",
				"decoration_lightforest",
				"decoration_rock",
				"decoration_underwater",
				"decoration_heavysand",
				"decoration_lightsand"};
			
			// Model names ending in "***" are resolved to a random resource when each block is
			// built.
			behaviour = create(136 + i, names[i] + "_***", 1, 1);
			
			behaviour.basePath = "decorations";
			behaviour.pushInLeft = Vector3.left * 1;
			behaviour.pushInRight = Vector3.right * 1;
			behaviour.pushInTop = Vector3.up * (0.5f) * 1;
		}

		//player start
		behaviour = create(120,string.Empty,1,1);
		behaviour.playerStart = true;
		behaviour.physical = false;

		createTerrain(0, "stone");
		createTerrain(2, "sand");
		createTerrain(4, "dirt");
		createTerrain(6, "grass");
		
		//init the "solid" block, for tempoary placement
		create(121,"box1",1,1);
		
		//isolated powerup spawning
		behaviour = create(123,string.Empty,1,1);
		behaviour.itemGroundStart = true;
		
		//airstart
		behaviour = create(124,string.Empty,1,1);
		behaviour.itemAirStart = true;
		
		for(int i = 0; i < 4; i++)
		{
			for(int j = 0; j < 8; j++)
			{
				// Rows 2 and 3 wrap to negative offsets: i=2, j=0 gives id 80 with model
				// "decorations-17", while rows 0 and 1 fill ids 96 to 111.
				int newi = i;
				if(newi >= 2)
					newi -= 4;
				
				behaviour = create(96 + newi*8 + j, "decorations-" +
					(i*8+j+1), 1,1);//special case for 96
				behaviour.collides = false;
				behaviour.shouldScale = false;
			}
		}
		
		for(int i = 0; i < 8; i++)
		{
			behaviour = create(72 + i, "decorations-" +
				(32+i),1,1);
			behaviour.collides = false;
			behaviour.shouldScale = false;
		}
		
		for(int i = 0; i < 2; i++)
		{
			for(int j = 0; j < 8; j++)
			{
				behaviour = create(56 + i*8 + j, "decorationscollide-" +
					(i*8+j+1),1,1);
				behaviour.shouldScale = false;
				behaviour.collides = false;
				behaviour.meshCollides = true;
			}
		}

		createAllPlacers();
	}
	
	/// <summary>
	/// Registers eight non-physical templates at placePosition*8 onward, each naming the item to
	/// create, then advances placePosition by one block.
	/// </summary>
	public static void createPlacers(string s0, string s1, string s2, string s3, string s4, string s5, string s6, string s7)
	{
		string[] tocreate = new string[]{s0,s1,s2,s3,s4,s5,s6,s7};
		for(int i = 0; i < 8; i++)
		{
			BlockBehaviour behaviour = create(placePosition * 8 + i,string.Empty,1,1);
			behaviour.physical = false;
			behaviour.createItem = tocreate[i];
		}
		
		placePosition++;
	}
	
	/// <summary>
	/// Registers id num as a solid "box1" cell, which addTiles adds to the combined mesh.
	/// </summary>
	public static void tempBlock(int num)
	{
		BlockBehaviour behaviour = create(num,string.Empty,1,1);
		behaviour.physical = true;
		behaviour.model = "box1";
	}

	/// <summary>
	/// Returns the raw entry, which is null for ids never registered; addTiles skips those cells.
	/// </summary>
	public static BlockBehaviour getBlock(int num)
	{
		return behaviour[num];
	}
		
	public static void setOverlay(float offX, float offY, string[] overlays)
	{
		currentOverlayX = offX;
		currentOverlayY = offY;
		currentOverlayPossibilities = overlays;
	}
		
	/// <summary>
	/// Stores at num + 1 and defaults to physical, copying the current tile type and overlay state.
	/// </summary>
	public static BlockBehaviour create(int num, string model, float sx, float sy)
	{
		num ++;
		BlockBehaviour behaviour = new BlockBehaviour();
		BlockBehaviour.behaviour[num] = behaviour;
		BlockBehaviour.behaviour[num].model = model;
		BlockBehaviour.behaviour[num].physical = true;
		BlockBehaviour.behaviour[num].scaleX = sx;
		BlockBehaviour.behaviour[num].scaleY = sy;
		BlockBehaviour.behaviour[num].tileType = currentTileType;
		BlockBehaviour.behaviour[num].overlayLocationX = currentOverlayX;
		BlockBehaviour.behaviour[num].overlayLocationY = currentOverlayY;
		BlockBehaviour.behaviour[num].overlayPossibilities = currentOverlayPossibilities;
		return behaviour;
	}

	/// <summary>
	/// MemberwiseClone is shallow, so clones share the overlayPossibilities array with their
	/// template.
	/// </summary>
	public BlockBehaviour clone()
	{
		return (MemberwiseClone() as BlockBehaviour);
	}
}
