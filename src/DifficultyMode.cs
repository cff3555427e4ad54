/*
 * Explicit values Easy 0, Normal 1, Hard 2; Easy is the default.
 */
using UnityEngine;

public enum DifficultyMode
{
  Easy		= 0,
  Normal	= 1,
  Hard		= 2,
}
