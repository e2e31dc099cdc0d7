/*
 * Saves and restores the player's session as JSON in player.txt under the level path.
 * savePlayerState copies level, position, one string per inventory slot, the dragged item, the
 * player item's properties, time and weather into the static playerState and writes it.
 * loadPlayerState only reads the file into playerState; applyPlayerState then pushes that snapshot
 * into Player, Inventory, Level and the weather controller.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System;
using System.IO;

public class PlayerState {

	/// <summary>
	/// Shared snapshot, null until a load finds the file or a save creates it; applyPlayerState
	/// reads it without a null check.
	/// </summary>
	public static PlayerState playerState = null;

	public CampfireInformation campfireInformation = new CampfireInformation();

	public string currentLevel = string.Empty;
	public Vector3 currentPosition = Vector3.zero;

	/// <summary>
	/// One entry per Inventory.all slot in order, with an empty string for an empty slot.
	/// </summary>
	public List<string> items = new List<string>();

	public string carryingItem = string.Empty;

	public List<ItemProperty> playerProperties = new List<ItemProperty>();

	public float time = 0f;
	public string weather = string.Empty;
	public int weatherTicks = 0;
	public int weatherMaxTicks = 0;

	public Mod currentMod = null;

	public static string playerStatePath()
	{
		return LevelHibernate.getLevelPath(string.Empty) + "player.txt";
	}
	
	public static void loadPlayerState()
	{
		LevelHibernate.readyPath();

		// With no file, playerState keeps whatever value it already had.
		if (File.Exists(playerStatePath()))
		{
			string jsonText = File.ReadAllText(PlayerState.playerStatePath());
			playerState = JsonMapper.ToObject<PlayerState>(jsonText);

		}
	}

	public static void applyPlayerState()
	{
		Player player = Player.current;
		player.SwitchToLevel(playerState.currentLevel);

		player.transform.position = playerState.currentPosition;
		MainMenu.inMainMenu = false;
		
		// The index advances for empty entries too, so each item returns to the slot it was saved
		// from.
		int i = 0;
		foreach (string itemDesc in PlayerState.playerState.items)
		{
			if (itemDesc != string.Empty)
			{
				Item item = LevelHibernate.unhibernateItem(itemDesc);
				item.setSlot(Inventory.all[i]);
			}
			i++;

		}

		if (playerState.carryingItem != string.Empty)
		{
			Item carrying = LevelHibernate.unhibernateItem (playerState.carryingItem);
			carrying.transform.position = Player.current.transform.position + Vector3.up*2;
		}

		// Each saved property replaces the player item's property of the same type name, so one
		// per type remains.
		foreach (ItemProperty prop in playerState.playerProperties)
		{

			if (player.item.hasProperty(prop.getTypeName())) {
				player.item.removeProperty(player.item.getProperty(prop.getTypeName()));
			}

			player.item.addProperty(prop);

		}

		// The player's own references point at the restored properties, not the replaced ones.
		ItemPropertyPlayer propertyPlayer = player.item.getProperty("Player") as ItemPropertyPlayer;
		// These fields are re-read from the item because the properties were just replaced.
		player.hunger = propertyPlayer.hunger = player.item.getProperty("Hunger") as ItemPropertyHunger;
		player.thirst = propertyPlayer.thirst = player.item.getProperty("Thirst") as ItemPropertyThirst;
		player.temperature = propertyPlayer.temperature = player.item.getProperty("Temperature") as ItemPropertyTemperature;
		player.breathing = player.item.getProperty("Breathing") as ItemPropertyBreathing;
		player.wetness = player.item.getProperty("Wetness") as ItemPropertyWetness;
		
		player.campfireInformation = PlayerState.playerState.campfireInformation;

		Level.totalTicks = playerState.time;
		// ticks gets the fractional part of the saved total, e.g. 123.75 gives 0.75.
		Level.ticks = playerState.time % 1;

		if (playerState.weather != string.Empty)
		{
			// weather holds the type name written by save, turned back into a new instance by
			// reflection.
			LevelWeather weather = Activator.CreateInstance(System.Type.GetType(playerState.weather)) as LevelWeather;
			Level.current.setWeather(weather);
		} else
			Level.current.setWeather(null);

		LevelWeatherController.ticks = playerState.weatherTicks;
		LevelWeatherController.nextSwitch = playerState.weatherMaxTicks;
	}

	public static void savePlayerState()
	{
		LevelHibernate.readyPath();

		
		if (playerState == null)
			playerState = new PlayerState();
		playerState.currentLevel = Level.current.name;
		playerState.currentPosition = Player.current.transform.position;
		
		// A fresh list each save, so slots from an earlier save do not linger.
		playerState.items = new List<string>();
		
		playerState.campfireInformation = Player.current.campfireInformation;

		
		foreach (Inventory inv in Inventory.all)
		{
			if (inv.item != null) {
				playerState.items.Add(inv.item.serialize());
			} else {
				playerState.items.Add (string.Empty);
			}
		}

		playerState.playerProperties = new List<ItemProperty>();
		foreach (ItemProperty prop in Player.current.item.properties)
		{
			playerState.playerProperties.Add(prop);
		}

		playerState.time = Level.totalTicks;
		if (Level.additionalWeather != null)
			playerState.weather = Level.additionalWeather.GetType().ToString();
		else
			playerState.weather = string.Empty;
		playerState.weatherTicks = LevelWeatherController.ticks;
		playerState.weatherMaxTicks = LevelWeatherController.nextSwitch;

		playerState.carryingItem = string.Empty;
		// The carried item is saved only when it is really dragged and can be right-clicked; apply
		// recreates it two units above the player.
		if (Item.currentDragging != null && Item.currentDragging.isReallyDragging() && Item.currentDragging.canRightClick()) {
			playerState.carryingItem = Item.currentDragging.serialize();
		}




		File.WriteAllText(PlayerState.playerStatePath(), JsonMapper.ToJson(PlayerState.playerState));
	}
}
