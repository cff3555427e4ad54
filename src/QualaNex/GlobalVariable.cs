/*
 * Holds shared limits for move lines, notes and effects, plus a reset position.
 */
using UnityEngine;

namespace QualaNex
{
	public class GlobalVariable
	{
		public static Vector3 vResetCoord = new Vector3(-1000, -1000, 0);
		public const int nMaxMoveLineCount = 4;
		public const int nMaxNoteCount = 32;
		public const int nMaxEffectCount = 15;
	}
}
