/*
 * Implicit values 0 to 3 for the four corners, with TOP_LEFT as the default.
 */
using UnityEngine;

public enum EAutoResizeFitPosition
{
	TOP_LEFT,
	TOP_RIGHT,
	BOTTOM_LEFT,
	BOTTOM_RIGHT,
}
