/*
 * Numbering starts at 1, so default(EProductType), which is 0, matches no member.
 */
using UnityEngine;

public enum EProductType
{
  CharItem = 1,
  StageItem = 2,
  ETC = 3,
}
