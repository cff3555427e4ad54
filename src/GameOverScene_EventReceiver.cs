/*
 * Handles clicks on game-over buttons by the clicked object's name. Each button plays a click
 * effect and sound, then asks a GameOverScene to go to the lobby or restart. The first receiver to
 * run Awake finds that GameOverScene, and the static field then shares it with every receiver.
 */
using UnityEngine;

public class GameOverScene_EventReceiver : MonoBehaviour
{
	private static GameOverScene _gameOverScene;

	private static GameObject _effect;

	private void ClickEffectBig()
	{
		if (CMain.c_SceneManager != null)
		{
			CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z - 1f));
			CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
		}
	}

	private void ClickEffect()
	{
		if (CMain.c_SceneManager != null)
		{
			CMain.c_SceneManager.Show_ClickEffect(new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z - 1f));
			CMain.c_SceneManager.PlayEffectSound("ButtonClick");
		}
	}

	private void Awake()
	{
		if (_gameOverScene == null)
		{
			_gameOverScene = GameObject.Find("GameOverScene").GetComponent<GameOverScene>();
		}
	}

	private void OnClick()
	{
		// Any other object name is ignored, with no effect or scene change.
		if (base.name == "Button_Menu")
		{
			ClickEffect();
			_gameOverScene.ExitMenu();
		}
		else if (base.name == "Button_Again")
		{
			ClickEffectBig();
			_gameOverScene.TryAgain();
		}
	}
}
