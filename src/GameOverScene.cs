/// <summary>
/// Button handlers that leave game over for the lobby or restart the game scene.
/// </summary>
public class GameOverScene : UnityEngine.MonoBehaviour
{
	public void ExitMenu()
	{
		CMain.c_SceneManager.ChangeScene(EScene.eLobbyScene);
	}

	public void TryAgain()
	{
		CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
	}
}
