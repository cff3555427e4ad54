/*
 * Implicit values 0 to 5; the STYLE number in each name is one above its value, so STYLE1 is 0.
 */
using UnityEngine;

public enum EPopupManagerStyle
{
  STYLE1_TITLE_MESSAGE,
  STYLE2_TITLE_MESSAGE_BUTTON,	// 개중요
  STYLE3_TITLE_MESSAGE_BUTTON_BUTTON,	// 개중요
  STYLE4_TITLE_MESSAGE_IMAGE,
	STYLE5_TITLE_MESSAGE_IMAGE_BUTTON,	// 개중요
	STYLE6_TITLE_MESSAGE_IMAGE_BUTTON_BUTTON,	// 개중요
}
