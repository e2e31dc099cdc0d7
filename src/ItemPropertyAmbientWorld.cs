/*
 * Picks an animation each update: a left or right disturb animation while the player's feet touch
 * the item, otherwise windy above a level wind speed of 0.05 and idle at or below it.
 */
using UnityEngine;
public class ItemPropertyAmbientWorld : ItemProperty{
	public int playerCollided = 0;
	public int playerCollidedDirection = 0;
	public override void update(){
		if(collidingWithPlayerFeet()) {
			if(playerCollidedDirection==-1) {
				item.gameObject.animation.CrossFade("disturbleft");
			}
			else {
				item.gameObject.animation.CrossFade("disturbright");
			}
		}
		else {
			if(Level.current.windSpeed>0.05f) {
				item.gameObject.animation.CrossFade("windy");
			}
			else {
				item.gameObject.animation.CrossFade("idle");
			}
		}
		// The side is only recorded while there is no contact, so during contact it keeps the side
		// the player came from; -1 means the player is to the left.
		if(!collidingWithPlayerFeet()) {
			playerCollidedDirection=Player.current.transform.position.x<item.transform.position.x?-1:1;
		}
	}
}
