/*
 * Explicit values NORMAL 0 through SLEEP 5, with NORMAL as the default.
 */
using UnityEngine;

public enum EFaceState : int
{
  NORMAL = 0,
  NORMALLEFT = 1,
  NORMALRIGHT = 2,
  SMILE = 3,
  ANGRY = 4,
	SLEEP = 5,
}
