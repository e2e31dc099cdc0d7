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
		// Shooting needs the mouse off the inventory, a normal state, standing still and on the
		// ground.
		return !Inventory.mouseOverAny() && Player.current.state == 0 && !Player.current.walking && Player.current.standingOnGround();
	}

	public override void update()
	{
		if (Player.current.getCurrentItem() == base.item && MouseTools.mouseClicking(0) && this.canShoot())
		{
			ItemPropertyWetness itemPropertyWetness = base.item.getProperty("Wetness") as ItemPropertyWetness;
			// A wetness above 0.75 or an empty magazine only clicks; in the editor both checks are
			// skipped.
			if ((itemPropertyWetness.wetness > 0.75f || this.ammo == 0) && !Application.isEditor)
			{
				Audio.playSound("gun_click_**", base.item.gameObject);
				return;
			}
			this.ammo--;
			Vector3 vector = base.item.gameObject.transform.TransformPoint(Vector3.up * 4.4f + Vector3.left * 0.65f);
			// This overwrites the transformed muzzle point just above, so the item position is the
			// fallback when there is no bulletsource child.
			vector = base.item.transform.position;
			GameObject gameObject = null;
			if (base.item.gameObject.transform.FindChild("bulletsource") != null)
			{
				vector = base.item.gameObject.transform.FindChild("bulletsource").position;
				gameObject = base.item.gameObject.transform.FindChild("bulletsource").gameObject;
			}
			Audio.playSound(this.shootSound, base.item.gameObject);
			Item item = Item.CreateItem("bullet", vector.x, vector.y);
			// The bullet moves only by its projectile velocity, not by gravity.
			item.definition.affectedByGravity = false;
			item.gameObject.AddComponent("TrailRenderer");
			TrailRenderer trailRenderer = item.gameObject.GetComponent("TrailRenderer") as TrailRenderer;
			trailRenderer.startWidth = 0.1f;
			trailRenderer.endWidth = 0.1f;
			trailRenderer.time = 0.2f;
			trailRenderer.material = (Resources.Load("Materials/BulletTrailMaterial") as Material);
			ItemPropertyProjectile itemPropertyProjectile = item.getProperty("Projectile") as ItemPropertyProjectile;
			// Turns the bullet toward the aim, mirrored by the facing direction.
			itemPropertyProjectile.item.transform.Rotate(new Vector3(0f, 0f, Player.current.aimingAngle * Player.current.direction));
			itemPropertyProjectile.velocity = Player.current.aimingVector;
			Particles.spawnOnce("RifleShootFlash", vector);
			Particles.spawnOnce("RifleShootSmoke", vector);
		}
	}

	public override string modifyName(string name)
	{
		return string.Concat(new object[]
		{
			name,
			" (",
			this.ammo,
			" of ",
			this.capacity,
			" bullets)"
		});
	}
}
