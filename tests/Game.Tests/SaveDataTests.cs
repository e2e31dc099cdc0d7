/*
 * Round-trips item data and config through the game's own serialization. Rebuilding an item runs
 * game code in process and sets the static Player.current, so it holds GameRun.InProcess. The
 * config test points HOME at a fresh folder and puts back the old value in finally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The save path of every level rests on an item definition surviving the JSON round trip.
public class SaveDataTests
{
	[Fact]
	public void ItemDefinitionComesBackWithItsPropertiesAndValues()
	{
		ItemDefinition definition = new ItemDefinition();
		definition.name = "cup";
		definition.position = new Vector3(3, 4.5f, 10);
		definition.baseColor = new Color(0.1f, 0.2f, 0.3f, 1);
		ItemPropertyContainer container = new ItemPropertyContainer();
		container.amount = 0.6f;
		definition.properties.Add(container);
		definition.properties.Add(new ItemPropertyWetness());

		// The as-cast yields null for any other type, which would fail at the first assert.
		ItemDefinition copy = Serialization.unserialize(Serialization.serialize(definition)) as ItemDefinition;

		Assert.Equal("cup", copy.name);
		// id is never set here, so whatever the constructor gave must come back.
		Assert.Equal(definition.id, copy.id);
		Assert.Equal(4.5f, copy.position.y);
		Assert.Equal(0.2f, copy.baseColor.g);
		// Both the order and the concrete types of the properties must survive, along with the
		// container's amount.
		Assert.IsType<ItemPropertyContainer>(copy.properties[0]);
		Assert.Equal(0.6f, ((ItemPropertyContainer)copy.properties[0]).amount);
		Assert.IsType<ItemPropertyWetness>(copy.properties[1]);
	}

	[Fact]
	public void AnItemRebuiltFromItsDefinitionHasOnlyTheSavedWetness()
	{
		lock (GameRun.InProcess)
		{
			ItemDefinition definition = new ItemDefinition();
			definition.name = "cup";
			ItemPropertyWetness wetness = new ItemPropertyWetness();
			wetness.wetness = 0.5f;
			definition.properties.Add(wetness);

			GameObject player = new GameObject("player");
			player.AddComponent("CapsuleCollider");
			Player.current = player.AddComponent("Player") as Player;
			Item item = Item.ApplyDefinitionToGameObject(new GameObject("cup"), definition);

			// Same checks identity: the item must hold the definition's own wetness object, and
			// just one, with no default one added beside it.
			Assert.Same(wetness, Assert.Single(item.properties.OfType<ItemPropertyWetness>()));
			Assert.Same(wetness, item.getProperty("Wetness"));
		}
	}

	[Fact]
	public void ConfigSavedThenLoadedKeepsTheVolumes()
	{
		string home = GameRun.NewHome();
		string before = Environment.GetEnvironmentVariable("HOME");
		Environment.SetEnvironmentVariable("HOME", home);
		try
		{
			// HOME is already changed, so the save folder is created under the new home.
			Directory.CreateDirectory(LevelHibernate.getPath());
			Config.config = new Config();
			Config.config.soundVolume = 0.25f;
			Config.config.musicVolume = 0.75f;
			Config.save();
			// Cleared first, so the asserts can only see what load read back.
			Config.config = null;
			Config.load();
			Assert.Equal(0.25f, Config.config.soundVolume);
			Assert.Equal(0.75f, Config.config.musicVolume);
		}
		finally
		{
			Environment.SetEnvironmentVariable("HOME", before);
		}
	}
}
