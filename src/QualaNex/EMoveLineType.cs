/*
 * Implicit values LtoR 0 through None 4, so the default is LtoR, not None.
 */
using UnityEngine;

namespace QualaNex
{
	public enum EMoveLineType
	{
	  LtoR,
	  RtoL,
		TtoB,
		BtoT,
		None,
	}
}
