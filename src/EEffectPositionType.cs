/*
 * Each _FOLLOW member sits four above its base, as YOU 1 and YOU_FOLLOW 5 do; NONE is -1.
 */
using UnityEngine;

public enum EEffectPositionType : int
{
		ME,
		YOU,
		CENTER,
		BOTH,
	
		ME_FOLLOW,
		YOU_FOLLOW,
		CENTER_FOLLOW,
		BOTH_FOLLOW,
		NONE = -1,
}
