/*
 * Chooses one campfire in a cluster as leader. When the leader has three or more neighbours, it
 * shows a Campfire label and stores its level and position in the player's campfire information.
 * It also stores the player's position when the player is within 5 units and standing on ground.
 * During its recount, every fire clears the leading flag on all fires, so the leader comes from
 * whichever fire recounted last, using the other fires' last counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyCampfire : ItemProperty {
	public int neighbours = 0;
	public bool leading = false;
	public ItemDisplay display;
	public override string[] exceptFields() {
		return ArrayTools.concat(base.exceptFields(),new string[]{"display"});
	}
	public override void removed() {
		// Destroys the label so that it does not outlive the removed fire.
		if(display!=null) {
			display.destroy();
		}
	}
	public override void update() {
		if(randTicks%20==0) {
			neighbours = 0;
			List<ItemPropertyCampfire> fires = new List<ItemPropertyCampfire>();
			foreach(Item i in Item.allItems) {
				if(i.hasProperty("Campfire")) {
					ItemPropertyCampfire ipc = i.getProperty("Campfire") as ItemPropertyCampfire;
					fires.Add(ipc);
					ipc.leading = false;
					// The scan includes this fire itself at distance 0, so a lone fire has 1
					// neighbour, and reaching 3 needs two other fires within 2 units.
					if(Vector3.Distance(i.gameObject.transform.position,item.gameObject.transform.position)<2) {
						neighbours++;
					}
				}
			}
			// This fire is already in the list from the scan, and the second entry cannot change
			// which fire wins.
			fires.Add(this);
			ItemPropertyCampfire mostNeighbours = null;
			int amountOfNeighbours = 0;
			foreach(ItemPropertyCampfire ipc in fires) {
				// Strictly greater keeps the first fire found on a tie; the null check makes the
				// first entry win even with 0 neighbours.
				if(ipc.neighbours>amountOfNeighbours||mostNeighbours==null) {
					mostNeighbours = ipc;
					amountOfNeighbours = ipc.neighbours;
				}
			}
			mostNeighbours.leading = true;
		}
		bool hasDisplay = false;
		if(leading&&neighbours>=3) {
			hasDisplay = true;
		}
		if(hasDisplay) {
			if(display==null) {
				display = createTextDisplay();
			}
			updateTextDisplay(display,"Campfire");
			Player.current.campfireInformation.exists = true;
			Player.current.campfireInformation.level = Level.current.name;
			Player.current.campfireInformation.x = item.transform.position.x;
			Player.current.campfireInformation.y = item.transform.position.y;
			if(item.distanceToPlayer()<5f) {
				if(Player.current.standingOnGround()) {
					Player.current.campfireInformation.gotPlayerLocation = true;
					Player.current.campfireInformation.playerLocationX = Player.current.transform.position.x;
					Player.current.campfireInformation.playerLocationY = Player.current.transform.position.y;
				}
			}
		}
		else {
			// The label is destroyed and cleared as soon as this fire stops qualifying.
			if(display!=null) {
				display.destroy();
				display = null;
			}
		}
	}
}
