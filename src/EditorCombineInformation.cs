/*
 * Records one offered editor combine, and combine() passes its other item and target object to the
 * acting property's editorCombine.
 */
using UnityEngine;
public class EditorCombineInformation {
	public GameObject targetGameObject;
	public ItemProperty itemProperty;
	public Item otherItem;
	public string action;
	public void combine() {
		itemProperty.editorCombine(otherItem,targetGameObject);
	}
}
