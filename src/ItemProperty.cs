/*
 * Base class for behaviours attached to an Item; nearly every member is a virtual hook that does
 * nothing or returns a default, and subclasses override only what they need. Subclasses read and
 * write the shared fields item, ticks, randTicks and _shouldRemove. The editor combine path starts
 * at editorCombines, which asks simpleEditorCombines for an action label. It ends at
 * EditorCombineInformation.combine, which calls editorCombine and through it simpleEditorCombine.
 * While choosing a label, simpleEditorCombines may set simpleEditorCombineTarget to aim the
 * combine at a different object than the other item.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemProperty{
	public string name;
	public Item item;
	public bool _shouldRemove = false;
	public int ticks = 0;
	public int randTicks = 0;
	public IconDisplay display;
	public GameObject simpleEditorCombineTarget;
	/// <summary>
	/// Lists field names to be excepted; overrides append to base.exceptFields() rather than
	/// replace it, so these three base names stay in every subclass's list.
	/// </summary>
	public virtual string [] exceptFields() {
		return new string[]{"item","display","simpleEditorCombineTarget"};
	}
	public virtual void added() {
	}
	public virtual void addedOrUnserialized() {
	}
	public virtual void update(){
	}
	public virtual void lateUpdate(){
	}
	public virtual void removed(){
	}
	public virtual void handleCollision(Collision c){
	}
	public virtual void handleHit(Item other){
	}
	public virtual void handlePlayerHit(Player other){
	}
	public virtual string modifyName(string name){
		return name;
	}
	/// <summary>
	/// True as soon as any property of the other item passes ignorePhysicsProperty; an item with an
	/// empty property array gives false.
	/// </summary>
	public virtual bool ignorePhysics(Item other){
		for(int a=0;a<other.propertyArray.Length;a++){
			if(ignorePhysicsProperty(other.propertyArray[a])){
				return true;
			}
		}
		return false;
	}
	public virtual bool ignorePhysicsProperty(ItemProperty other){
		return false;
	}
	public virtual bool ignoreDepth(){
		return false;
	}
	public virtual void craftingApplied(){
	}
	public virtual bool startThrow(){
		return false;
	}
	public virtual bool startUse(){
		return false;
	}
	public virtual bool handleUse(){
		return false;
	}
	public virtual bool shouldFloatInWater(){
		return true;
	}
	public virtual bool shouldFloat(){
		return false;
	}
	/// <summary>
	/// MemberwiseClone is a shallow copy, so item, display and the other reference fields in the
	/// copy point to the same objects as the original.
	/// </summary>
	public ItemProperty clone(){
		return MemberwiseClone() as ItemProperty;
	}
	public virtual bool handleRightClick(){
		return false;
	}
	public virtual string getTypeName(){
		return GetType().Name;
	}
	public virtual bool isKinematic(){
		return false;
	}
	public virtual void damaged(){
	}
	public virtual void deserialized(){
	}
	/// <summary>
	/// Treats the point one unit below the player's position as the feet and counts contact under 1
	/// unit from it; for example, player at (0,2) and item at (0.5,1) gives distance 0.5, so true.
	/// </summary>
	public bool collidingWithPlayerFeet(){
		return Vector3.Distance(Player.current.transform.position+Vector3.down,item.transform.position)<1;
	}
	public virtual void handleRainDrop(){
	}
	public virtual int iconSlot(){
		return 1;
	}
	public virtual string iconName(){
		return string.Empty;
	}
	public virtual float iconProgress(){
		return 0;
	}
	public virtual bool showIcon() {
		return false;
	}
	public virtual List<EditorCombineInformation> editorCombines(Item i) {
		// Cleared first so that a target left over from an earlier call cannot leak into this one.
		simpleEditorCombineTarget = null;
		string op = simpleEditorCombines(i);
		// An empty label means no combine, and then null is returned rather than an empty list, so
		// callers must check for null.
		if(op!=string.Empty) {
			EditorCombineInformation eci = new EditorCombineInformation();
			eci.otherItem = i;
			eci.itemProperty = this;
			eci.targetGameObject = i.gameObject;
			eci.action = op;
			// A target set by simpleEditorCombines replaces the other item's own object; Ammo, for
			// example, aims at a child named carryhandle.
			if(simpleEditorCombineTarget!=null) {
				eci.targetGameObject = simpleEditorCombineTarget;
			}
			List<EditorCombineInformation> l = new List<EditorCombineInformation>();
			l.Add(eci);
			simpleEditorCombineTarget = null;
			return l;
		}
		simpleEditorCombineTarget = null;
		return null;
	}
	public virtual void editorCombine(Item i,GameObject gobj) {
		simpleEditorCombine(i);
	}
	public virtual string simpleEditorCombines(Item i) {
		return string.Empty;
	}
	public virtual void simpleEditorCombine(Item i) {
	}
	public virtual void editorClick() {
	}
	public virtual void editorUpdate() {
	}

	public virtual ItemDisplay createTextDisplay() {
		return ItemDisplay.create();
	}
	/// <summary>
	/// Maps the item's viewport position (0 to 1 on each axis) onto display coordinates, so x spans
	/// 2 to 18 and y spans 2 to 12; the viewport centre (0.5,0.5) gives x 10 and y 7. It always
	/// uses the first camera in Camera.allCameras.
	/// </summary>
	public virtual void updateTextDisplay(ItemDisplay display,string text) {
		Camera c = Camera.allCameras[0];
		Vector3 pos = c.WorldToViewportPoint(item.transform.position);
		display.x = pos.x*16+2;
		display.y = pos.y*10+2;
		display.text.textSize = 0.35f;
		display.text.setText(text);
		display.width = 2f;
		display.height = 2f;
	}

	public virtual void landed() {
	}

	public virtual float extraPlayerLight() {
		return 0;
	}

	/// <summary>
	/// Helpers for overrides of editorCombines that build entries by hand; this property is always
	/// recorded as the acting one.
	/// </summary>
	public EditorCombineInformation editorCombineInformation(Item otherItem, GameObject targetGameObject, string action) {
		EditorCombineInformation eci = new EditorCombineInformation();
		eci.itemProperty = this;
		eci.otherItem = otherItem;
		eci.targetGameObject = targetGameObject;
		eci.action = action;
		return eci;
	}

	public List<EditorCombineInformation> editorCombineInformationList(EditorCombineInformation eci) {
		List<EditorCombineInformation> l = new List<EditorCombineInformation>();
		l.Add(eci);
		return l;
	}
	public virtual void applyHeat(float severity) {
	}
	public virtual bool canDragInConstruction() {
		return true;
	}
}
