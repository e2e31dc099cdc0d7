/*
 * Gives an item a flickering light, along with an optional halo and heat haze, made by copying the
 * scene objects "FireLight", "LightGlow" and "HeatHaze". The copies are created when the property
 * is added or loaded, moved to follow the item on each update, and destroyed when it is removed.
 * Intensity scales the light range and the halo size, and it drops to 0 when the item is dead.
 */
using System;
using UnityEngine;

public class ItemPropertyGlow : ItemProperty {
	
	GameObject light;
	GameObject glow;
	GameObject heatHaze;
	
	public Color color = Color.white;
	public float intensity = 1.0f;
	public bool showHalo = true;
	public bool showHeatHaze;
	
	public ItemPropertyGlow() {
	}
	
	public override void addedOrUnserialized() {
		// The light is always created, while the halo and heat haze copies exist only when their
		// flags are set, which is why later code checks them for null.
		light = UnityEngine.Object.Instantiate( GameObject.Find( "FireLight" ) ) as GameObject;
		if( showHeatHaze ) {
			heatHaze = UnityEngine.Object.Instantiate( GameObject.Find( "HeatHaze" ) ) as GameObject;
		}
		if( showHalo ) {
			glow = UnityEngine.Object.Instantiate( GameObject.Find( "LightGlow" ) ) as GameObject;
		}
	}
	
	public override void removed() {
		UnityEngine.Object.Destroy( this.light );
		if( glow != null ) {
			UnityEngine.Object.Destroy( glow );
		}
		if( heatHaze != null ) {
			UnityEngine.Object.Destroy( heatHaze );
		}
	}
	public override void update() {
		if( heatHaze != null ) {
			heatHaze.transform.position = item.transform.position + Vector3.back * 5;
			heatHaze.transform.localScale = new Vector3( 10, 10, 0.01f );
		}
		light.transform.position = item.transform.position + Vector3.back * 4;
		if( ticks % 2 == 0 ) { // save preformance
			// Every other tick the light flickers between 15 and 16 in intensity.
			light.light.intensity = UnityEngine.Random.Range( 3.75f, 4 ) * 4;
		}
		if( item.dead() ) {
			intensity = 0;
		}
		// With intensity 0.5 the range is 8, and the halo is then scaled to 8 × 0.5 = 4 across.
		light.light.range = 16 * intensity;
		light.light.color = color;
		if( item.transform.position.z < 0 ) {
			// Items behind z = 0 get a much shorter range, 2 × intensity.
			light.light.range = 2 * intensity;
		}
		if( glow != null ) {
			glow.transform.position = item.transform.position;
			var hcolor = Color.Lerp( color, Color.white, 0.01f );
			hcolor.a = 0.5f;
			glow.renderer.material.SetColor( "_TintColor", hcolor );
			var scale = Vector3.one * light.light.range;
			scale.z = 0.001f;
			glow.transform.localScale = scale * intensity;
		}
	}
	
	public override string modifyName( string name ) {
		if( intensity < 0.2f ) {
			return name;
		}
		return "glowing " + name;
	}
	// illuminate even if carried
	public override float extraPlayerLight () {
		// A carried item adds its current light intensity to the player's light.
		if( item.inInventory() ) {
			return light.light.intensity;
		}
		else {
			return 0;
		}
	}
}
