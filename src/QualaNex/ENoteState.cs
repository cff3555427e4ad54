/*
 * Implicit values Ready 0, Active 1, DeActive 2; Ready is the default.
 */
namespace QualaNex
{
	public enum ENoteState
	{
		Ready,
		Active,
		DeActive
	}
}
