/*
 * Implicit values NORMAL 0, WARNING 1, BEAUTIFUL 2; NORMAL is the default.
 */
using UnityEngine;

public enum EPopupManagerSkinType
{
	NORMAL,
	WARNING,
	BEAUTIFUL
}
