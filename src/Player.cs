/*
 * Drives the single main player each frame: it moves and animates the body, handles item use and
 * throwing, swimming, crawling and death, switches levels, and aims the cameras. Start builds
 * everything once: the two cameras, the player's own Item component with its survival properties,
 * the animator, and the first level load ("mainmenu"). Update runs the per-frame pipeline, and
 * FixedUpdate adds buoyancy and camera tracking. LateUpdate bends the spine toward the mouse after
 * animation. The int state and stateTicks are shared by all of these; changeState zeroes
 * stateTicks, and the throw, level-swap and fade timings count from that zero. A level switch
 * starts in updateLevelSwitching, which records where the player left. About 50 Update ticks
 * later, Update loads the target level and places the player at the matching switch on the
 * opposite side.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// persistent script object for the main player
/// has properties recordings state and manages main player effects
/// </summary>
public class Player : MonoBehaviour {
    /// <summary>
    /// deadPrompt.update() is called as the very last step of every Update.
    /// </summary>
    public DeadPrompt deadPrompt = new DeadPrompt();

    /// <summary>
    /// Facing sign, 1 for right and -1 for left. Start sets it to 1. The A/D keys set it in
    /// updateControls, and LateUpdate sets it from the mouse while idle. It signs the sideways jump
    /// velocity and picks which way the body yaw eases.
    /// </summary>
    public int direction;

    /// <summary>
    /// Assigned in Start before the first level load. Methods here reach the instance through it,
    /// such as updateSecret and updateLevelSwitching's water checks.
    /// </summary>
    public static Player current;

    /// <summary>
    /// Static spawn point: SwitchToLevel moves the player here on a normal level load, and
    /// updateOutOfBounds teleports the player back here.
    /// </summary>
    public static Vector3 startLocation;
    /// <summary>
    /// the state of the player (normal, crawling, etc.)
    /// </summary>
    public int state;
    /// <summary>
    /// the amount of ticks the player has been in the current state
    /// </summary>
    public int stateTicks;
    /// <summary>
    /// default player state
    /// </summary>
    public static int stateNormal;
    /// <summary>
    /// player is hanging off of a rope or surface
    /// </summary>
    public static int stateHanging = 1;
    /// <summary>
    /// player is climbing (unused)
    /// </summary>
    public static int stateClimbing = 2;
    /// <summary>
    /// player is crawling on the floor under low fences and objecxts
    /// </summary>
    public static int stateCrawling = 3;
    /// <summary>
    /// player is using a held item
    /// </summary>
    public static int stateUsingItem = 4;
    /// <summary>
    /// player is throwing an item
    /// </summary>
    public static int stateThrowingItem = 5;
    /// <summary>
    /// player is swimming, missing suit
    /// </summary>
    public static int stateSwimming = 6;
    /// <summary>
    /// player is dead
    /// </summary>
    public static int stateDead = 7;
    /// <summary>
    /// player is swimming in suit, can sometimes gain control
    /// </summary>
    public static int stateTreadWater = 8;
    /// <summary>
    /// player is currently transitioning between two levels
    /// </summary>
    public static int stateSwappingLevel = 100;
    /// <summary>
    /// plyaer has switched and is now fading this level in
    /// </summary>
    public static int stateFadeLevelIn = 101;
    /// <summary>
    /// Divides stateTicks to give the swap fade fraction. With 10, the fade-out value reaches 1 at
    /// stateTicks 10 and the fade-in value reaches 0 at stateTicks 10. Both swap states still last
    /// until stateTicks exceeds 50.
    /// </summary>
    public static int fadeLength = 10;
    /// <summary>
    /// the destination level
    /// </summary>
    public static string targetLevel;
    /// <summary>
    /// which side of the screen the new level will come from ("T", "B", "L", "R")
    /// </summary>
    public static string targetLevelSide;
    /// <summary>
    /// item that is in current use by player
    /// </summary>
    public Item usingItem;
    /// <summary>
    /// the object the makes up the playable mesh
    /// </summary>
    public GameObject playerMesh;
    /// <summary>
    /// object of the most recent hinged object that player has created
    /// </summary>
    public GameObject swingObject;
    /// <summary>
    /// level which the player transitioned from
    /// </summary>
    public string fromLevel;
    /// <summary>
    /// The "level" property of the switch the player left through, or empty if it had none. On
    /// arrival, an empty value here lets a switch without a "level" property count as the partner.
    /// </summary>
    public string fromLevelSwitchLevel;
    /// <summary>
    /// position in the leve which the player transitioned from
    /// </summary>
    public string fromPosition;
    /// <summary>
    /// player was in swap screen when under water
    /// </summary>
    public bool fromBelowWater;
    /// <summary>
    /// how far down in the water the player was
    /// </summary>
    public float fromBelowWaterHeight;
    /// <summary>
    /// the players item (but with item interface)
    /// </summary>
    public Item item;
    /// <summary>
    /// how many ticks the player has run for
    /// </summary>
    public int runProgress;
    /// <summary>
    /// how many ticks the player has been still for
    /// </summary>
    public int stillProgress;
    /// <summary>
    /// object used to display the name of the current animation
    /// </summary>
    public GameObject textObject;
    /// <summary>
    /// Built in Start on the "man" child mesh, with cross fade values and composites registered per
    /// animation name.
    /// </summary>
    public Animator animator;
    /// <summary>
    /// Created in Start with a back reference to this player and advanced by updateAnimations each
    /// frame. Its state is consulted by canJump (impact) and updateSwimming (treading).
    /// </summary>
    public PlayerAnimation playerAnimation;
    /// <summary>
    /// player's most recent horzizontal direction
    /// </summary>
    public Vector3 lastDirection;
    /// <summary>
    /// is the player not in control of his own body?
    /// </summary>
    public bool fallingOutOfControl;
    /// <summary>
    /// how much control the player has
    /// </summary>
    public float fallingOutOfControlAmount;
    /// <summary>
    /// should the player face towards the mouse?
    /// </summary>
    public bool faceMouse;
    /// <summary>
    /// should player keep his momentum, but lose control when he jumps
    /// </summary>
    public bool haltMovement;
    /// <summary>
    /// When positive, updateSwimming interpolates the water drag back toward 1 by this amount.
    /// </summary>
    public float divingDrag;
    /// <summary>
    /// Created and attached to the player's Item in Start.
    /// </summary>
    public ItemPropertyBreathing breathing;
    /// <summary>
    /// Taken from the ItemPropertyPlayer in Start, where its capacity is set to 20000.
    /// </summary>
    public ItemPropertyHunger hunger;
    /// <summary>
    /// Taken from the ItemPropertyPlayer in Start with capacity 20000. showIntro starts it at 80
    /// percent of that, 16000.
    /// </summary>
    public ItemPropertyThirst thirst;
    /// <summary>
    /// Looked up by the name "Temperature" among the item's properties in Start rather than created
    /// there. content() reads its coldDisplay.
    /// </summary>
    public ItemPropertyTemperature temperature;
    /// <summary>
    /// Created and attached in Start. content() reports discomfort while its icon shows.
    /// </summary>
    public ItemPropertyWetness wetness;
    /// <summary>
    /// Reloaded to 10 on every jump. While W is held and the player is still rising, each
    /// updateControls call spends one to add 1 unit of upward velocity, so a held jump gains at
    /// most 10 extra.
    /// </summary>
    public int jumpBoost;
    /// <summary>
    /// amount of ticks the player has been 50%+ under water
    /// </summary>
    public int underwaterTime;
    /// <summary>
    /// Non-null while a hang is in progress. startHang only acts when this is null, so a second
    /// hang cannot start on top of the first.
    /// </summary>
    public ItemPropertyHanging propertyHanging;
    /// <summary>
    /// Found by name in Start. Every Update moves it to the player, then 5 units along Vector3.back
    /// and 2 up, and sets its intensity from lightLevel and the held item.
    /// </summary>
    public GameObject playerLight;
    /// <summary>
    /// momentum like thing designed to interrupt another movement direction (makes jumping feel better)
    /// </summary>
    private int haltXMovement;
    /// <summary>
    /// amount of tikcs since the player last jumped
    /// </summary>
    public int lastJump;
    /// <summary>
    /// Counts updateControls calls outside the main menu. Footsteps play on multiples of 20 and the
    /// swim sound on multiples of 50.
    /// </summary>
    public int ticks;
    /// <summary>
    /// Set by doJump. It is cleared once the player is grounded with lastJump above 5, or when more
    /// than half submerged. While set, W gives the jumpBoost and updateSwimming forces drag to 1.
    /// </summary>
    public bool jumping;
    /// <summary>
    /// Reset to false at each updateControls and set true only when a horizontal key actually moved
    /// the player that call.
    /// </summary>
    public bool walking;
    /// <summary>
    /// the player's current model rotation
    /// </summary>
    public float rotation;
    /// <summary>
    /// When true at SwitchToLevel, all hibernated levels are discarded instead of saving the
    /// current one, and the player keeps its position. SwitchToLevel clears it at the end.
    /// </summary>
    public bool shouldClearCache;
    /// <summary>
    /// Cleared on each successful SwitchToLevel, so the secret sound plays at most once per level
    /// visit.
    /// </summary>
    public bool secretPlayed;
    /// <summary>
    /// Records the position every frame that fast forward is off. During fast forward, the player
    /// is pinned back to it.
    /// </summary>
    private Vector3 fastForwardPosition;
    /// <summary>
    /// Each component is a random value in [0,1], rerolled every frame the player is in control.
    /// The spin direction after losing control is whatever was rolled on the last controlled frame.
    /// </summary>
    private Vector3 fallingRotation;
    /// <summary>
    /// One-shot request: it enables fast forward for a single Update, which then clears it.
    /// </summary>
    public bool fastForwarding;
    /// <summary>
    /// Zeroed at the start of every SwitchToLevel call, even one that fails, and incremented once
    /// per Update.
    /// </summary>
    public int lastSwitchedLevels;

    /// <summary>
    /// Contacts keyed by the other object's instance ID as a string. Enter keeps the first
    /// Collision for an ID and Exit removes it. SwitchToLevel replaces the dictionary with an empty
    /// one.
    /// </summary>
    private Dictionary<string, Collision> collisions = new Dictionary<string, Collision>();
    /// <summary>
    /// direction in which the player is swimming
    /// </summary>
    public float swimDirection;
    public bool moving;
    public CampfireInformation campfireInformation = new CampfireInformation();
    /// <summary>
    /// level of light around the player
    /// </summary>
    public float lightLevel = 1f;
    /// <summary>
    /// Last camera euler target. updateCamera reuses it while a construction screen is open, so the
    /// view holds its angle there.
    /// </summary>
    public Vector3 lastTarget = Vector3.zero;
    /// <summary>
    /// Once set, createJointAt returns immediately, so that method adds at most one HingeJoint to
    /// the player.
    /// </summary>
    private HingeJoint currentHingeJoint;
    public float climbingTargetX;
    /// <summary>
    /// climbUpWall adds 1 to this each time hangingBlock advances to the row above.
    /// </summary>
    public float climbingTargetY;
    public float climbingStartX;
    public float climbingStartY;
    /// <summary>
    /// climbUpWall raises this by 0.05 per call. The block hand-off happens once it is more than
    /// 0.5 above the hanging block.
    /// </summary>
    public Vector3 hangingTarget;
    /// <summary>
    /// climbUpWall replaces this with the block directly above in the block map when one exists.
    /// </summary>
    public Block hangingBlock;
    /// <summary>
    /// The rope link being hung from. climbUpItem moves to the rope's lastLink after passing the
    /// end of the current link.
    /// </summary>
    public Item hangingItem;
    /// <summary>
    /// Built lazily on the first swimming frame. Keys are "x,y" from lastDirection, with a "t"
    /// prefix while treading; values are euler angles fed to Quaternion.Euler.
    /// </summary>
    public Dictionary<string, Vector3> swimmingDirections;
    /// <summary>
    /// position along the length of the item the player is hanging off
    /// </summary>
    public float hangingItemOffset;
    public int lastHit;
    /// <summary>
    /// Set by standingOnGround to the first valid object under the feet, or null. Footstep sounds
    /// take their material from it.
    /// </summary>
    public GameObject standingOnGameObject;
    /// <summary>
    /// number of ticks the player has been airborne
    /// </summary>
    public int lastStandingOnGround;
    /// <summary>
    /// the most recent position the player was last standing on the ground
    /// </summary>
    public Vector3 lastStandingOnGroundPosition;
    /// <summary>
    /// the number of ticks the player has been on the ground
    /// </summary>
    public int standingOnGroundCount;
    /// <summary>
    /// the velocity during the previous update
    /// </summary>
    public Vector3 lastVelocity;
    public int forceJump;
    /// <summary>
    /// the name (broad) of the current animation that is playing
    /// </summary>
    public string currentAnim;
    public int currentAnimLength;
    public bool canDisplayImpact;
    /// <summary>
    /// Unit aim direction set in LateUpdate only while faceMouse is on and the player stands idle
    /// in the normal state. It is mirrored horizontally when facing left.
    /// </summary>
    public Vector3 aimingVector;
    public float aimingAngle;
    /// <summary>
    /// Spine1 rotation recorded after LateUpdate applies the aim bend.
    /// </summary>
    public Quaternion oldRotation;

    // Use this for initialization
    // start
    private void Start() {
        // Start needs at least two cameras. Index 0 is used as the world camera throughout this
        // class and index 1 as the GUI camera.
        CachedAccess.mainCamera = Camera.allCameras[0];
        CachedAccess.guiCamera = Camera.allCameras[1];
        playerLight = GameObject.Find("PlayerLight");
        Debug.Log("********************************************************************************");
        Debug.Log(System.IO.Directory.GetCurrentDirectory());
        // The tick counters here advance once per Update, so frame-based timings follow this rate.
        // For example, the 50-tick level swap lasts about 0.83 s at 60 frames per second.
        Application.targetFrameRate = 60;
        // Global managers are set up here, ahead of the first Update, which calls
        // IconManager.current.update and ColorCorrection.current.update.
        GameManager.init();
        GameConfig.setupDetails();
        new IconManager();
        ColorCorrection.current = new ColorCorrection();
        playerAnimation = new PlayerAnimation();
        playerAnimation.player = this;

        GameObjectTools.currentCamera = Camera.allCameras[0];
        // Clone of "TextBase", parented to the player with its renderer hidden. Update still
        // writes currentAnim into its TextMesh each frame.
        textObject = Instantiate(GameObject.Find("TextBase")) as GameObject;
        textObject.transform.parent = transform;
        textObject.GetComponent<Renderer>().enabled = false;
        var musicLevel = UnityEngine.Random.Range(1, 3);
        musicLevel = 1;
        Audio.setMusic("music" + musicLevel);
        // Assigned before Inventory.init and the first SwitchToLevel below.
        current = this;
        Inventory.init();
        direction = 1;
        // The context string doubles as a level name prefix: showHousing later loads gameContext +
        // "-050-005", for example "mainmenu-050-005".
        MainMenu.gameContext = "mainmenu";
        SwitchToLevel("mainmenu");
        // Child named "man", which also becomes the animator's target below.
        playerMesh = transform.FindChild("man").gameObject;
        // One cube with a Rigidbody is made here and kept for the player's lifetime. createJointAt
        // makes it kinematic and gravity-free, disables its collider, and hangs the player's hinge
        // from it.
        swingObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        swingObject.AddComponent<Rigidbody>();
        // The player lives on layer 8. Passing false explicitly keeps collisions between layers 8
        // and 9 enabled.
        gameObject.layer = 8;
        Physics.IgnoreLayerCollision(8, 9, false);
        var propertyPlayer = new ItemPropertyPlayer();
        propertyPlayer.environment.animalSize = AnimalBehaviourEnvironment.sizePlayer;
        // The player itself carries an Item so the item system can treat it like any object: it
        // gets player, damage, breathing and wetness properties, uses the player's rigidbody, and
        // has zero wind influence.
        var playerItem = gameObject.AddComponent("Item") as Item;
        playerItem.definition.craftingScreenDepth = 11f;
        playerItem.addProperty(propertyPlayer);
        playerItem.addProperty(new ItemPropertyDamageTotal());
        playerItem._rigidbody = rigidbody;
        playerItem.definition.windModifier = 0f;
        breathing = new ItemPropertyBreathing();
        playerItem.addProperty(breathing);
        wetness = new ItemPropertyWetness();
        playerItem.addProperty(wetness);
        // Temperature is fetched by name after the additions above rather than constructed here.
        temperature = playerItem.getProperty("Temperature") as ItemPropertyTemperature;
        hunger = propertyPlayer.hunger;
        thirst = propertyPlayer.thirst;
        hunger.capacity = 20000f;
        thirst.capacity = 20000f;
        // The item field is read back through GetComponent rather than taken from playerItem. Most
        // methods here go through item.properties to sum damage and limp.
        item = GetComponent("Item") as Item;
        animator = new Animator();
        animator.go = playerMesh;
        // A cross fade value is registered per animation name on the player's Animator. Impact,
        // strike and swing animations get 0, and the four hang animations get 0.1.
        animator.setCrossFade("impact", 0.0f);
        animator.setCrossFade("impact_small", 0.0f);
        animator.setCrossFade("impact_medium", 0.0f);
        animator.setCrossFade("impact_large", 0.0f);
        animator.setCrossFade("hang", 0.1f);
        animator.setCrossFade("hang_out", 0.1f);
        animator.setCrossFade("hang_onehand", 0.1f);
        animator.setCrossFade("hang_onehand_out", 0.1f);
        animator.setCrossFade("strike_axe", 0.0f);
        animator.setCrossFade("swing", 0.0f);
        // Jump and point animations are each paired as a start clip followed by a cycle clip, with
        // 20 as the value passed.
        animator.setComposite("jump_start", "jump_cycle", 20f);
        animator.setComposite("point_in", "point_cycle", 20f);
    }

    public void init() { }

    /// <summary>
    /// Dictionary.Remove on a missing key just returns false, so exits for never-recorded objects
    /// are harmless.
    /// </summary>
    private void OnCollisionExit(Collision collision) {
        collisions.Remove(collision.gameObject.GetInstanceID().ToString());
    }

    /// <summary>
    /// The ContainsKey guard stops Add from throwing on a second Enter from the same object; the
    /// first Collision is kept.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        if (!collisions.ContainsKey(collision.gameObject.GetInstanceID().ToString())) {
            collisions.Add(collision.gameObject.GetInstanceID().ToString(), collision);
        }
    }

    /// <summary>
    /// Every timed state goes through here so stateTicks restarts at 0. Direct writes to state
    /// elsewhere (death, crawling, swimming) leave stateTicks running.
    /// </summary>
    private void changeState(int newState) {
        state = newState;
        stateTicks = 0;
    }

    // reset
    public void reset() {
        // Iterates a copy of the property list and only flags damage properties for removal. The
        // property system acts on the flag.
        foreach (var property in Tools.clone(item.properties)) {
            if (property is ItemPropertyDamage) {
                property._shouldRemove = true;
            }
        }
        // Assigned directly, so stateTicks is not reset.
        state = stateNormal;
        // Every inventory slot's item is flagged for removal; empty slots are skipped.
        foreach (var inventory in Inventory.all) {
            if (inventory.item != null) {
                inventory.item._shouldRemove = true;
            }
        }
    }

    /// <summary>
    /// Pins the player 1.2 left of and 0.3 above the world camera, keeping the player's own depth.
    /// FixedUpdate and LateUpdate call it while the crafting screen holds the player's item.
    /// </summary>
    public void positionInCraftingScreen() {
        var position = Camera.allCameras[0].transform.position;
        position.z = transform.position.z;
        position.y += 0.3f;
        position.x -= 1.2f;
        transform.position = position;
    }

    // FixedUpdate is called once per physics step
    private void FixedUpdate() {
        // While the crafting screen contains the player, position is forced and both camera
        // tracking and buoyancy are skipped.
        if (CraftingScreen.containsItem(item)) {
            positionInCraftingScreen();
            return;
        }
        // The camera follows every physics step, before the rigidbody check, so it keeps tracking
        // even without a rigidbody.
        updateCamera();
        if (gameObject.rigidbody == null) {
            return;
        }
        if (underWater()) {
            // Buoyancy cancels gravity in proportion to how much of the collider is submerged.
            // With gravity -9.81 and mass 1, a half-submerged player gets 4.905 upward, and a
            // fully submerged one exactly cancels gravity.
            gameObject.rigidbody.AddForce(-Physics.gravity * rigidbody.mass * underWaterAmount());
        }
    }

    /// <summary>
    /// Positive above the water surface at the player's x, negative below. Level switching stores
    /// it so a swimmer arrives at the same depth.
    /// </summary>
    public float relativeToWaterLevel() {
        var waterLevel = WaterController.current.levelFor(transform.position.x);
        return transform.position.y - waterLevel;
    }

    /// <summary>
    /// Returns the submerged fraction of the collider's bounds, using the water level at the
    /// player's x. For example, bounds from y 0 to 2 with water at 0.5 give (0.5 - 0)/(2 - 0) =
    /// 0.25. The result is 1 when the top is below the water and 0 when the bottom is above it.
    /// </summary>
    public float underWaterAmount() {
        var bounds = rigidbody.collider.bounds;
        var level = WaterController.current.levelFor(transform.position.x);
        if (bounds.max.y < level) {
            return 1f;
        }
        if (bounds.min.y > level) {
            return 0f;
        }
        return (level - bounds.min.y) / (bounds.max.y - bounds.min.y);
    }

    /// <summary>
    /// Coarser than underWaterAmount: it only compares the transform's y, not the collider's
    /// extent, with the water level.
    /// </summary>
    private bool underWater() {
        var level = WaterController.current.levelFor(transform.position.x);
        return transform.position.y < level;
    }

    /// <summary>
    /// True only while a throwable item is being used through the left-click use path.
    /// </summary>
    public bool overrideThrowing() {
        if (state == stateUsingItem && getCurrentItem() != null && getCurrentItem().hasProperty("Throwable")) {
            return true;
        }
        return false;
    }

    private void updateItemUsage() {
        // No item use or throwing starts or advances while the crafting screen is open.
        if (CraftingScreen.current != null) {
            return;
        }
        // Left click starts a use only from the normal state, away from inventory UI, and with a
        // selected item whose useLength is positive. Each of the item's properties gets startUse.
        if (MouseTools.mouseClicking(0) && state == stateNormal && !Inventory.mouseOverAny() &&
                getCurrentItem() != null && getCurrentItem().definition.useLength > 0) {
            usingItem = getCurrentItem();
            changeState(stateUsingItem);
            foreach (var property in usingItem.properties) {
                property.startUse();
            }
        }
        // Right button is read as held, not pressed, so holding it throws again each time the
        // throw state returns to normal. A same-frame left click wins because it has already left
        // the normal state.
        if (Input.GetMouseButton(1) && state == stateNormal && getCurrentItem() != null) {
            usingItem = getCurrentItem();
            changeState(stateThrowingItem);
            Audio.playSound("throw_item_**", current.gameObject);
            foreach (var property in usingItem.properties) {
                property.startThrow();
            }
        }
        // stateTicks starts at 0 here and Update increments it each frame before controls run. The
        // item leaves the hand when stateTicks is 5, and the state ends when it reaches 11.
        if (state == stateThrowingItem) {
            if (stateTicks == 5) {
                throwItem();
            }
            if (stateTicks > 10) {
                changeState(stateNormal);
                return;
            }
        }
        // The use lasts until stateTicks exceeds useLength. Throwables fire at useTrigger, while
        // other items fire on the last tick, when stateTicks equals useLength.
        if (state == stateUsingItem) {
            if (stateTicks > usingItem.definition.useLength) {
                changeState(stateNormal);
                return;
            }
            if (usingItem.getProperty("Throwable") != null) {
                if (stateTicks == usingItem.definition.useTrigger) {
                    useItem();
                }
            }
            else if (stateTicks == usingItem.definition.useLength) {
                useItem();
            }
        }
    }

    private void throwItem() {
        var item = getCurrentItem();
        if (item == null) {
            return;
        }
        // The mouse is projected 62 units in front of the camera, then z is set to 10, the plane
        // updateControls keeps the player on. The item starts 1 unit above the player and leaves
        // its slot before the throw.
        var mouse = Camera.allCameras[0].ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 62f));
        mouse.z = 10f;
        item.transform.position = transform.position + Vector3.up * 1f;
        item.setSlot(null);
        item.throwAt(mouse);
    }

    /// <summary>
    /// Throwables leave 2 units above the player and get their throwing flag set. Any other item
    /// offers the use to each property in turn, and the first handleUse returning true ends the
    /// search.
    /// </summary>
    private void useItem() {
        var item = getCurrentItem();
        if (item == null) {
            return;
        }
        if (item.hasProperty("Throwable")) {
            var mouse = Camera.allCameras[0].ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 62f));
            mouse.z = 10f;
            item.transform.position = transform.position + Vector3.up * 2f;
            item.setSlot(null);
            item.throwAt(mouse);
            var property = item.getProperty("Throwable") as ItemPropertyThrowable;
            property.throwing = true;
        }
        else {
            foreach (var property in item.properties) {
                if (property.handleUse()) {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns the item of the first selected inventory slot. The result is null when no slot is
    /// selected or the selected slot is empty.
    /// </summary>
    public Item getCurrentItem() {
        foreach (var inventory in Inventory.all) {
            if (inventory.selected) {
                return inventory.item;
            }
        }
        return null;
    }

    public void updateSecret() {
        // Any "secret" object containing the player's position triggers the sound. secretPlayed
        // limits it to once until the next level load.
        if (Level.current.objectMap.ContainsKey("secret")) {
            foreach (LevelObject secret in Level.current.objectMap["secret"]) {
                if (secret.pointIn(current.transform.position.x, current.transform.position.y) && !secretPlayed) {
                    secretPlayed = true;
                    Audio.playSound("secret_**", current.gameObject);
                }
            }
        }
    }

    private void updateLevelSwitching() {
        // env reload
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.R)) {
            // reset level to original state: reload items, environment, redo surfaces
            foreach (var item in Tools.clone(Item.allItems)) {
                if (item.inLevel()) {
                    item.destroy();
                }
            }
            shouldClearCache = true;
            LevelHibernate.clearCache(Level.current.name);
            SwitchToLevel(Level.current.name);
        }
        // Once a swap is under way, no further switch objects are tested until Update ends the
        // swap.
        if (state == stateSwappingLevel) {
            return;
        }
        if (Level.current.objectMap.ContainsKey("levelswitch")) {
            // The loop does not stop at the first hit, so if several switches collide in one frame
            // the last one in objectMap order decides the target.
            foreach (LevelObject lobj in Level.current.objectMap["levelswitch"]) {
                lobj.displayDebugRect();
                if (lobj.horizontallyAligned()) {
                    if (lobj.collidingHorizontally(transform)) {
                        changeState(stateSwappingLevel);
                        fromLevel = Level.current.name;
                        fromPosition = getLevelSwitchPosition(lobj);
                        // Depth is recorded only for horizontal exits, the only ones that restore
                        // it on arrival. A "realposition" property forces the below-water
                        // treatment.
                        fromBelowWater = current.underWater();
                        if (lobj.properties.ContainsKey("realposition")) {
                            fromBelowWater = true;
                        }
                        fromBelowWaterHeight = current.relativeToWaterLevel();
                        // Leaving from the right half means arriving on the left ("L") side of the
                        // next level. The default target is the grid neighbour +1 in x, and the
                        // left half uses "R" and -1. An explicit "level" property overrides the
                        // neighbour.
                        if (transform.position.x > Level.current.levelMiddleX) {
                            targetLevelSide = "L";
                            if (lobj.properties.ContainsKey("level")) {
                                targetLevel = lobj.properties["level"];
                            }
                            else {
                                targetLevel = GameInterface.modifyLevel(Level.current.name, 1, 0);
                            }
                        }
                        else {
                            targetLevelSide = "R";
                            if (lobj.properties.ContainsKey("level")) {
                                targetLevel = lobj.properties["level"];
                            }
                            else {
                                targetLevel = GameInterface.modifyLevel(Level.current.name, -1, 0);
                            }
                        }
                        fromLevelSwitchLevel = string.Empty;
                        if (lobj.properties.ContainsKey("level")) {
                            fromLevelSwitchLevel = lobj.properties["level"];
                        }
                    }
                }
                else if (lobj.collidingVertically(transform)) {
                    changeState(stateSwappingLevel);
                    fromLevel = Level.current.name;
                    fromPosition = getLevelSwitchPosition(lobj);
                    if (transform.position.y < Level.current.levelMiddleY) {
                        targetLevelSide = "T";
                        if (lobj.properties.ContainsKey("level")) {
                            targetLevel = lobj.properties["level"];
                        }
                        else {
                            targetLevel = GameInterface.modifyLevel(Level.current.name, 0, -1);
                        }
                    }
                    else {
                        targetLevelSide = "B";
                        if (lobj.properties.ContainsKey("level")) {
                            targetLevel = lobj.properties["level"];
                        }
                        else {
                            targetLevel = GameInterface.modifyLevel(Level.current.name, 0, 1);
                        }
                    }
                    fromLevelSwitchLevel = string.Empty;
                    if (lobj.properties.ContainsKey("level")) {
                        fromLevelSwitchLevel = lobj.properties["level"];
                    }
                }
            }
        }
    }

    /// <summary>
    /// gets the relative position (as a string) of the level switch
    /// </summary>
    /// <param name="lobj"></param>
    /// <returns></returns>
    public string getLevelSwitchPosition(LevelObject lobj) {
        // Looks for another switch with the same alignment, the same map side and the same "level"
        // property, and describes this switch relative to it. For a horizontal pair at y 10 and
        // 30, the one at 10 gets "top". The result is empty if no partner exists, and the first
        // partner found decides.
        foreach (LevelObject lobj2 in Level.current.objectMap["levelswitch"]) {
            if (lobj2.horizontallyAligned() == lobj.horizontallyAligned() && lobj2 != lobj && lobj2.getMapSide() == lobj.getMapSide()) {
                // we're only testing ones which use the same level id (the level they're guiding you from)
                string level = !lobj.properties.ContainsKey("level") ? string.Empty : lobj.properties["level"];
                string level2 = !lobj2.properties.ContainsKey("level") ? string.Empty : lobj2.properties["level"];
                if (level == level2) {
                    // we are also testing ones on the same side of the map
                    // the position is now either up top, or at the bottom
                    if (lobj.horizontallyAligned()) {
                        if (lobj.y < lobj2.y) {
                            return "top";
                        }
                        return "bottom";
                    }
                    else {
                        if (lobj.x < lobj2.x) {
                            return "left";
                        }
                        return "right";
                    }
                }
            }
        }
        return string.Empty;
    }

    private void clearCache() {
        // Sets the flag that the next SwitchToLevel reads.
        shouldClearCache = true;
    }

    // switch to level
    public void SwitchToLevel(string level) {
        // Reset before the existence check, so even a call for a level that does not exist
        // restarts the count.
        lastSwitchedLevels = 0;
        // An active mod may substitute the map that is actually built. The existence check and
        // initMap use the substitute, while Level.current.name, GameInterface and the hibernation
        // key keep the requested name.
        var overridden = level;
        if (PlayerState.playerState != null) {
            overridden = PlayerState.playerState.currentMod.overrideLevel(level);
        }
        // An unknown level leaves everything as it was. In the swap path the player is then placed
        // using the current level's switches.
        if (!BlockBehaviour.levelExists(overridden)) {
            return;
        }
        secretPlayed = false;
        GameInterface.current.level = level;
        // The outgoing level is hibernated under its name so returning restores it. A cache clear
        // instead replaces the whole hibernation dictionary, which also drops the outgoing level.
        if (Level.current != null) {
            if (shouldClearCache) {
                LevelHibernate.levels = new Dictionary<string, LevelHibernate>();
            }
            else {
                LevelHibernate.hibernateLevel(Level.current.name, false);
            }
        }
        if (Level.current != null) {
            Level.destroyCurrent();
        }
        Level.current = new Level();
        Level.current.name = level;
        BlockBehaviour.initMap(overridden);
        // Normal loads move the player to startLocation and set scale 2.1. A cache-clearing reload
        // leaves the player where it is.
        if (!shouldClearCache) { // if we clear the cache, we also want to stay in the middle
            transform.position = startLocation;
            transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
        }
        // Old contacts are dropped with the old level.
        collisions = new Dictionary<string, Collision>();
        // Setup runs before unhibernate, so saved state is applied on top of the freshly built
        // level. The cache flag is cleared only after the whole load.
        Level.current.setup();
        LevelHibernate.unhibernateLevel(Level.current.name);
        shouldClearCache = false;
    }

    // get damage
    public float getDamage() {
        // Total of every damage property's severity. dead() compares it with 100 and damaged()
        // with 30; for example, severities 60 and 45 give 105, which counts as dead.
        float amt = 0;
        foreach (var property in item.properties) {
            if (property is ItemPropertyDamage) {
                var prop = (ItemPropertyDamage)property;
                amt += prop.severity;
            }
        }
        return amt;
    }

    private bool isSwimming() {
        return state == stateSwimming || state == stateTreadWater;
    }

    public void loadState() {
        PlayerState.applyPlayerState();
    }

    public void showHousing() {
        MainMenu.inMainMenu = false;
        // The level name is built from the context, for example "mainmenu" gives
        // "mainmenu-050-005".
        SwitchToLevel(MainMenu.gameContext + "-050-005");
    }

    public void showRandomIntro() {
        MainMenu.inMainMenu = false;
        // Advances the level clock by 0.5 before loading, then starts the intro fade at full.
        Level.ticks += 0.5f;
        SwitchToLevel(MainMenu.gameContext + "-050-005");
        var modifier = CameraControl.current.getModifier("introfade");
        modifier.fade = 1f;
    }

    public void showIntro() {
        MainMenu.inMainMenu = false;
        // Loads a fixed level and places the player, then builds a small raft. Two planks, flipped
        // 180 degrees about z at x 75 and 79, are joined by an anchor link at x 77. The link uses
        // construction joints with the motor on and stopFloat off, and is made non-kinematic.
        SwitchToLevel("islanda-049-005");
        transform.position = new Vector3(75.4665f, 63.44729f, 10f);
        var board1 = Item.CreateItem("plank_4", 79f, 62f);
        board1.transform.eulerAngles = new Vector3(0f, 0f, 180f);
        var board2 = Item.CreateItem("plank_4", 75f, 62f);
        board2.transform.eulerAngles = new Vector3(0f, 0f, 180f);
        var linkItem = Item.CreateItem("anchor_link", 77f, 62f);
        linkItem.gameObject.transform.eulerAngles = Vector3.zero;
        var newJointDefinition = new ConstructionJointDefinition();
        newJointDefinition.stopFloat = false;
        newJointDefinition.motor = true;
        linkItem.getConstructionJoint().setAttachedTo(board1, true, newJointDefinition);
        linkItem.getConstructionJoint().setAttachedTo(board2, true, newJointDefinition);
        linkItem.definition.kinematic = false;
        // The storm is held by setting the weather controller's next switch to 10000. Level.ticks
        // is set to 0.3, and the intro fade starts at full with a bloom flash.
        Level.current.setWeather(new LevelWeatherStormy());
        LevelWeatherController.nextSwitch = 10000;
        Level.ticks = 0.3f;
        var modifier = CameraControl.current.getModifier("introfade");
        modifier.fade = 1f;
        modifier.flashBloom = 3f;
        // Thirst starts at 80 percent of capacity, 16000 with the capacity set in Start.
        thirst.thirst = thirst.capacity * 0.8f;
        // The intro track ignores game volume, which is then set to 0 with introVolumeFade on.
        var channel = Audio.playSound("intro", AudioListenerUpdator.current.gameObject);
        channel.source.minDistance = 10f;
        channel.ignoreGameVolume = true;
        Audio.gameVolume = 0f;
        Audio.introVolumeFade = 1;
    }

    public bool dead() {
        var damage = getDamage();
        return damage > 100;
    }

    /// <summary>
    /// True on the frame F4 or Q is pressed while a modifier from option() is held; Update then
    /// quits.
    /// </summary>
    public bool altF4() {
        return option() && (Input.GetKeyDown(KeyCode.F4) || Input.GetKeyDown(KeyCode.Q));
    }

    public bool option() {
        // Any of: either Command key, left Alt, or either Windows key.
        return Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.LeftWindows) || Input.GetKey(KeyCode.RightWindows);
    }

    // Update is called once per frame
    // update
    private void Update() {
        // Frames since the last SwitchToLevel call.
        lastSwitchedLevels++;
        if (altF4()) {
            Application.Quit();
        }

        // An active mod gets its update before the player's own logic.
        if (PlayerState.playerState != null) {
            PlayerState.playerState.currentMod.update();
        }
        // Runs before the rest of the frame, so a player outside the bounds is respawned at
        // startLocation first.
        updateOutOfBounds();
        ItemLayerHelper.staticUpdate();
        // The animal size on the "Animal" property is reset to the player size every frame.
        var animalProperty = item.getProperty("Animal") as ItemPropertyAnimal;
        animalProperty.environment.animalSize = AnimalBehaviourEnvironment.sizePlayer;
        // Light sits 5 units toward the camera and 2 up from the player. Intensity is 4 times
        // lightLevel plus each held-item property's extraPlayerLight, and it is forced to 0 during
        // crafting.
        playerLight.transform.position = transform.position;
        playerLight.transform.position += Vector3.back * 5f + Vector3.up * 2f;
        playerLight.light.intensity = lightLevel * 4f;
        playerLight.light.range = 7f;
        if (getCurrentItem() != null) {
            var extraLight = 0f;
            foreach (var property in getCurrentItem().properties) {
                extraLight += property.extraPlayerLight();
            }
            playerLight.light.intensity += extraLight;
        }
        if (CraftingScreen.current != null) {
            playerLight.light.intensity = 0f;
        }
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.P)) {
            Debug.Break();
        }
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.I)) {
            var count = 0;
            Debug.Log("*****");
            foreach (var listedItem in Item.allItems) {
                count++;
                Debug.Log(listedItem.name);
            }
            Debug.Log("Total item count: " + count);
        }
        CraftingScreen.lastInCraftingScreen++;
        // Counts consecutive frames with more than a quarter of the body submerged. Jumping out of
        // water needs more than 20 of these.
        if (underWaterAmount() > 0.25f) {
            underwaterTime++;
        }
        else {
            underwaterTime = 0;
        }
        // The swim loop sound plays exactly while the state is swimming or treading.
        Audio.setSoundPlaying("player_swim_**", gameObject, isSwimming());
        IconManager.current.update();
        ColorCorrection.current.update();
        // forcefully respawn on development key
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.F12)) {
            if (state == stateDead) {
                state = stateNormal;
            }
            foreach (var property in Tools.clone(item.properties)) {
                if (property is ItemPropertyDamage) {
                    property._shouldRemove = true;
                }
            }
        }
        // Death is rechecked every frame from total damage. The sound plays only on the
        // transition, and the state is set directly, so stateTicks keeps counting.
        if (dead()) {
            if (state != stateDead) {
                Audio.playSound("player_die_**", gameObject);
            }
            state = stateDead;
        }
        // Losing control frees rotation and spins the body with torque fallingRotation × amount ×
        // 500. The amount grows 0.002 per frame; after 50 frames it is 0.1, so each torque axis
        // gets up to 50. Regaining control freezes rotation and resets the amount.
        if (fallingOutOfControl) {
            rigidbody.AddTorque(fallingRotation * fallingOutOfControlAmount * 500);
            rigidbody.constraints = RigidbodyConstraints.None;
            fallingOutOfControlAmount += 0.002f;
        }
        else {
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            fallingRotation = new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
            fallingOutOfControlAmount = 0;
        }
        lastVelocity = rigidbody.velocity;
        var txt = (TextMesh)textObject.GetComponent("TextMesh");
        txt.text = currentAnim;
        // Incremented before updateControls runs, so a state entered by changeState during
        // controls reads 1 on the next frame.
        stateTicks++;
        Audio.update();
        Particles.update();
        // lastStandingOnGround counts airborne frames, and standingOnGroundCount counts grounded
        // ones. The last grounded position is kept.
        if (!standingOnGround()) {
            lastStandingOnGround++;
            standingOnGroundCount = 0;
        }
        else {
            lastStandingOnGroundPosition = transform.position;
            lastStandingOnGround = 0;
            standingOnGroundCount++;
        }
        // Being more than 10 percent submerged counts as grounded for these counters, so the
        // 8-frame jump window stays open in water.
        if (underWaterAmount() > 0.1f) {
            lastStandingOnGround = 0;
            standingOnGroundCount++;
        }
        // Bubbles use the level's flat waterLevel, not WaterController's per-x level.
        Particles.setParticlesAttached("BubbleParticles", gameObject, transform.position.y < Level.current.waterLevel);
        // Swap out: the fade value rises with stateTicks / fadeLength. After 50 ticks the target
        // level loads and the fade-in state begins.
        if (state == stateSwappingLevel) {
            CameraControl.current.setFade("swaplevel", stateTicks / (float)fadeLength);
            if (stateTicks > 50) {
                changeState(stateFadeLevelIn);
                SwitchToLevel(targetLevel);
                var target = transform.position;
                LevelObject collideWith = null;
                // Finds the arrival switch. Its "level" must equal the level just left, or both
                // switches must have no "level". It must also be on the recorded side and have the
                // same relative position string. The last match wins; without one, the player
                // stays where SwitchToLevel put it.
                foreach (LevelObject lobj in Level.current.objectMap["levelswitch"]) {
                    var level = string.Empty;
                    if (lobj.properties.ContainsKey("level")) {
                        level = lobj.properties["level"];
                    }
                    if (level == fromLevel || (fromLevelSwitchLevel == string.Empty && level == string.Empty)) {
                        if (targetLevelSide == lobj.levelSide() && getLevelSwitchPosition(lobj) == fromPosition) {
                            // start at the x and middle y of the object
                            collideWith = lobj;
                            // The target starts at the switch's x and vertical middle, then moves
                            // to 1 unit inside the arrival edge. For example, an "L" arrival puts
                            // x at levelMinX + 1.
                            target.x = lobj.x;
                            target.y = lobj.y + (lobj.height / 2);
                            // move the target away from the level switch
                            if (targetLevelSide == "L") {
                                target.x = Level.current.levelMinX + 1;
                            }
                            else if (targetLevelSide == "R") {
                                target.x = Level.current.levelMaxX - 1;
                            }
                            else if (targetLevelSide == "T") {
                                target.y = Level.current.levelMaxY - 1;
                            }
                            else if (targetLevelSide == "B") {
                                target.y = Level.current.levelMinY + 1;
                            }
                            else {
                                Debug.Log("PROBLEM WITH LEVEL SWITCH");
                            }
                        }
                    }
                }
                // Velocity is cleared so momentum from the old level does not carry over.
                transform.rigidbody.velocity = Vector3.zero;
                transform.position = target;
                // Side arrivals drop the player onto the ground, then restore the depth below
                // water when leaving from below water. The height is then clamped to 1 unit inside
                // the switch's span; a switch at y 20 with height 10 allows y from 21 to 29.
                if (targetLevelSide == "L" || targetLevelSide == "R") { // we should also go up and down a bit
                    pushDownOntoGround();
                    if (fromBelowWater) {
                        transform.position += Vector3.up * (fromBelowWaterHeight - relativeToWaterLevel());
                    }
                    var clampY = transform.position;
                    if (collideWith != null) {
                        if (clampY.y > collideWith.y + collideWith.height - 1) {
                            clampY.y = (collideWith.y + collideWith.height - 1);
                        }
                        if (clampY.y < collideWith.y + 1) {
                            clampY.y = (collideWith.y + 1);
                        }
                        transform.position = clampY;
                    }
                }
                // The camera snaps to the new spot before the player state is saved.
                resetCamera();
                PlayerState.savePlayerState();
            }
        }
        else if (state == stateFadeLevelIn) {
            // Swap in: the fade runs from 1 down to 0 over fadeLength ticks. Control returns after
            // 50 ticks.
            CameraControl.current.setFade("swaplevel", 1 - (stateTicks / (float)fadeLength));
            if (stateTicks > 50) {
                changeState(stateNormal);
            }
        }
        else {
            if (!MainMenu.inMainMenu) {
                // In all other states the swap fade is held at 0, except in the main menu.
                CameraControl.current.setFade("swaplevel", 0);
            }
        }
        // speed up time dev code
        if (KeyboardTools.GetDeveloperKey(KeyCode.T) || fastForwarding) {
            Time.timeScale = 5f;
            transform.position = fastForwardPosition;
            rigidbody.velocity = Vector3.zero;
            fastForwarding = false;
        }
        else {
            Time.timeScale = 1f;
            fastForwardPosition = transform.position;
        }
        Level.current.update(Mathf.Pow(Time.timeScale, 2));
        // weather changing code
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.O)) {
            Level.current.setWeather(new LevelWeatherRain());
        }
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.P)) {
            Level.current.setWeather(null);
        }
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.I)) {
            Level.current.setWeather(new LevelWeatherStormy());
        }
        if (KeyboardTools.GetDeveloperKeyDown(KeyCode.U)) {
            Level.current.setWeather(new LevelWeatherHail());
        }
        // level switching
        updateLevelSwitching();
        updateSecret();
        CraftingScreen.Update();
        updateControls();
        updateAnimations();
        // Run dust shows while walking on the ground. Only the land emitter runs above the level's
        // waterLevel and only the underwater one below it.
        var runParticles = transform.Find("RunParticles").gameObject;
        var runUnderwaterParticles = transform.Find("RunUnderwaterParticles").gameObject;
        var particles = (ParticleEmitter)transform.Find("RunParticles").GetComponent("ParticleEmitter");
        var particlesUnderwater = (ParticleEmitter)transform.Find("RunUnderwaterParticles").GetComponent("ParticleEmitter");
        GameObjectTools.setParticleColor(runParticles, LevelLighting.fogColor);
        GameObjectTools.setParticleColor(runUnderwaterParticles, LevelLighting.fogColor);
        particles.emit = walking && standingOnGround();
        particlesUnderwater.emit = walking && standingOnGround();
        if (transform.position.y > Level.current.waterLevel) {
            particlesUnderwater.emit = false;
        }
        else {
            particles.emit = false;
        }
        updateHanging();
        deadPrompt.update();
    }

    // update controls
    public void updateControls() {
        // In the main menu no input is read and ticks and lastJump stay frozen.
        if (MainMenu.inMainMenu) {
            return;
        }
        ticks++;
        lastJump++;
        // Crawling and the collider shape update before item use and jumping.
        updateCrawling();
        updateItemUsage();
        if (canMove(0)) {
            // A jump needs no impact animation, upward speed below 10 and the jump key. On land,
            // the player must have been grounded within the last 8 frames. In water, it must be
            // swimming, less than half submerged, and submerged more than 20 frames. At least 6
            // ticks must separate jumps.
            if (canJump() && jumpButton()) {
                var nearSurface = isSwimming() && underWaterAmount() < 0.5f && underwaterTime > 20;
                if ((!isSwimming() && standingOnGroundForJumping()) || nearSurface) {
                    if (lastJump > 5) {
                        doJump();
                    }
                }
            }
        }
        // Holding W while rising spends jumpBoost for extra lift.
        if (jumping && MappedInput.GetKey(KeyCode.W)) {
            var velocity = rigidbody.velocity;
            if (velocity.y > 0f && jumpBoost > 0) {
                jumpBoost--;
                rigidbody.AddForce(new Vector3(0f, 1f, 0f), ForceMode.VelocityChange);
            }
        }
        // Jumping ends only after 5 ticks, so the ground still under the feet on takeoff does not
        // cancel it.
        if (jumping && lastJump > 5 && standingOnGround()) {
            jumping = false;
        }
        walking = false;
        // In these states the body yaw is set straight from rotation. Swimming states orient the
        // body in updateSwimming instead.
        if (state == stateNormal || state == stateCrawling || state == stateUsingItem || state == stateSwappingLevel || state == stateFadeLevelIn || state == stateHanging) {
            if (!fallingOutOfControl) {
                transform.eulerAngles = new Vector3(0f, rotation, 0f);
            }
        }
        if (CraftingScreen.containsItem(item)) {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        // Yaw eases 20 degrees per call toward ±60, or ±90 with a rifle or swingable item; facing
        // right heads to negative. For example, turning left from -60 reaches 60 in six calls:
        // -40, -20, 0, 20, 40, 60.
        var normalRotation = 60f;
        if (getCurrentItem() != null) {
            if (getCurrentItem().hasProperty("Rifle") || getCurrentItem().hasProperty("Swingable")) {
                normalRotation = 90f;
            }
        }
        if (direction == -1) {
            rotation += 20f;
            if (rotation > normalRotation) {
                rotation = normalRotation;
            }
        }
        else {
            rotation -= 20f;
            if (rotation < -normalRotation) {
                rotation = -normalRotation;
            }
        }
        collider.transform.rotation = transform.rotation;
        // Horizontal and vertical intent are rebuilt from the keys on every call.
        lastDirection = Vector3.zero;
        startMovement();
        // canMove gets the key direction so falling into a wall on that side blocks movement.
        if (canMove(movementKeyDirection())) {
            // D is checked first, and the walking test stops A from also applying in the same
            // call.
            if (!haltMovement && movementKeyDirection() == 1) {
                direction = 1;
                lastDirection.x = direction;
                doMovement();
                walking = true;
            }
            if (!walking && !haltMovement && movementKeyDirection() == -1) {
                direction = -1;
                lastDirection.x = direction;
                doMovement();
                walking = true;
            }
            if (state == stateSwimming || state == stateTreadWater) {
                if (MappedInput.GetKey(KeyCode.W)) {
                    swim(1);
                }
                else if (MappedInput.GetKey(KeyCode.S)) {
                    swim(-1);
                }
            }
        }
        // Velocity is applied from this call's intent, then the water state and orientation are
        // updated.
        finaliseMovement();
        updateSwimming();
        // runProgress counts upright, non-limping walking frames. It is incremented after
        // finaliseMovement, so the 1.3 run boost starts on the second walking frame.
        if (walking && state != stateCrawling && !limping()) {
            runProgress++;
        }
        else {
            runProgress = 0;
        }
        // stillProgress falls 5 per walking frame and rises 1 per idle frame, within [-100, 300].
        // A construction screen forces 300. At 300 the camera pulls back to z -55.
        if (walking) {
            stillProgress -= 5;
        }
        else {
            stillProgress++;
        }
        stillProgress = Tools.lockInt(stillProgress, -100, 300);
        if (ConstructionScreen.current != null) {
            stillProgress = 300;
        }
        // A footstep plays every 20 ticks while walking on ground, with the sound name built from
        // the ground object's material.
        if (standingOnGround() && walking && ticks % 20 == 0) {
            Audio.playSound("player_footstep" + Misc.getMaterial(standingOnGameObject) + "_**", gameObject);
        }
        // Idle on the ground, horizontal velocity is damped so the player stops.
        if (standingOnGround() && !walking) {
            GameObjectTools.dampenVelocityX(gameObject, 0.6f);
        }
        if (ModificationScreen.current == null) {
            // The player is locked to the z = 10 plane except in the modification screen.
            transform.position = new Vector3(transform.position.x, transform.position.y, 10f);
        }
    }

    public void doJump() {
        doJump(14f);
    }

    /// <summary>
    /// A grace window of 8 frames: the player can still jump shortly after leaving the ground.
    /// </summary>
    public bool standingOnGroundForJumping() {
        // this needs to be a little above the humble fixedupdate interval of 0.02f
        return lastStandingOnGround < 8;
    }

    public void doJump(float force) {
        // Random.Range with ints excludes the maximum, so sounds 0 to 4 are chosen.
        Audio.playSound("player_jump_0" + UnityEngine.Random.Range(0, 5), gameObject);
        forceJump = 1;
        var sidewaysVelocity = 0f;
        // Holding A or D adds 8 units of sideways velocity in the facing direction. VelocityChange
        // makes both components independent of mass.
        if (MappedInput.GetKey(KeyCode.A) || MappedInput.GetKey(KeyCode.D)) {
            sidewaysVelocity = direction * 8;
        }
        rigidbody.AddForce(new Vector3(sidewaysVelocity, force, 0f), ForceMode.VelocityChange);
        // Setting 10 closes the 8-frame grace window at once, so a second jump needs ground
        // contact again.
        lastStandingOnGround = 10;
        lastJump = 0;
        jumping = true;
        jumpBoost = 10;
    }

    public void resetCamera() {
        // Snaps the world camera to the player (1.2 left, 2 below) and then runs the normal
        // tracking, skipping the smoothing lag.
        var camera = Camera.allCameras[0];
        Vector3 target = new Vector3(transform.position.x - 1.2f, transform.position.y - 2f, camera.transform.position.z);
        camera.transform.position = target;
        updateCamera();
    }

    // update camera
    public void updateCamera() {
        var camera = Camera.allCameras[0];
        // Horizontal tracking is immediate. Vertically, each call moves 10 percent toward 2 below
        // the player; camera y 10 with the player at 22 gives 10*0.9 + 20*0.1 = 11.
        Vector3 target = new Vector3(transform.position.x - 1.2f, camera.transform.position.y, camera.transform.position.z);
        var angleX = -3.399994f;
        var angleY = 1.03f;
        if (!MainMenu.inMainMenu) {
            // Yaw angleY grows from 0 to 2 degrees as the camera moves right. With cameraMaxX 100,
            // levelMinX 0 and the camera at 50, the value is 2 - 2*50/100 = 1.
            angleY = 2 * (Level.current.cameraMaxX - camera.transform.position.x) / (Level.current.cameraMaxX - Level.current.levelMinX);
            angleY = 2 - angleY;
        }
        target.y = target.y * 0.9f + (transform.position.y - 2) * 0.1f;
        // The position is kept within the level's camera bounds, with 0.5 margin horizontally.
        if (target.x < Level.current.cameraMinX + 0.5f) {
            target.x = Level.current.cameraMinX + 0.5f;
        }
        if (target.x > Level.current.cameraMaxX - 0.5f) {
            target.x = Level.current.cameraMaxX - 0.5f;
        }
        if (target.y < Level.current.cameraMinY) {
            target.y = Level.current.cameraMinY;
        }
        if (target.y > Level.current.cameraMaxY) {
            target.y = Level.current.cameraMaxY;
        }
        var angleTarget = Vector3.zero;
        // Middle-mouse look: the mouse offset from the viewport centre (-0.5 to 0.5) is scaled by
        // 25 horizontally and 50 vertically. It is limited so the looked-at point stays inside the
        // camera bounds, then tilts the view by up to 10 degrees each way.
        if (Input.GetMouseButton(2)) {
            var relative = Input.mousePosition;
            relative = Camera.allCameras[0].ScreenToViewportPoint(relative);
            relative = Tools.clampVector(relative, 0f, 1f);
            relative -= new Vector3(0.5f, 0.5f, 0);
            var maxLengthX = 25f;
            var maxLengthY = 50f;
            if (target.x + relative.x * maxLengthX < Level.current.cameraMinX) {
                relative.x = (Level.current.cameraMinX - target.x) / (maxLengthX);
            }
            if (target.x + relative.x * maxLengthX > Level.current.cameraMaxX) {
                relative.x = (Level.current.cameraMaxX - target.x) / (maxLengthX);
            }
            if (target.y + relative.y * maxLengthY < Level.current.cameraMinY) {
                relative.y = (Level.current.cameraMinY - target.y) / (maxLengthY);
            }
            if (target.y + relative.y * maxLengthY > Level.current.cameraMaxY) {
                relative.y = (Level.current.cameraMaxY - target.y) / (maxLengthY);
            }
            angleTarget = new Vector3(angleX - (relative.y) * 20, angleY + (relative.x) * 20, 0f);
            lastTarget = angleTarget;
        }
        else { // smooth the movement of the local angle, with lerp backup
            // Without look input the default angles apply, except during a construction screen,
            // where the last target holds.
            if (ConstructionScreen.current == null) {
                angleTarget = new Vector3(angleX, angleY, 0);
                lastTarget = angleTarget;
            }
            else {
                angleTarget = lastTarget;
            }
        }
        // The euler target is set only to read it back as a quaternion. The camera then turns 15
        // percent of the way per call, or snaps while a fade runs.
        var slerpFrom = camera.transform.rotation;
        camera.transform.eulerAngles = angleTarget;
        var slerpTo = camera.transform.rotation;
        if (CameraControl.current.isFading()) {
            slerpFrom = slerpTo;
        }
        camera.transform.rotation = Quaternion.Slerp(slerpFrom, slerpTo, 0.15f);
        if (CraftingScreen.current != null) {
            stillProgress = 0;
        }
        // Idle time pulls the camera back from z -52 by stillProgress/100; 150 idle frames give
        // -53.5. Crafting zeroes it first.
        if (stillProgress > 0) {
            target.z = -52 - ((stillProgress) / 100f);
        }
        else {
            target.z = -52;
        }
        // Both cameras share the position, and neither moves while crafting.
        if (CraftingScreen.current == null) {
            Camera.main.gameObject.transform.position = target;
            Camera.allCameras[1].transform.position = target; ;
        }
        AudioListenerUpdator.current.shift(false);
    }

    public bool overWater() {
        // Casts three rays down 100 units, 0.3 apart, starting 0.05 above the capsule's lower
        // half-height point. Any non-player hit above the water at its x returns false, so true
        // means only water lies below.
        for (int i = -1; i <= 1; i++) {
            var cap = gameObject.collider as CapsuleCollider;
            var point = transform.position + Vector3.right * i * 0.3f
            + Vector3.down * -0.05f
            + Vector3.down * (cap.height / 2);
            var distance = 100f;
            var hits = Physics.RaycastAll(point, Vector3.down, distance);
            for (int i2 = 0; i2 < hits.Length; i2++) {
                if (hits[i2].collider.gameObject != current.gameObject) {
                    if (hits[i2].point.y > WaterController.current.levelFor(hits[i2].point.x)) {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    public bool jumpButton() {
        // Treading water jumps on a held key, so a swimmer can pop out as soon as conditions
        // allow. Otherwise only a fresh press jumps.
        if (state == stateTreadWater) {
            return MappedInput.GetKey(KeyCode.W);
        }
        return MappedInput.GetKeyDown(KeyCode.W);
    }

    public bool canJump() {
        if (playerAnimation.state == PlayerAnimation.stateImpact) {
            return false;
        }
        // Vertical speed must be under 10, so a jump cannot be stacked on fast upward motion.
        if (rigidbody.velocity.y < 10f) {
            return true;
        }
        return false;
    }

    public bool canMove(int movementDirection) {
        if (state == stateHanging) {
            return false;
        }
        if (ModificationScreen.current != null) {
            return false;
        }
        // After more than 20 airborne frames, falling into something on the movement side blocks
        // control, so the player does not stick to walls.
        if (lastStandingOnGround > 20) {
            if (rigidbody.velocity.y < 0 && objectsToSide(movementDirection).Count > 0) {
                return false;
            }
        }
        return state != stateDead;
    }

    public void startMovement() {
        // Cleared at the start of every control pass, so vertical swim intent lasts only while W
        // or S is held.
        swimDirection = 0;
    }

    public void finaliseMovement() {
        // pythagoras
        var directionModifier = 1f;
        // Moving diagonally in water scales both axes by 1/√2 ≈ 0.707. Crawling multiplies by 0.2.
        // Walking adds 4 × modifier × direction until the speed reaches 8 × runSpeed.
        if (Mathf.Abs(swimDirection) > 0.5f && walking) {
            directionModifier = 1 / Mathf.Sqrt(2);
        }
        if (state == stateCrawling) {
            directionModifier *= 0.2f;
        }
        if (walking) {
            GameObjectTools.addXVelocityUntilSpeed(gameObject, directionModifier * direction * 4f, 8f * runSpeed());
        }
        // Upward swim intent is doubled, and vertical push scales with the submerged fraction. For
        // example, swimming up diagonally, fully under water: 0.707 × 2 × 2 × 1 ≈ 2.83 toward a
        // cap of 8.
        if (swimDirection != 0) {
            if (swimDirection > 0) {
                swimDirection *= 2f;
            }
            GameObjectTools.addYVelocityUntilSpeed(gameObject, directionModifier * swimDirection * 2f * underWaterAmount(), 8f);
        }
    }

    public void swim(float amount) {
        lastDirection.y = amount;
        swimDirection = amount;
    }

    public void doMovement() {

    }

    public void createJointAt(GameObject other) {
        // Only the first call does anything. It hinges the player about the x axis, anchored 1
        // unit above its origin, to the kinematic swingObject placed at the player.
        if (currentHingeJoint != null) {
            return;
        }
        gameObject.AddComponent("HingeJoint");
        var hinge = gameObject.GetComponent("HingeJoint") as HingeJoint;
        swingObject.transform.position = transform.position;
        swingObject.rigidbody.useGravity = false;
        swingObject.rigidbody.isKinematic = true;
        var box = swingObject.GetComponent("BoxCollider") as BoxCollider;
        box.enabled = false;
        hinge.axis = new Vector3(1, 0, 0);
        hinge.anchor = Vector3.up * 1f;
        hinge.connectedBody = swingObject.rigidbody;
        currentHingeJoint = hinge;
    }

    public int movementKeyDirection() {
        // D wins when both D and A are held.
        if (MappedInput.GetKey(KeyCode.D)) {
            return 1;
        }
        if (MappedInput.GetKey(KeyCode.A)) {
            return -1;
        }
        return 0;
    }

    public bool anyMovementKeyDown() {
        return MappedInput.GetKey(KeyCode.W) || MappedInput.GetKey(KeyCode.S) || MappedInput.GetKey(KeyCode.A) || MappedInput.GetKey(KeyCode.D);
    }

    public void updateSwimming() {
        // Swapping levels, climbing, hanging and dead states keep their state, drag and
        // orientation untouched here.
        if (state == stateSwappingLevel) {
            return;
        }
        if (state == stateClimbing || state == stateHanging) {
            return;
        }
        if (state == stateDead) {
            return;
        }
        if (isSwimming() && anyMovementKeyDown() && (ticks % 50) == 0) {
            Audio.playSound("player_swim_**", gameObject);
        }
        // More than 0.9 submerged means swimming, except in swamp water. Between 0.2 and 0.9 the
        // player treads when not grounded. Below 0.2, swimming ends at once but treading ends only
        // when fully out (amount 0), so a treader at 0.1 keeps treading.
        if (underWaterAmount() > 0.9f) {
            if (!Level.current.waterSwamp) {
                state = stateSwimming;
            }
        }
        else if (underWaterAmount() > 0.2f) {
            if (!standingOnGround()) {
                state = stateTreadWater;
            }
        }
        else {
            if (state == stateTreadWater && underWaterAmount() <= 0) {
                state = stateNormal;
            }
            if (state == stateSwimming) {
                state = stateNormal;
            }
        }
        // Drag rises with immersion, from 1 dry to 21 fully under. divingDrag eases it back toward
        // 1. A jump sets drag to 1 unless the player is more than half submerged, which first
        // cancels the jump.
        rigidbody.drag = 1f + (underWaterAmount() * 20f);
        if (divingDrag > 0) {
            rigidbody.drag = Interpolation.linear(rigidbody.drag, 1f, divingDrag);
        }
        if (underWaterAmount() > 0.5f) {
            jumping = false;
        }
        if (jumping) {
            rigidbody.drag = 1f;
        }
        if (state == stateSwimming || state == stateTreadWater) {
            if (swimmingDirections == null) {
                swimmingDirections = new Dictionary<string, Vector3>();
                swimmingDirections.Add("-1,0", new Vector3(290, 123, 329));
                swimmingDirections.Add("-1,-1", new Vector3(297, 245, 207));
                swimmingDirections.Add("1,-1", new Vector3(297, 71, 207));
                swimmingDirections.Add("1,0", new Vector3(290, 290, 329));
                swimmingDirections.Add("0,-1", new Vector3(293, 187, 181));
                swimmingDirections.Add("1,1", new Vector3(299, 278, 4));
                swimmingDirections.Add("-1,1", new Vector3(299, 123, 4));
                swimmingDirections.Add("0,1", new Vector3(340, 352, 10));
                swimmingDirections.Add("t-1,0", new Vector3(290, 123, 329));
                swimmingDirections.Add("t-1,-1", new Vector3(297, 245, 207));
                swimmingDirections.Add("t1,-1", new Vector3(297, 71, 207));
                swimmingDirections.Add("t1,0", new Vector3(290, 290, 329));
                swimmingDirections.Add("t0,-1", new Vector3(293, 187, 181));
                swimmingDirections.Add("t1,1", new Vector3(0, -60, 0));
                swimmingDirections.Add("t-1,1", new Vector3(0, 60, 0));
                swimmingDirections.Add("t0,1", new Vector3(340, 352, 10));
            }
            var treading = playerAnimation.state == PlayerAnimation.stateTreadWater;
            // The swimming pose is chosen by the integer key direction. For example, lastDirection
            // (1,0) reads "1,0". Treading always uses y 1 with the "t" prefix. Non-treading
            // targets get an extra 90 degrees about their own x axis, found by temporarily
            // rotating the transform. The body turns 5 percent toward it per frame.
            if (lastDirection.magnitude > 0 || treading) {
                var key = ((int)lastDirection.x).ToString() + "," + ((int)lastDirection.y).ToString();
                if (treading) {
                    key = "t" + ((int)lastDirection.x).ToString() + "," + "1";
                }
                if (swimmingDirections.ContainsKey(key)) {
                    var target = Quaternion.Euler(swimmingDirections[key]);
                    if (!treading) {
                        var original = transform.rotation;
                        transform.rotation = target;
                        transform.Rotate(new Vector3(90, 0, 0));

                        target = transform.rotation;
                        transform.rotation = original;
                    }
                    transform.rotation = Quaternion.Slerp(transform.rotation, target, 0.05f);
                }
            }
        }
    }

    public bool limping() {
        // Limping when the damage properties' limp amounts total over 30. Limping halves runSpeed
        // and stops the run boost.
        var total = 0f;
        foreach (var property in item.properties) {
            if (property is ItemPropertyDamage) {
                var prop = property as ItemPropertyDamage;
                total += prop.limpAmount();
            }
        }
        return total > 30;
    }

    public bool damaged() {
        return getDamage() > 30;
    }

    public void updateCrawling() {
        standingBelowCeiling();
        // Holding S crawls only from the normal state on the ground. Releasing it stands up only
        // when nothing is overhead.
        if (MappedInput.GetKey(KeyCode.S)) {
            if (standingOnGround() && state == stateNormal) {
                state = stateCrawling;
            }
        }
        else {
            if (state == stateCrawling && !standingBelowCeiling()) {
                state = stateNormal;
            }
        }
        updateCollider();
    }

    public void updateCollider() {
        // The capsule eases toward height 0.4 with centre y -0.25 when crawling or swimming, and
        // back to 1 and 0 otherwise, with step 0.05 passed to Interpolation.tendTowards.
        var capsule = gameObject.collider as CapsuleCollider;
        var center = capsule.center;
        if (state == stateCrawling || state == stateSwimming) {
            capsule.height = Interpolation.tendTowards(capsule.height, 0.4f, 0.05f);
            center.y = Interpolation.tendTowards(center.y, -0.25f, 0.05f);
        }
        else {
            capsule.height = Interpolation.tendTowards(capsule.height, 1f, 0.05f);
            center.y = Interpolation.tendTowards(center.y, 0f, 0.05f);
        }
        capsule.center = center;
    }

    public void pushDownOntoGround() {
        // Casts straight down from just below the centre. Each valid hit moves the player so the
        // capsule bottom rests on it, so the last valid hit in the returned array decides. With
        // height 1 and radius 0.5, the player ends 1 unit above the hit.
        var hits = Physics.RaycastAll(new Ray(transform.position + Vector3.down * 0.05f, Vector3.down));
        var capsule = (CapsuleCollider)collider;
        foreach (var hit in hits) {
            if (validPushDownToGroundHit(hit)) {
                transform.position = hit.point + Vector3.up * (capsule.height / 2f + capsule.radius);
            }
        }
    }

    public bool validPushDownToGroundHit(RaycastHit hit) {
        // Destroyed blocks and items marked to ignore player collision do not count as ground
        // here.
        if (hit.collider.gameObject.GetComponent("Block") != null) {
            var block = hit.collider.gameObject.GetComponent("Block") as Block;
            if (block.destroyed) {
                return false;
            }
        }
        if (hit.collider.gameObject.GetComponent("Item") != null) {
            var item = hit.collider.gameObject.GetComponent("Item") as Item;
            if (item.definition.ignoreCollisionWithPlayer) {
                return false;
            }
        }
        return true;
    }

    public void startHang(GameObject obj) {
        // The hanging property records the object and its Item, and joins the player's item
        // properties with the state set to hanging.
        if (propertyHanging == null) {
            propertyHanging = new ItemPropertyHanging();
            propertyHanging.obj = obj;
            propertyHanging.hangingItem = obj.GetComponent("Item") as Item;
            item.addProperty(propertyHanging);
            changeState(stateHanging);
        }
    }

    public void updateHanging() { // broken
        var distance = 1.5f;
        var box = .5f;
        var hits = Physics.RaycastAll(transform.position + Vector3.up * distance, Vector3.right * direction, box);
    }
    
    public Item nextHangingItem() {
        // Returns the rope's last link's item, or null at the end.
        var rope = hangingItem.getProperty("Rope") as ItemPropertyRope;
        if (rope.lastLink != null) {
            return rope.lastLink.item;
        }
        return null;
    }

    public void climbUpItem() {
        // Moves 0.05 along the link per call, so 20 calls climb one link. Past 1 it moves to the
        // next link at offset 0, or stays at 1 on the last link.
        hangingItemOffset += 0.05f;
        if (hangingItemOffset > 1f) {
            var rope = hangingItem.getProperty("Rope") as ItemPropertyRope;
            if (rope.lastLink != null) {
                hangingItem = rope.lastLink.item;
                hangingItemOffset = 0f;
            }
            else {
                hangingItemOffset = 1f;
            }
        }
    }

    public void climbUpWall() {
        // Rises 0.05 per call. Once more than 0.5 above the current block, it moves to the block
        // in the next row if one exists. The map is row-major: with width 100, block (5,7) looks
        // up index 8*100+5 = 805.
        hangingTarget += Vector3.up * 0.05f;
        if (hangingTarget.y - 0.5f > hangingBlock.transform.position.y) {
            var X = hangingBlock.x;
            var Y = hangingBlock.y + 1;
            if (Level.current.blockMap.blocks[Y * Level.current.blockMap.width + X] != null) {
                hangingBlock = Level.current.blockMap.blocks[Y * Level.current.blockMap.width + X];
                climbingTargetY++;
            }
        }
    }

    public bool standingBelowCeiling() {
        // Three rays 0.6 apart cast 1.8 up from near the collider centre. Any collider other than
        // the player counts as a ceiling, without the ground filter.
        for (int i = -1; i <= 1; i++) {
            var cap = gameObject.collider as CapsuleCollider;
            var point = transform.position + Vector3.right * i * 0.6f
                + Vector3.down * -0.05f;
            point += cap.center + Vector3.down * 0.2f;
            var distance = 1.8f;
            var hits = Physics.RaycastAll(point, Vector3.up, distance);
            Debug.DrawLine(point, point + Vector3.up * distance);
            for (int i2 = 0; i2 < hits.Length; i2++) {
                if (hits[i2].collider.gameObject != current.gameObject) {
                    return true;
                }
            }
        }
        return false;
    }

    public bool validForStandingOnGround(GameObject gobj) {
        // An object counts as ground if any ancestor counts. Otherwise the player itself never
        // counts, any Block does, and an Item does unless it ignores player collision.
        if (gobj.transform.parent != null && validForStandingOnGround(gobj.transform.parent.gameObject)) {
            return true;
        }
        if (gameObject == gobj) {
            return false;
        }
        if (gobj.GetComponent("Block") != null) {
            return true;
        }
        var item = gobj.GetComponent("Item") as Item;
        if ((item != null) && (!item.ignorePlayerCollision())) {
            return true;
        }
        return false;
    }

    public List<GameObject> objectsToSide(float side) {
        // Three rays at heights -1, 0 and +1 reach 0.8 to the given side. An object hit by several
        // rays appears several times.
        var list = new List<GameObject>();
        for (int i = -1; i <= 1; i++) {
            var point = transform.position + Vector3.up * i;
            var distance = 0.8f;
            var hits = Physics.RaycastAll(point, Vector3.right * side, distance);
            for (int i2 = 0; i2 < hits.Length; i2++) {
                if (validForStandingOnGround(hits[i2].collider.gameObject)) {
                    list.Add(hits[i2].collider.gameObject);
                }
            }
        }
        return list;
    }

    public int pointsInFrontCount() {
        // A 3×3 grid of points, 1 unit apart and centred 1 above the player, each cast 2.5 along
        // Vector3.back. The count is how many points hit valid ground, from 0 to 9.
        var count = 0;
        for (int i = -1; i <= 1; i++) {
            for (int i2 = -1; i2 <= 1; i2++) {
                var point = transform.position + Vector3.up + Vector3.up * i2 + Vector3.right * i;
                var distance = 2.5f;
                var hits = Physics.RaycastAll(point, Vector3.back, distance);
                foreach (var hit in hits) {
                    if (validForStandingOnGround(hit.collider.gameObject)) {
                        count++;
                        break;
                    }
                }
            }
        }
        return count;
    }

    public List<GameObject> objectsInFront() {
        // Same grid as pointsInFrontCount, but it collects every valid hit, so duplicates are
        // possible.
        var list = new List<GameObject>();
        for (int i = -1; i <= 1; i++) {
            for (int i2 = -1; i2 <= 1; i2++) {
                var point = transform.position + Vector3.up + Vector3.up * i2 + Vector3.right * i;
                var distance = 2.5f;
                var hits = Physics.RaycastAll(point, Vector3.back, distance);
                foreach (var hit in hits) {
                    if (validForStandingOnGround(hit.collider.gameObject)) {
                        list.Add(hit.collider.gameObject);
                    }
                }
            }
        }
        return list;
    }

    public bool standingOnGround() {
        // Three rays 0.199 apart cast down 0.8 from near the capsule bottom. The first valid hit
        // is stored for footstep material. The value is recomputed on every call, several times
        // per frame.
        standingOnGameObject = null;
        for (int i = -1; i <= 1; i++) {
            var cap = gameObject.collider as CapsuleCollider;
            var point = transform.position + Vector3.right * i * 0.199f
                + Vector3.down * -0.05f
                + Vector3.down * (cap.height / 2);
            var distance = 0.8f;
            var hits = Physics.RaycastAll(point, Vector3.down, distance);
            for (int i2 = 0; i2 < hits.Length; i2++) {
                if (validForStandingOnGround(hits[i2].collider.gameObject)) {
                    standingOnGameObject = hits[i2].collider.gameObject;
                    return true;
                }
            }
        }
        return false;
    }

    public void updateAnimations() {
        playerAnimation.update();
    }

    public float runSpeed() {
        // The held item's carry speed, crawling and limping each multiply the speed, and running
        // adds 1.3. For example, carrySpeed 0.8 while crawling and running gives 1.3 × 0.8 × 0.5 =
        // 0.52.
        var carryAmount = 1f;
        if (getCurrentItem() != null) {
            carryAmount *= getCurrentItem().definition.carrySpeed;
        }
        if (state == stateCrawling) {
            carryAmount *= 0.5f;
        }
        if (limping()) {
            carryAmount *= 0.5f;
        }
        if (runProgress > 0) {
            return 1.3f * carryAmount;
        }
        return 1f * carryAmount;
    }

    public Vector3 getScreenPosition() {
        var camera = Camera.allCameras[0];
        return camera.WorldToScreenPoint(transform.position);
    }

    // late update
    public void LateUpdate() {
        // These global updates run before the crafting check, so they continue while crafting.
        AudioListenerUpdator.current.shift(false);
        if (CraftingScreen.containsItem(item)) {
            positionInCraftingScreen();
        }
        GameManager.update();
        Item.staticallyDetermineMouseOver();
        Level.current.waterController.update();
        if (CraftingScreen.current != null) {
            return;
        }
        // While idle in the normal state, the player turns to face the mouse side.
        if (faceMouse) {
            if (state == stateNormal) {
                if (movementKeyDirection() == 0) {
                    direction = (Input.mousePosition.x > getScreenPosition().x) ? 1 : -1;
                }
            }
        }
        if (!faceMouse) {
            return;
        }
        var camera = Camera.allCameras[0];
        var mouse = Input.mousePosition;
        // The mouse is projected onto the player's z = 10 plane, made relative to 1.8 above the
        // player, and mirrored when facing left.
        mouse.z = -camera.transform.position.z + 10f;
        var relative = camera.ScreenToWorldPoint(mouse);
        relative -= transform.position;
        relative -= Vector3.up * 1.8f;
        if (direction == -1) {
            relative.x = -relative.x;
        }
        // Converts the mouse offset to a pitch: straight ahead gives 0, straight up -90, straight
        // down +90, then clamped to ±45.
        var degrees = Mathf.Atan2(Mathf.Abs(relative.x), relative.y) * 180f / Mathf.PI - 90f;
        if (degrees < -45f) {
            degrees = -45f;
        }
        if (degrees > 45f) {
            degrees = 45f;
        }
        // Aim values and spine bending update only while standing idle in the normal state.
        if (walking || state != stateNormal) {
            return;
        }
        // The pitch is shifted by 7 degrees before building the aim vector and angle. For left
        // facing, the two negations mirror the vector horizontally.
        var newDeg = degrees;
        newDeg -= 7f;
        aimingVector = Quaternion.Euler(0, 0, -newDeg) * Vector3.right;
        aimingAngle = -newDeg + 180;
        if (direction < 0) {
            aimingVector = -aimingVector;
            aimingVector.y = -aimingVector.y;
        }
        // LateUpdate runs after animation, so the bend sits on top of the animated pose. Each of
        // the three spine joints takes a third of the pitch, and they add up to the full angle.
        var spine1 = GameObject.Find("C:Jnt_Spine1");
        var spine2 = GameObject.Find("C:Jnt_Spine2");
        var spine3 = GameObject.Find("C:Jnt_Spine3");
        spine1.transform.Rotate(new Vector3(degrees / 3, 0, 0));
        spine2.transform.Rotate(new Vector3(degrees / 3, 0, 0));
        spine3.transform.Rotate(new Vector3(degrees / 3, 0, 0));
        oldRotation = spine1.transform.rotation;
    }

    public bool content() {
        // Content only when cold, wetness, thirst and hunger all show nothing.
        if (temperature.coldDisplay() > 0) {
            return false;
        }
        if (wetness.showIcon()) {
            return false;
        }
        if (thirst.showIcon()) {
            return false;
        }
        if (hunger.showIcon()) {
            return false;
        }
        return true;
    }

    public void updateOutOfBounds() {
        if (outOfBounds()) {
            transform.position = startLocation;
        }
    }

    public bool outOfBounds() {
        // Out of bounds means more than 20 units beyond any level edge, or standing inside a
        // filled block. The modification screen disables the check.
        if (ModificationScreen.current != null) {
            return false;
        }
        if (transform.position.x < Level.current.levelMinX - 20) {
            return true;
        }
        if (transform.position.y < Level.current.levelMinY - 20) {
            return true;
        }
        if (transform.position.x > Level.current.levelMaxX + 20) {
            return true;
        }
        if (transform.position.y > Level.current.levelMaxY + 20) {
            return true;
        }
        if (BlockMap.current.filledAtWorldSpace(item.transform.position.x, item.transform.position.y)) {
            return true;
        }
        return false;
    }
}
