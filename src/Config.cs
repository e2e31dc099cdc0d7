/*
 * Loads and saves player settings as JSON in config.txt under LevelHibernate's path. getConfig
 * loads once; when there is no file or the file maps to null, it creates defaults and writes them
 * straight away.
 */
using System.IO;
using LitJson;

public class Config
{
	public static Config config;

	public string key = Tools.getRandomString(8);

	public float musicVolume = 1f;

	public float soundVolume = 1f;

	public static Config getConfig()
	{
		if (Config.config == null)
		{
			Config.load();
		}
		if (Config.config == null)
		{
			Config.config = new Config();
			Config.save();
		}
		return Config.config;
	}

	public static string getPath()
	{
		return LevelHibernate.getPath() + "config.txt";
	}

	public static void load()
	{
		if (File.Exists(Config.getPath()))
		{
			string json = File.ReadAllText(Config.getPath());
			Config.config = JsonMapper.ToObject<Config>(json);
		}
	}

	public static void save()
	{
		File.WriteAllText(Config.getPath(), JsonMapper.ToJson(Config.config));
	}
}
