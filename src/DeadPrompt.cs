/*
 * Runs the death sequence, one step per call. While the player is dead, or a sequence is already
 * running, a tick counter rises and drives a fade over 200 ticks. At tick 100 the player is set
 * back to normal, has temperature and wetness reset and damage reduced, and is moved to the saved
 * campfire level and position. With no campfire saved, the world state is cleared and the intro is
 * shown instead.
 */
using UnityEngine;

using funnyfunctions;


public class DeadPrompt {
	public int deadTicks = 0;
	
	public DeadPrompt() {
	}

	
	public void update() {
		// The deadTicks > 0 test keeps the sequence running after tick 100 sets the player back to
		// normal, so the fade can finish.
		if (Player.current.state == Player.stateDead || deadTicks > 0) {
			deadTicks++;
			
			CameraControl.current.setFade("deathfade", Interpolation.pingPong(deadTicks, 0f, 200f));
			
			
			
			if (deadTicks == 100) {
				if (Player.current.campfireInformation.exists) {
					Player.current.state = Player.stateNormal;
					
					Player.current.temperature.reset();
					Player.current.wetness.reset();
					
					// Each pass scales every damage property's severity by 0.9 and repeats while
					// total damage is above 60.
					while (Player.current.getDamage() > 60f) {
						foreach (ItemProperty prop in Player.current.item.properties) {
							if (prop is ItemPropertyDamage) {
								ItemPropertyDamage damage = prop as ItemPropertyDamage;
								damage.severity *= .9f;
							}
						}
					}
					
					Player.current.SwitchToLevel(Player.current.campfireInformation.level);
					CampfireInformation campfire = Player.current.campfireInformation;
					Vector3 position = Player.current.transform.position;
					if (campfire.gotPlayerLocation) {
						position.x = campfire.playerLocationX;
						position.y = campfire.playerLocationY;
					} else {
						position.x = campfire.x;
						position.y = campfire.y;
					}
					Player.current.transform.position = position;
				} else {
					LevelHibernate.clearState("");
					Player.current.reset();
					Player.current.showIntro();
				}
			}
			
			if (deadTicks > 200) {
				deadTicks = 0;
			}
		} else {
			deadTicks = 0;
		}
	}
}
