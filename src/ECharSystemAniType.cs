/*
 * LENGTH is 7, the count of the members before it, so it can size an array.
 */
using UnityEngine;

public enum ECharSystemAniType
{
	HEAD_LEFT,
	HEAD_RIGHT,
	HEAD_UP,
	HEAD_DOWN,
	BREATHING,
	SIGN_YES,
	SIGN_NO,
	LENGTH,
}
