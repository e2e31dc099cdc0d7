/*
 * Fires while this rifle is the player's current item, the left mouse is clicked and canShoot
 * allows it. A wet rifle (over 0.75) or an empty one only clicks, except in the editor. A shot
 * spends one round and creates a gravity-free bullet with a trail. The bullet is rotated to the
 * aiming angle and its projectile is given the aiming vector, which ItemPropertyProjectile then
 * steps each tick.
 */
using UnityEngine;

public class ItemPropertyRifle : ItemProperty
{
	public int ammo;

	public int capacity = 6;

	public string reloadSound = string.Empty;

	public string shootSound = string.Empty;

	public override bool handleUse()
	{
		return false;
	}

	public bool canShoot()
	{
		// Needs the mouse off every inventory, the player in normal state, not walking and on the
		// ground.
		return !Inventory.mouseOverAny() && Player.current.state == Player.stateNormal && !Player.current.walking && Player.current.standingOnGround();
	}

	public override void update()
	{
		if (Player.current.getCurrentItem() == base.item && MouseTools.mouseClicking(0) && this.canShoot())
		{
			// Expects the item to carry a Wetness property.
			ItemPropertyWetness wetness = base.item.getProperty("Wetness") as ItemPropertyWetness;
			if ((wetness.wetness > 0.75f || this.ammo == 0) && !Application.isEditor)
			{
				Audio.playSound("gun_click_**", base.item.gameObject);
				return;
			}
			this.ammo--;
			Vector3 muzzle = base.item.gameObject.transform.TransformPoint(Vector3.up * 4.4f + Vector3.left * 0.65f);
			// The transformed point is overwritten; the bullet starts at the bulletsource child
			// when present, else at the item position.
			muzzle = base.item.transform.position;
			if (base.item.gameObject.transform.FindChild("bulletsource") != null)
			{
				muzzle = base.item.gameObject.transform.FindChild("bulletsource").position;
			}
			Audio.playSound(this.shootSound, base.item.gameObject);
			Item bullet = Item.CreateItem("bullet", muzzle.x, muzzle.y);
			bullet.definition.affectedByGravity = false;
			bullet.gameObject.AddComponent("TrailRenderer");
			TrailRenderer trail = bullet.gameObject.GetComponent("TrailRenderer") as TrailRenderer;
			trail.startWidth = 0.1f;
			trail.endWidth = 0.1f;
			trail.time = 0.2f;
			trail.material = (Resources.Load("Materials/BulletTrailMaterial") as Material);
			ItemPropertyProjectile projectile = bullet.getProperty("Projectile") as ItemPropertyProjectile;
			projectile.item.transform.Rotate(new Vector3(0f, 0f, Player.current.aimingAngle * Player.current.direction));
			projectile.velocity = Player.current.aimingVector;
			Particles.spawnOnce("RifleShootFlash", muzzle);
			Particles.spawnOnce("RifleShootSmoke", muzzle);
		}
	}

	public override string modifyName(string name)
	{
		// For example, "rifle (3 of 6 bullets)".
		return name + " (" + this.ammo + " of " + this.capacity + " bullets)";
	}
}
