/*
 * Implicit values 0 to 2, with NO_BUTTON_PRESSED 0 as the default.
 */
using UnityEngine;

public enum EPopupManagerClosed
{
	NO_BUTTON_PRESSED,
	FIRST_BUTTON_PRESSED,
	SECOND_BUTTON_PRESSED
}
