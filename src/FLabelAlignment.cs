/*
 * Alignment choices for a label button's text, including a custom option.
 */
using UnityEngine;

public enum FLabelAlignment {
	Center,
	Left,
	Right,
	Custom
}
