using UnityEngine;


/// <summary>
/// Implicit values 0 to 5, with eDefault 0 as the initial value.
/// </summary>
public enum ERankType:int
{
  eDefault,
  eLoad,
  eDidRank,
  eFiailedRank,
  eRank,
  eTotalRank,
}
