/*
 * Stand-in for the device query plug-in NaturalOrientation: a device whose screen measures seven
 * inches or more across its diagonal (from the screen's size in pixels and its dpi) is a tablet.
 */
using System;
using UnityEngine;

public class NaturalOrientation {
	public static bool isTablet () {
		double diagonalPixels = Math.Sqrt ((double)Screen.width * Screen.width + (double)Screen.height * Screen.height);
		return Screen.dpi > 0 && diagonalPixels / Screen.dpi >= 7;
	}
}
