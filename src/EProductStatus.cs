/*
 * Implicit values OK 0, OUTDATE 1, DELETED 2; OK is the default.
 */
using UnityEngine;


public enum EProductStatus
{
  OK,
  OUTDATE,
  DELETED,
}
