/*
 * NOTHING is -1; BASIC_ANI_LENGTH 1 counts the members from IDLE 0 up to it.
 */
using UnityEngine;

public enum ECharAniState : int
{
	NOTHING = -1,
	IDLE	= 0,
	BASIC_ANI_LENGTH		= 1,
	
	//응용 동작
	SPECIAL		= 2,
}
