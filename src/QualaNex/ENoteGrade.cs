/*
 * Implicit values NONE 0, then MISS 1 up to PERFECT 4.
 */
namespace QualaNex
{
	public enum ENoteGrade
	{
		NONE,
		MISS,
		BAD,
		GOOD,
		PERFECT
	}
}
