/*
 * NONE is -1, outside 0 to 3, so default(EProductDistributionType) is HIDE, not NONE.
 */
using UnityEngine;

public enum  EProductDistributionType : int
{
	HIDE = 0,
	SALE = 1,
	GIFT = 2,
	EVENT = 3,
	NONE = -1,
}
