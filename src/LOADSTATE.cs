/*
 * NONE is explicitly 0; the other members follow implicitly, LOADSTART 1 through GAMESTARTED 7.
 */
using UnityEngine;

public enum LOADSTATE : int
{
  NONE = 0,
  LOADSTART,
  LOADWAIT,
  MYINFO,
  FRIENDS,
  FINISH,
  WAIT_FOR_LOADING_FINISH,
  GAMESTARTED,
}
