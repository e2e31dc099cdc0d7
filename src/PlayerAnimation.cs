/*
 * Drives the player's animation as a per-tick state machine. Each call to update first moves the
 * state from the Player's flags (walking, jumping, ground contact, dragged items). It then lets
 * doHardOverride force states that mirror the Player's own state, and finally picks a clip name
 * and hands it to player.animator. Every real transition goes through changeState, which clears
 * stateFlag and stateTicks, so stateFlag holds per-state detail and stateTicks counts ticks since
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerAnimation
{




      /// <summary>
      /// Ticks since the last transition; update increments it before any check, so the first tick
      /// in a new state sees 1.
      /// </summary>
      public int stateTicks = 0;



	/// <summary>
	/// Animation state ids, separate from Player's own state constants, which update and
	/// updateHanging map onto these.
	/// </summary>
	public static int stateIdle = 0;
	public static int stateRunning = 1;
	public static int stateJumping = 2;
	public static int stateImpact = 3;
	public static int stateHanging = 4;
	public static int stateClimbing = 5;
	public static int stateSwimming = 6;
	public static int stateCrawling = 7;
	public static int statePointing = 8;
	public static int stateThrowing = 9;
	public static int stateUseItem = 10;
	public static int stateHangingOut = 11;
	public static int stateDead = 12;
	public static int stateCraft = 13;
	public static int stateTreadWater = 14;
	public static int stateDiving = 15;

	public int state = stateIdle;
	/// <summary>
	/// Per-state variant: the fall flag while jumping, impact severity 0 to 2, hang variant 0 or 1,
	/// or the dive-out tick counter.
	/// </summary>
	public int stateFlag = 0;
	public Player player;

	/// <summary>
	/// Fixed clip per state, filled once by init and applied after the per-state choices in update,
	/// so it replaces any clip picked earlier for a mapped state.
	/// </summary>
	public Dictionary<int,string> stateToAnim;

	public float climbRopeSpeed = 1f;

	public string currentUseItemAnim = string.Empty;

	public void changeState(int newState)
	{
		// Re-entering the current state is ignored, so a running state keeps its timer and flag;
		// callers set stateFlag after this call so it is not cleared.
		if (newState == state)
			return;
		state = newState;
		stateFlag = 0;
		stateTicks = 0;
	}

	public void init()
	{
		// The guard lets update call init every tick while building the table once.
		if (stateToAnim != null)
			return;
		stateToAnim = new Dictionary<int, string>();
		stateToAnim[PlayerAnimation.stateIdle] = "idle";
		stateToAnim[PlayerAnimation.stateJumping] = "jump_start";
		stateToAnim[PlayerAnimation.statePointing] = "point_in";
		stateToAnim[PlayerAnimation.stateClimbing] = "climbing";
		stateToAnim[PlayerAnimation.stateSwimming] = "swim";
		stateToAnim[PlayerAnimation.stateThrowing] = "throw";
		stateToAnim[PlayerAnimation.stateDead] = "dead";
		stateToAnim[PlayerAnimation.stateCraft] = "idle";
		stateToAnim[PlayerAnimation.stateTreadWater] = "tread_water";

		// impact_large plays faster; update reads this clip's time to end a large impact early.
		Player.current.playerMesh.animation["impact_large"].speed = 1.3f;
	}

	public void updateHanging()
	{
		if (player.state == Player.stateHanging && state != stateHanging) {
			changeState(stateHanging);
			// Integer Random.Range excludes the upper bound, so this is 0 or 1, later choosing
			// hang_out or hang_onehand_out.
			stateFlag = Random.Range(0, 2);
		} else if (state == PlayerAnimation.stateHanging && player.state != Player.stateHanging) {
			// The hang-out clip follows the hang's flag, which changeState clears.
			int flag = stateFlag;
			changeState(stateHangingOut);
			stateFlag = flag;
		} else if (state == stateHangingOut && stateTicks > 10) {
			changeState(stateIdle);
		}
	}
	
	public void update()
	{
		init();

		bool faceMouse = false;
		stateTicks++;
		string animation = "idle";

		if (state == PlayerAnimation.stateIdle || state == PlayerAnimation.statePointing)
		{
			if (player.walking)
			{
				changeState(stateRunning);
			}

		}

		if (state == PlayerAnimation.stateRunning && !player.walking)
		{
			changeState(stateIdle);
		}

		if (state == PlayerAnimation.stateIdle || state == PlayerAnimation.stateRunning)
		{
			// A jump starts from jump input or after more than 20 ticks off the ground; the second
			// case sets stateFlag 1 so landing can be detected without standingOnGroundCount above
			// 5.
			if (player.jumping || player.lastStandingOnGround > 20)
			{
				changeState(stateJumping);

				if (player.lastStandingOnGround > 20)
					stateFlag = 1;
			}

		}

		if (state == PlayerAnimation.stateJumping)
		{
			if (CameraControl.current.getFade("swaplevel") > 0)
			{
				changeState(stateIdle);
				this.stateTicks = 0;
			}

			// Staying over water for more than 50 ticks of a jump turns it into a dive.
			if (Player.current.overWater() && stateTicks > 50)
			{
				changeState(stateDiving);
			}
		}

		if (state == PlayerAnimation.stateIdle && itemPickedUp())
		{
			changeState(statePointing);
		}

		if (state == PlayerAnimation.statePointing)
		{
			faceMouse = true;
			if (!itemPickedUp())
			{
				changeState(stateIdle);
			}
		}

		// Cleared every tick and set again below only after more than 100 ticks of jumping.
		player.fallingOutOfControl = false;

		

		if (state == stateJumping)
		{
			player.lastStandingOnGround++;

			if (ModificationScreen.current != null)
			{
				this.stateTicks = 0;
				state = stateIdle;
			}

			if (player.lastStandingOnGround > 20)
				stateFlag = 1;

			if (stateFlag == 1 || player.standingOnGroundCount > 5)
				if (player.standingOnGround())
					if (stateTicks > 2)
					{
						// Example: landing at speed 15 more than 10 ticks after the jump, not
						// limping, gives flag 0 (small impact); speed 25 gives 2 (large); limping
						// gives 1 at any speed; speed 12 or less goes straight to idle.
						if (player.lastVelocity.magnitude > 12 && player.lastJump > 10)
						{
							changeState(stateImpact);
							Audio.playSound("player_land_0" + Random.Range(0, 3), Player.current.gameObject);
							if (player.limping())
								stateFlag = 1;
							else if (player.lastVelocity.magnitude > 20)
								stateFlag = 2;
							else
								stateFlag = 0;
						} else
							changeState (stateIdle);
					}


			if (stateTicks > 100)
			{
				player.fallingOutOfControl = true;
			}
		}

		if (state == stateImpact)
		{
			// Impact length: flag 0 ends after 5 ticks, flags 1 and 2 after 20, and flag 2 keeps
			// movement running and ends once, past 5 ticks, impact_large is beyond 0.5 seconds.
			int maxTicks = 20;
			if (stateFlag == 0)
				maxTicks = 5;
			if (stateFlag == 2)
			{
				maxTicks = 20;
				player.doMovement();
			}
			if (stateFlag == 2 && stateTicks > 5 && player.playerMesh.animation["impact_large"].time > 0.5f)
				maxTicks = 0;

			if (stateTicks > maxTicks)
				changeState(stateIdle);
		}

		// Overrides run in order, so a later one wins within a tick; a false predicate returns a
		// state to idle only if that override owns it.
		doHardOverride(stateCrawling, Player.current.state == Player.stateCrawling);
		doHardOverride(stateClimbing, Player.current.state == Player.stateClimbing);
		doHardOverride(stateThrowing, Player.current.state == Player.stateThrowingItem || 
		               Player.current.overrideThrowing());
		doHardOverride(stateDead, Player.current.state == Player.stateDead);
		doHardOverride(stateCraft, CraftingScreen.current != null);
		// Tread water needs the tread state and no walking; swimming covers the swim state and a
		// walking tread state.
		bool treadWater = Player.current.state == Player.stateTreadWater && !Player.current.walking;
		bool plainSwim = (Player.current.state == Player.stateSwimming || Player.current.state == Player.stateTreadWater) && !treadWater;
		doHardOverride(stateSwimming, plainSwim);
		doHardOverride(stateTreadWater, treadWater);
		// Runs after the craft override, so while the crafting screen is open the state becomes
		// idle unless the use-item or hanging checks below change it.
		doHardOverride(stateIdle, CraftingScreen.current != null);
		doHardOverrideSwing();
		updateHanging();


		Player.current.divingDrag = 0;
		if (state == stateDiving)
		{
			Player.current.divingDrag = 1;

			if (stateTicks < 10)
			{
				animation = "dive_in";
			} else
				animation = "dive_cycle";

			// Leaving the dive counts stateFlag up and drag falls as sqrt(1 - flag/20), e.g. flag
			// 5 gives about 0.87 and flag 20 gives 0; changeState here reaches swimming, which
			// canTransition refuses to the overrides.
			if (Player.current.underWaterAmount() > 0 || Player.current.standingOnGround() || !Player.current.overWater())
			{
				this.stateFlag++;
				animation = "dive_out";
				Player.current.divingDrag = 1 - (float)stateFlag / 20;
				Player.current.divingDrag = Interpolation.clamp(Player.current.divingDrag, 0f, 1);
				Player.current.divingDrag = Mathf.Sqrt(Player.current.divingDrag);
				if (stateFlag > 20)
					changeState(stateSwimming);
			}
		}

		
		if (state == stateRunning)
		{
			if (player.limping())
				animation = "limp";
			else if (player.runProgress > 0)
				animation = "run";
			else
				animation = "walk";
		}

		if (state == stateCrawling)
		{
			if (player.walking)
				animation = "crawl";
			else
				animation = "crawl_idle";

		}

		
		if (state == stateHanging)
		{
			animation = "climb_rope_vertical";
			Player.current.playerMesh.animation["climb_rope_vertical"].speed = climbRopeSpeed;


		}

		if (state == stateHangingOut)
		{
			if (stateFlag == 0)
				animation = "hang_out";
			else
				animation = "hang_onehand_out";
		}

		if (state == stateImpact)
		{
			if (stateFlag == 0)
				animation = "impact_small";
			else if (stateFlag == 1)
				animation = "impact_medium";
			else 
				animation = "impact_large";
		}

		if (state == stateUseItem)
		{
			animation = currentUseItemAnim;
		}

		// Mapped states take their fixed clip, replacing any clip chosen above.
		if (stateToAnim.ContainsKey(state))
		{
			animation = stateToAnim[state];
		}


		// Now this overrides everything else...

		if (Player.current.getCurrentItem() != null)
		{
			Item item = Player.current.getCurrentItem();
			// The item's idle clip replaces only plain idle, and the item's look flags replace
			// faceMouse, including the pointing state's true.
			if (animation == "idle" && item.definition.idleAnimation != string.Empty) {
				animation = item.definition.idleAnimation;
			}
			faceMouse = item.definition.mouseLook || item.definition.faceMouse;
		}






		player.faceMouse = faceMouse;
		player.animator.setAnimation(animation);

		// Small and medium impacts stop movement; a large impact instead calls doMovement above.
		player.haltMovement = state == stateImpact && stateFlag <= 1;
	}

	public bool canTransition(int fromState, int toState)
	{
		// From an impact every override is refused, even one that would drop to idle, so overrides
		// cannot cut an impact short.
		if (fromState == stateImpact)
			// don't allow anything else to happen
			return false;
		
		if (fromState == stateDiving) {
			if (toState == stateSwimming || toState == stateTreadWater)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Enters stateNumber while predicate holds and leaves it for idle when it stops, but leaves
	/// only the state it owns; canTransition can block both.
	/// </summary>
	public void doHardOverride(int stateNumber, bool predicate)
	{
		if (!canTransition(state, stateNumber))
			return;
		if (predicate)
			changeState(stateNumber);
		if (state == stateNumber && !predicate)
			changeState(stateIdle);
	}

	public void doHardOverrideSwing()
	{
		// Cleared every tick so stateUseItem drops once the player stops using an item or the item
		// has no use clip.
		currentUseItemAnim = string.Empty;

		if (Player.current.state == Player.stateUsingItem && Player.current.getCurrentItem() != null)
		{
			Item item = Player.current.getCurrentItem();
			if(item.definition.useAnimation != string.Empty) {
				currentUseItemAnim = item.definition.useAnimation;
			}
		}

		doHardOverride(PlayerAnimation.stateUseItem, currentUseItemAnim != string.Empty);
	}

	/// <summary>
	/// Scans every item on each call, and update can call it twice in one tick.
	/// </summary>
	public bool itemPickedUp()
	{
		foreach (Item item in Item.allItems) {
			if (item.isReallyDragging())
				return true;		
		}

		return false;
	}
}
