/*
 * Explicit values NONE 0, MALE 1, FEMALE 2; NONE is the default.
 */
using UnityEngine;

public enum ECharGender : int
{
	NONE = 0,
	MALE = 1,
	FEMALE = 2,
}
