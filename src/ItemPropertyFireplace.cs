/*
 * Adds no behaviour of its own beyond the base property.
 */
using UnityEngine;

public class ItemPropertyFireplace : ItemProperty {
	public ItemPropertyFireplace() {
	}
}
