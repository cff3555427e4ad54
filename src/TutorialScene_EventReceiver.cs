/*
 * Forwards NGUI press and release events from the three note buttons to the TutorialScene, found
 * once by name and cached statically, picking the handler by this object's name.
 */
using UnityEngine;

public class TutorialScene_EventReceiver : MonoBehaviour
{
	private static TutorialScene _tutorialScene;

	private void Awake()
	{
		if(_tutorialScene == null)
		{
			_tutorialScene = GameObject.Find("TutorialScene").GetComponent<TutorialScene>();
		}
	}

	private void OnPress(bool p_bool)
	{
		if(name == "Button_NoteNormal")
		{
			_tutorialScene.PressNormal(p_bool);
		}
		else if(name == "Button_NoteSlide")
		{
			_tutorialScene.PressSlide(p_bool);
		}
		else if(name == "Button_NoteDrag")
		{
			_tutorialScene.PressDrag(p_bool);
		}
	}
}
