using System.Collections.Generic;

/// <summary>
/// One tile layer of a map. Layers that share a name are parts of one layer: the first one takes
/// in the tiles of the later ones.
/// </summary>
public class TileLayer {

	public Dictionary<string, string> properties = new Dictionary<string, string>();
	public int number;
	public string name;
	public string[] tiles;
	public int width;
	public int height;

	/// <summary>
	/// Takes in a later layer of the same name and size, filling this layer's empty cells with its
	/// tiles; a layer never takes in itself.
	/// </summary>
	public bool consume(TileLayer other){
		if(other == this || other.name != name || other.number < number || other.tiles.Length != tiles.Length){
			return false;
		}
		for(int i = 0; i < tiles.Length; i++){
			if(tiles[i] == "0"){
				tiles[i] = other.tiles[i];
			}
		}
		foreach(KeyValuePair<string, string> property in other.properties){
			properties[property.Key] = property.Value;
		}
		return true;
	}
}
