/*
 * Implicit values NORMAL 0 through NONE 6, so the default is NORMAL, not NONE.
 */
namespace QualaNex
{
	public enum ENoteType
  {
    NORMAL,
    DRAG_LINE,
    SLIDE,
    HOLD,
    GUIDE,
		GUIDE_SLIDE,
		NONE,
	}
}
