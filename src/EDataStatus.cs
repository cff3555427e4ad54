/*
 * Implicit values CLEAN 0 to ERROR 3, so CLEAN is the default.
 */
using UnityEngine;

public enum EDataStatus : int
{
  CLEAN,
  DIRTY,
  DELETED,
	ERROR
}
