/*
 * Turns off popup input as soon as a button is clicked, then reports the first or second button by
 * a substring of the object's name, or a close with no button for any other object.
 */
using UnityEngine;

public class PopupManager_ButtonReceiver : MonoBehaviour 
{

	void OnClick()
	{		
		PopupManager.DisableMyEvent();
       
        if (gameObject.name.Contains(PopupManager.STR_OBJNAME_BUTTON_FIRST))
		{
			PopupManager.ButtonFunction(EPopupManagerClosed.FIRST_BUTTON_PRESSED);
		} 
		else if (gameObject.name.Contains(PopupManager.STR_OBJNAME_BUTTON_SECOND))
		{
			PopupManager.ButtonFunction(EPopupManagerClosed.SECOND_BUTTON_PRESSED);
		}
		else
		{
			PopupManager.ButtonFunction();
		}

        if (CMain.c_SceneManager)
            CMain.c_SceneManager.PlayEffectSound("ButtonClick");
	}
}
