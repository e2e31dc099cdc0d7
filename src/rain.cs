/*
 * RainDrop spawns 30 units above the player within ±20 on x and gives itself a rigidbody and a
 * tall box collider. At start it raycasts down once to find the ground, destroying itself if
 * nothing is below. Each frame it is pinned to z = 10 and nudged down. Non-hail drops splash once
 * below the ground point or the water splash level. Collisions pass to the hit item's properties.
 * StormDebris spawns beside the player, is pushed by wind and expires by distance or age.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

 
public class RainDrop : MonoBehaviour{
    public bool hail = false;
	RaycastHit hitInfo;
	int ticks = 0;

	int lastMoved = 0;
	Vector3 lastPosition;

	public Dictionary<Collision,bool> dealt = new Dictionary<Collision,bool>();

	void Start () {
		transform.position = Player.current.transform.position + Vector3.up * 30;
		transform.position += Vector3.right * UnityEngine.Random.Range(-20f,20f);
        gameObject.AddComponent("Rigidbody");
        BoxCollider col = gameObject.AddComponent("BoxCollider") as BoxCollider;
        if (hail == true)
        {
            // Hail gets a physics material and a random 50–100% scale.
            col.material = Resources.Load("PhysicsHail") as PhysicMaterial;
            transform.localScale *= UnityEngine.Random.Range(0.5f,1f);
        }

        Vector3 v = col.size;
        // The collider is stretched to 5 units tall in local space.
        v.y = 5;
        col.size = v;
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		if (hail == false) {
			// Rain keeps a fixed rotation; hail is left free to tumble.
			rigidbody.constraints |= RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
		}
        rigidbody.mass = 0.01f;

		// hitInfo is kept for Update's ground test and for hit.
		if (Physics.Raycast(new Ray(transform.position,Vector3.down), out hitInfo)){
		} else {
			Destroy(gameObject);
		}
	}

    void Update () {
		if (ModificationScreen.current != null) {
			Destroy(gameObject);
		}

		// A drop moving less than 0.1 per frame for 21 frames in a row is treated as stuck and
		// destroyed.
		if (Vector3.Distance (transform.position, lastPosition) < 0.1f) {
			lastMoved++;
		} else {
			lastMoved = 0;
		}

		if (lastMoved > 20) {
			Destroy(gameObject);
		}

		lastPosition = transform.position;


		Vector3 pos = transform.position;
		pos.z = 10;
		transform.position = pos;

		Vector3 speed = rigidbody.velocity;
		speed.z = 0;
		rigidbody.velocity = speed;

		ticks++;
		transform.Translate(Vector3.down * 0.1f);
        // The 0.4 offset is the drop's bottom; reaching the ground point or the water splash level
        // at its x triggers the splash.
        if (transform.position.y - 0.4f < hitInfo.point.y || transform.position.y - 0.4f < WaterController.current.splashLevelFor(transform.position.x)) {
			if(hail == false) {
				hit ();
			}
		}
		if (transform.position.y < Level.current.levelMinY - 5) {
            Destroy(gameObject);
		}
    }

	public void OnCollisionEnter(Collision c) {
		// dealt is keyed by Collision object, so each distinct Collision triggers hitCollider
		// once.
		if(dealt.ContainsKey(c) == false) {
			hitCollider(c.collider); 
		}

		dealt[c] = true;
	}


	public void hit() {
		Particles.spawnOnce("RainSplash", gameObject);
		Destroy (gameObject);

		// Destroy takes effect after the frame, so the transform is still readable here. Only a
		// ground hit, not a water splash, reaches the collider.
		if (transform.position.y - 0.4f < hitInfo.point.y && hitInfo.collider != null) {
            hitCollider(hitInfo.collider);
		}
	}

	public void hitCollider(Collider col) {
		if (col.gameObject != null) {
			GameObject go = col.gameObject;

			Item item = go.GetComponent("Item") as Item;

			if (item != null) {

				// Every property on the item gets handleRainDrop; hail also calls handleHail on a
				// Temperature property.
				foreach(ItemProperty p in item.properties) {
					p.handleRainDrop();
				}

                if (hail == true && item.hasProperty("Temperature") == true)
                {
                    ItemPropertyTemperature temp = item.getProperty("Temperature") as ItemPropertyTemperature;
                    temp.handleHail();
                }
			}
		}
	}
}

public class StormDebris : MonoBehaviour {
	int ticks = 0;

	void Start() {
		// Debris starts 20 units right of the player and 0–20 units up.
		transform.position = Player.current.transform.position + Vector3.up * UnityEngine.Random.Range(0f, 20f) + Vector3.right * 20;
		gameObject.AddComponent("Rigidbody");
		BoxCollider col = gameObject.AddComponent("BoxCollider") as BoxCollider;

		col.size = Vector3.one * 0.2f;

		rigidbody.mass = UnityEngine.Random.Range(0.05f,1f);
	}

	void Update() {
		ticks++;
		Level.current.addWindForce(rigidbody,1);
		// Debris is removed once it is past 100 ticks and over 20 units from the player, or past
		// 400 ticks regardless.
		if ((Vector3.Distance (Player.current.transform.position, transform.position) > 20 && ticks > 100) || ticks > 400) {
			Destroy(gameObject);
		}
	}
}
