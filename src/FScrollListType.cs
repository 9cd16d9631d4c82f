/*
 * Axis choices for a scrolling list: vertical or horizontal.
 */
using UnityEngine;

public enum FScrollListType {
	Vertical,
	Horizontal
}
