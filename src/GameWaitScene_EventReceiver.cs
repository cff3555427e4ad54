/*
 * Handles clicks, checkbox changes and drags on the pre-game wait screen, choosing the action by
 * the GameObject's name. IntegrateClass.nLevel works as a lock: Start sets it to -1, the start
 * buttons set it to 1–3, and gated navigation or start actions return early once it is not -1.
 * Ranking checkboxes request leaderboard lists, and OnActivate draws the chosen list.
 * GamePlayStart decides whether the song plays in full, is bought with music points, or plays as a
 * 30-second preview.
 */
using UnityEngine;

public class GameWaitScene_EventReceiver : MonoBehaviour
{
	GameWaitScene _gameWaitScene = null;

	void Start()
	{
		GameObject obj = GameObject.Find("GameWaitScene");
		if (obj)
		{
			// Stays null when no "GameWaitScene" object exists; the ranking and panel handlers
			// check for that.
			_gameWaitScene = obj.GetComponent<GameWaitScene>();
		}

		IntegrateClass.nLevel = -1;
	}

	void ClickEffectBig()
	{
		// The effect is placed 0.1 lower on z than the button.
		CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
	}

	void ClickEffect()
	{
		CMain.c_SceneManager.Show_ClickEffect(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClick");
	}

	void OnClick()
	{
		if (CMain.c_SceneManager != null)
		{
			CMain.c_SceneManager.PlayEffectSound("ButtonClick");
		}
		if(name == "Checkbox_RankingType0")
		{
			if(_gameWaitScene != null)
			{
				// Requests are only made for the total and failed rank types, asking for 15
				// entries.
				if (INI.eRankType == ERankType.eTotalRank || INI.eRankType == ERankType.eFiailedRank)
				{
					BribevelPlusManager.g_BribevelPlus.BribevelPlus_fullListFromLeaderboard(_gameWaitScene.selectedMusicData.iLeaderboard, 0, 0, string.Empty, 0, 15);
				}
			}
		}
		else if(name == "Checkbox_RankingType1")
		{
			if(_gameWaitScene != null)
			{
				// A placeholder text is set before the adjoining-rank request is made.
				_gameWaitScene.SetRankLoadingText("내 순위 정보가 없습니다.");
			}
			if(_gameWaitScene != null)
			{
				if (INI.eRankType == ERankType.eTotalRank || INI.eRankType == ERankType.eFiailedRank)
				{
					BribevelPlusManager.g_BribevelPlus.BribevelPlus_adjoinfullListFromLeaderboard(_gameWaitScene.selectedMusicData.iLeaderboard, 0, 0, string.Empty, 15);
				}
			}
		}
		else if(name == "ButtonBack")
		{
			if (IntegrateClass.nLevel != -1) return;
			ClickEffect();
			CMain.c_SceneManager.ChangeScene(EScene.eLobbyScene);
		}
		else if(name == "ButtonCart")
		{
			if (IntegrateClass.nLevel != -1) return;
			ClickEffect();
			CMain.c_SceneManager.ChangeScene(EScene.eShopScene);
		}
		else if(name == "ButtonMyBag")
		{
			if (IntegrateClass.nLevel != -1) return;
			ClickEffect();
			INI.nDefaultMenuMyPage = 1;
			CMain.g_OldSceneMyPage = EScene.eGameWaitScene;
			CMain.c_SceneManager.ChangeScene(EScene.eMyPageScene);
		}
		else if(name == "ButtonLock")
		{
			if (IntegrateClass.nLevel != -1) return;
			ClickEffect();
			CMain.c_SceneManager.ChangeScene(EScene.eResultScene);
		}
		else if(name == "ButtonChangeCharacter")
		{
			// Changing character and moving the panel are not gated by the nLevel lock.
			ClickEffect();
			CMain.c_SceneManager.ChangeScene(EScene.eMyPageScene);
		}
		else if(name == "ButtonFoward")
		{
			ClickEffect();
			if(_gameWaitScene != null)
				_gameWaitScene.MovePanel();
		}
		else if(name == "ButtonGameStartEasy")
		{
			if (IntegrateClass.nLevel != -1) return;

			ClickEffectBig();
			IntegrateClass.nDifficulty = CMain.nDifficultyEasy;

			// The lock is set before GamePlayStart, so further clicks on any gated button return
			// early.
			IntegrateClass.nLevel = 1;
			GamePlayStart();
		}
		else if(name == "ButtonGameStartNormal")
		{
			if (IntegrateClass.nLevel != -1) return;

			ClickEffectBig();
			IntegrateClass.nDifficulty = CMain.nDifficultyNormal;

			IntegrateClass.nLevel = 2;
			GamePlayStart();
		}
		else if(name == "ButtonGameStartHard")
		{
			if (IntegrateClass.nLevel != -1) return;

			ClickEffectBig();
			IntegrateClass.nDifficulty = CMain.nDifficultyHard;

			IntegrateClass.nLevel = 3;
			GamePlayStart();
		}
	}

	/// <summary>
	/// Only Android and iPhone builds check ownership; other platforms go straight to the game
	/// scene. A song counts as owned if its table entry has FreePass 1 or its ID is in the buy
	/// list.
	/// </summary>
	private void GamePlayStart()
	{
		IntegrateClass.bPlay30S = false;
		IntegrateClass.bBuyConsumablePlay = false;

		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			int i = 0;

			bool bBuyed = false;
			for(i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
			{
				if(InfoMusicTable.GetInstance.g_DataList[i].iMusicID == IntegrateClass.selectedMusicData.iMusicID &&
				   InfoMusicTable.GetInstance.g_DataList[i].FreePass == 1)
				{
					bBuyed = true;
					break;
				}
			}
			for(i = 0; i < InfoPlayer.g_arrBuyList.Count; i++)
			{
				if(InfoPlayer.g_arrBuyList[i] == IntegrateClass.selectedMusicData.iMusicID)
				{
					bBuyed = true;
					break;
				}
			}

			if(bBuyed == true)
			{
				CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
			}
			else
			{
				bool b40MP = false;


				// With no points, or fewer than the price, the song plays as a 30-second preview;
				// the sale price is used when bSale is set. E.g. 50 points against a price of 40
				// start a purchase, while 30 points do not.
				if( InfoPlayer.g_iMyMusicPoint > 0)
				{
					if(IntegrateClass.selectedMusicData.bSale)
					{
						if(InfoPlayer.g_iMyMusicPoint >= IntegrateClass.selectedMusicData.iSaleMusicPoint)
						{
							b40MP = true;
						}
					}
					else
					{
						if(InfoPlayer.g_iMyMusicPoint >= IntegrateClass.selectedMusicData.iMusicPoint)
						{
							b40MP = true;
						}
					}
				}

				if(b40MP)
				{
					InfoPlayer.g_BribeVel_ProductID = IntegrateClass.selectedMusicData.Product_Com;
					// The scene is not changed here; only the purchase request is sent and
					// bBuyConsumablePlay is flagged.
					BribevelPlusManager.g_BribevelPlus.BribevelPlus_purchaseProductsSingleId(InfoPlayer.g_BribeVel_ProductID,
					                                                                InfoPlayer.g_iMusicCoinAccountID,
					                                                                1,
					                                                                DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey) );
					IntegrateClass.bBuyConsumablePlay = true;
				}
				else
				{
					IntegrateClass.bPlay30S = true;
					CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
				}
			}
		}
		else
		{
			CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
		}
	}

    public void OnActivate()
    {
        UICheckbox checkbox = this.GetComponent<UICheckbox>();

        // Only the checkbox being checked triggers a redraw, so unchecking does nothing.
        if( checkbox && checkbox.isChecked )
        {
            if( "Checkbox_RankingType0" == name && ( null != _gameWaitScene ) )
            {
                _gameWaitScene.Draw_AllRankList();
            }

            if( "Checkbox_RankingType1" == name && ( null != _gameWaitScene ) )
            {
                _gameWaitScene.Draw_MyFriendRankList();
            }
        }
    }

	void OnDrag(Vector2 vDelta)
	{
		// Dragging on the character view rotates the preview character by the drag delta.
		if( "TextureCharView" == name && null != CCharacter._CharacterView)
		{
			CCharacter._CharacterView.RotateCharacter(vDelta);
		}
	}
}
