using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Records game events, each with the player's config key and the game version, as JSON lines in
/// log.txt in the save folder. Events wait in memory until the next update writes them.
/// </summary>
public class Logging {

	public static List<string> pending = new List<string>();

	public static string getPath(){
		return LevelHibernate.getPath() + "log.txt";
	}

	public static void start(){
		Dictionary<string, string> ps = new Dictionary<string, string>();
		ps.Add("gameEvent", "start");
		logSpecific(ps);
	}

	public static void logSpecific(Dictionary<string, string> parameters){
		Dictionary<string, string> line = new Dictionary<string, string>(parameters);
		line["key"] = Config.getConfig().key;
		line["version"] = GameConfig.version;
		pending.Add(JsonMapper.ToJson(line));
	}

	public static void update(){
		if(pending.Count == 0){
			return;
		}
		LevelHibernate.readyPath();
		File.AppendAllText(getPath(), string.Join("\n", pending.ToArray()) + "\n");
		pending.Clear();
	}
}
