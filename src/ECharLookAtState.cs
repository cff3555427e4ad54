/*
 * Explicit values NONE 0, LEFT 1, RIGHT 2; NONE is the default.
 */
using UnityEngine;

public enum ECharLookAtState : int
{
	NONE = 0,
	LEFT = 1,
	RIGHT = 2,
}
