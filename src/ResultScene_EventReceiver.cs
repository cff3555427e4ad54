/*
 * Handles clicks and drags from result-screen UI widgets, and picks the action by comparing the
 * GameObject's own name. The back and replay buttons change scene. The accept and forward buttons
 * call into the ResultScene component that Awake finds. The two share buttons first build text
 * into _sPopupMessage with POPUP_MESSAGE, then queue a confirm popup whose share button calls
 * POPUP_DidFaceBook or POPUP_DidTwitter on this object by method name. Those callbacks read the
 * same field, so POPUP_MESSAGE must have run before they do.
 */
using UnityEngine;

public class ResultScene_EventReceiver : MonoBehaviour {

	ResultScene _resultScene; // 페이스북, 트위터 팝업에 사용되는 리절트씬 매니져
	string _sPopupMessage = string.Empty; // 페이스북, 트위터 공유 글
	
	// Use this for initialization

	void Awake()
	{
		// Needs an object named "ResultScene" with a ResultScene component at Awake; if Find
		// returns null, GetComponent throws here.
		_resultScene = GameObject.Find("ResultScene").GetComponent<ResultScene>();
	}
		
	void ClickEffectBig() {	

		// The effect is placed at the button's position shifted by -0.1 on z.
		CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(this.transform 		 	
		.position.x, this.transform.position.y, this.transform.position.z - 0.1f));		
		CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
		
	} // ClickEffectBig()

    void ClickEffect()
    {
		CMain.c_SceneManager.Show_ClickEffect(new Vector3(this.transform 		 	
		.position.x, this.transform.position.y, this.transform.position.z - 0.1f));		
		CMain.c_SceneManager.PlayEffectSound("ButtonClick");
		
	} // ClickEffect()
	
	void OnClick() {

		if(CMain.c_SceneManager != null)
		{
			CMain.c_SceneManager.PlayEffectSound("ButtonClick");
		}
		
		// Each branch matches the exact GameObject name, so renaming a button in the scene quietly
		// disables its branch.
		if ( this.name == "ButtonBack" ) 
		{
			ClickEffect();		
			CMain.c_SceneManager.ChangeScene( EScene.eLobbyScene);
        }
		else if ( this.name == "ButtonReplay" )
		{
			ClickEffect();	
			CMain.c_SceneManager.ChangeScene( EScene.eGameWaitScene);
        }
		else if ( this.name == "Button_Accept" ) //추가
		{
			ClickEffect();
			// Unity's bool conversion is false both for null and for a destroyed component.
			if(_resultScene)
			{
				_resultScene.Click_AcceptButton();
			} 				
		}
		else if ( this.name == "ButtonFaceBook" ) //20120406 추가
		{
			ClickEffect();
			// Refreshes _sPopupMessage from the current result, so the popup shows this play's
			// text and not a previous one.
			POPUP_MESSAGE();
			
			// Only the share button carries a callback, which is sent by name to this gameObject;
			// the cancel button just closes the popup.
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("페이스북", _sPopupMessage), 
	        new CPopupManagerButton("공유하기", gameObject, "POPUP_DidFaceBook"),
	        new CPopupManagerButton("취소"));

        	PopupManager.Play();
		}
		else if ( this.name == "ButtonTwitter" ) //20120406 추가
		{
			ClickEffect();
			POPUP_MESSAGE();
			
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("트위터", _sPopupMessage), 
	        new CPopupManagerButton("공유하기", gameObject, "POPUP_DidTwitter"),
	        new CPopupManagerButton("취소"));

        	PopupManager.Play();
		}
		else if ( this.name == "ButtonFoward" ) //열심히 했네요! 다음은 더 높은 곳을 향해!
		{
			ClickEffect();
			
			if(_resultScene)
            {
				_resultScene.MovePanel();
            }

			// The leaderboard request is made only when the rank type is eFiailedRank or eRank.
			if(INI.eRankType == ERankType.eFiailedRank || INI.eRankType == ERankType.eRank)
			{
				//지인들의 랭킹을 확인
            	BribevelPlusManager.g_BribevelPlus.BribevelPlus_adjoinfullListFromLeaderboard(IntegrateClass.selectedMusicData.iLeaderboard, 0, 0, string.Empty, 15);
			}
		}
	} // OnClick()

	void OnDrag(Vector2 vDelta)
	{
		// Rotation happens only on the character view texture, and only while the static character
		// view exists.
		if ( this.name == "TextureCharView" && CCharacter._CharacterView) 
		{
			CCharacter._CharacterView.RotateCharacter(vDelta);
		}
	} // OnDrag()
	
    void POPUP_DidFaceBook()
	{	        
		// The message goes into a JSON string escaped, as a level-up or badge line breaks it and a
		// title may hold a quote; the caption's line break is written escaped too.
		string sName = "\"name\":\"" + _sPopupMessage.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
		// The line break inside this literal is already written as an escaped \n, so it stays
		// valid in the JSON.
		string sCaption = "\"caption\":\"3D로 즐기는 최강 댄스게임, 탭소닉스타!!\\n새로워진 탭소닉, 이제는 3D로 즐기세요.\"";
    	string sLink = "\"link\":\"http://www.game-portal.example/games/212?os=android\"";	        
    	string sPicture = "\"picture\":\"http://img.game-portal.example/mstar/img/system/FB_90X88.jpg\"";
    	string sDescription = "\"description\":\"From TAPSONIC STAR\"";			
		// The fields are concatenated by hand in the order link, name, caption, picture,
		// description.
		string sJsonString = "{" + sLink + "," + sName + "," + sCaption + "," + sPicture + "," + sDescription + "}";
	
		// Set before posting and cleared by the Twitter path, so it records which network the last
		// post went to.
		INI.bSNS_FaceBook = true;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_openMessagePosting(1, sJsonString);
	}
	
	void POPUP_DidTwitter()
	{
		// Backslashes are escaped first so the escapes added afterwards aren't doubled; for
		// example, a title A"B becomes A\"B.
		string sJsonString = "{" + "\"message\":\"" + _sPopupMessage.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"" + "}";

		INI.bSNS_FaceBook = false;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_openMessagePosting(2, sJsonString);
	}
	
	void POPUP_MESSAGE()
	{
		string sLevel = string.Empty;
		string sGradeName = string.Empty;
		
		// Only 2 and 3 are mapped explicitly; any other value, such as 0 or 1, reads as Easy.
		if(IntegrateClass.nLevel == 2)
			sLevel = "Normal";
		else if(IntegrateClass.nLevel == 3)
			sLevel = "Hard";
		else
			sLevel = "Easy";
	
		// For 0–24 the grade is iGrade modulo 5: 0 F, 1 C, 2 B, 3 A, 4 S, so 17 gives Grade B. Any
		// other value leaves sGradeName empty and the message shows "()".
		switch(IntegrateClass.iGrade)
		{
			case 0:
			case 5:
			case 10:
			case 15:
			case 20:
				sGradeName = "Grade F";
				break;
			case 1:
			case 6:
			case 11:
			case 16:
			case 21:
				sGradeName = "Grade C";
				break;
			case 2:
			case 7:
			case 12:
			case 17:
			case 22:
				sGradeName = "Grade B";
				break;
			case 3:
			case 8:
			case 13:
			case 18:
			case 23:
				sGradeName = "Grade A";
				break;
			case 4:
			case 9:
			case 14:
			case 19:
			case 24:
				sGradeName = "Grade S";
				break;
		}
		
		// Only the first matching flag is used, checked in the order level-up, badge, first play,
		// new record; first play yields the same text as the default branch.
		if(IntegrateClass.bPlayerLevelUp)
		{
			string sLevelUp = IntegrateClass.iPlayerLevel + "Level로 LEVEL UP!!\n";
			_sPopupMessage = sLevelUp + IntegrateClass.selectedMusicData.Musician + " / "  +
			IntegrateClass.selectedMusicData.Title + " / " + sLevel + "에서 " + IntegrateClass.iScore + "점(" + sGradeName + ")를 획득하였습니다.";
		}
		else if(IntegrateClass.bPlayerGetBadge)
		{
			string sBadgeGet = "badge획득!!\n";
			_sPopupMessage = sBadgeGet + IntegrateClass.selectedMusicData.Musician + " / "  +
			IntegrateClass.selectedMusicData.Title + " / " + sLevel + "에서 " + IntegrateClass.iScore + "점(" + sGradeName + ")를 획득하였습니다.";
		}
		else if(IntegrateClass.bMusicFirstPlay)
		{	
			_sPopupMessage = IntegrateClass.selectedMusicData.Musician + " / " + IntegrateClass.selectedMusicData.Title + " / " + 
			sLevel + "에서 " + IntegrateClass.iScore + "점(" + sGradeName + ")를 획득하였습니다.";
		}
		else if(IntegrateClass.bPlayerNewRecord)
		{
			_sPopupMessage = IntegrateClass.selectedMusicData.Musician + " / " + IntegrateClass.selectedMusicData.Title + " / " + 
			sLevel + "에서 " + IntegrateClass.iScore + "점(" + sGradeName + ")으로 New Record를 달성하였습니다.";
		}
		else
		{
			_sPopupMessage = IntegrateClass.selectedMusicData.Musician + " / " + IntegrateClass.selectedMusicData.Title + " / " + 
			sLevel + "에서 " + IntegrateClass.iScore + "점(" + sGradeName + ")를 획득하였습니다.";
		}

	} // POPUP_MESSAGE()
	
} // class ResultScene_EventReceiver : MonoBehaviour
