/*
 * Debug OnGUI buttons that queue sample dialogs, start and stop the queue, and show a system
 * message for 2 seconds.
 */
using UnityEngine;

public class PopupManager_Test : MonoBehaviour 
{
	
	private int Count = 0;
	public Texture2D _texTEST;

	void OnGUI()
	{
		if(GUI.Button(new Rect( 10,10,100,30 ), "Add ButtonStyle"))
		{
			// Both buttons send TEST, an empty handler, to this object, and Count makes each
			// queued title different.
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("게임 실패"+Count.ToString(), "Message!!!!!!!", _texTEST), new CPopupManagerButton("OK", gameObject, "TEST"), new CPopupManagerButton("C", gameObject, "TEST"));
			Count++;
		}
		if(GUI.Button(new Rect( 110,10,100,30 ), "Add Style1"))
		{
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("T", "Title Only "+Count.ToString()));
			Count++;
		}
		if(GUI.Button(new Rect( 10,40,200,30 ), "Play"))
		{
			PopupManager.Play();
		}
		if(GUI.Button(new Rect( 10,70,200,30 ), "Stop"))
		{
			PopupManager.Stop();
		}
		if(GUI.Button(new Rect( 10,100,200,30 ), "SystemMessage"))
		{
			PopupManager.SystemMessage("test!!!!!!!!!!!!!!!", 2);
		}
	}
	
	void TEST()
	{
		
	}
}
