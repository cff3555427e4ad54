using UnityEngine;

/// <summary>
/// Explicit values 0 to 4, with eREADY the last step.
/// </summary>
public enum EGameStep : int
{
  eSTART = 0,
  ePLAYGAME = 1,
  eRESULT = 2,
  eWAIT = 3,
  eREADY = 4
}
