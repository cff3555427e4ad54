/*
 * Layers 0 to 4; HEAD_AXIS_ROTATE and INTERACT alias LOOKAT and SIGN.
 */
using UnityEngine;

public enum ECharAniLayer : int
{
	BASIC		= 0,
	LOOKAT		= 1,
	BREATH		= 2,
	SIGN		= 3,
	TOP			= 4,
	HEAD_AXIS_ROTATE	= LOOKAT,
	INTERACT	= SIGN,
}
