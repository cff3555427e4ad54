/*
 * Explicit values 0 to 2, with NONE 0 as the default.
 */
using UnityEngine;

public enum  EProductFunctionType : int
{
  NONE = 0,
  FEVER = 1,
  AUTOPERFECT = 2,
}
