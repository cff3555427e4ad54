/*
 * Routes UI input on this GameObject to the ShopScene component, which Awake looks up by name, and
 * picks the action from this object's own name. OnPress pauses the music list thumbnail redraw
 * while the list or foreground is held, and schedules it again on release. OnClick plays a click
 * sound, then switches panels, changes scene or opens popups. Names with underscores carry an
 * index in their third segment.
 */
using System;
using UnityEngine;

public class ShopScene_EventReceiver : MonoBehaviour
{
	private GameObject _objShop = null;
	private ShopScene _shopScene = null;
	
	void Awake()
	{
		// The lookup runs once. If no object has that name, _shopScene stays null and OnClick
		// returns early.
		_objShop = GameObject.Find("ShopScene");
		
		if (_objShop)
		{
			_shopScene = _objShop.GetComponent<ShopScene>();
		}
    }
	
	void ClickEffectBig()
	{
		// The effect sits at the button's position offset by -1 on z, e.g. a button at z 0 gets
		// its effect at z -1.
		CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z -1));
        CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
    }

    void ClickEffect()
    {
        CMain.c_SceneManager.Show_ClickEffect(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 1));
        CMain.c_SceneManager.PlayEffectSound("ButtonClick");
    }
	
	void OnPress(bool p_bool)
	{
		if (this.name.Contains("MusicList") || this.name == "Foreground")
		{
			if (p_bool)
			{
				// Pressing cancels any pending thumbnail redraw while the list is held.
				_shopScene.CancelInvoke("Draw_MusicListThumbnail");
			}
			else
			{
				// Releasing schedules the redraw one second later, so repeated press-release pairs
				// keep pushing it back.
				_shopScene.Invoke("Draw_MusicListThumbnail", 1f);
			}
		}
	}
	
	void OnClick()
	{
		if(_shopScene == null)
			return;
		
		// ButtonBack's ClickEffect plays the click itself.
		if (CMain.c_SceneManager && this.name != "ButtonBack")
        {
            CMain.c_SceneManager.PlayEffectSound("ButtonClick");
        }
		
		if (this.name == "ButtonBack")
		{
			ClickEffect();
			_shopScene.Back();
		}		
		else if (this.name == "ButtonPoint")
		{			
			_shopScene.Show_PointPanel();
		}
		else if (this.name == "ButtonCoin")
		{			
			_shopScene.Show_CoinPanel();
		}
		else if (this.name == "ButtonMusic")
		{
			_shopScene.Show_MusicPanel();
		}
		else if (this.name == "ButtonGameItem") // 임시보관함으로 바로 넘어가기.
        {
			INI.nDefaultMenuMyPage = 2;
			CMain.g_OldSceneShop = CMain.g_OldScene; // 진입전 SCENE 손쉽게 돌아가기 위해.
			CMain.c_SceneManager.ChangeScene(EScene.eMyPageScene);
        }
        else if (this.name == "ButtonShop")
        {
            // A true result from Show_CoinPanel triggers the already-moved message.
            if (_shopScene.Show_CoinPanel())
            {
                PopupManager.SystemMessage("이미 뮤직코인 충전 샵으로 이동 된 상태입니다.", 1.5f);
            }
        }
        
		// This chain is separate from the one above, so a single name can match one branch in
		// each.
		if(this.name.Contains("Button_PurchaseMusic"))
		{
			if(_shopScene)
			{
				// For Button_PurchaseMusic_3, split[2] is "3", which gives index 3.
				string[] split = name.Split('_');	

				int result = Convert.ToInt16(split[2]);
				
				if(result >= 0)
				{					
					_shopScene.ShowPurchaseMusicPopUp(result);
				}
			}
		}
		else if (this.name == "Button_CancelPurchase")
		{
			_shopScene.HidePurchaseMusicPopUp();
		}
		else if (this.name == "Button_RealPurchase")
		{
			_shopScene.SetBlock(true);
			
			_shopScene.HidePurchaseMusicPopUp();
			
			bool isMusicCoin = false;
			
			// The loop stops at the first row matching the pending product ID, whether or not the
			// player can afford it.
			for(int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
            {
                if (InfoPlayer.g_BribeVel_ProductID == InfoMusicTable.GetInstance.g_DataList[i].Product_NonCom)
                {	
                	// Points are compared with the sale price when the row is on sale, otherwise
                	// with the regular price. Zero points never qualify.
                	if(InfoPlayer.g_iMyMusicPoint > 0)
					{
						if(InfoMusicTable.GetInstance.g_DataList[i].bSale_NonCom == true)
						{
							if(InfoPlayer.g_iMyMusicPoint >= InfoMusicTable.GetInstance.g_DataList[i].iSaleMusicPoint_NonCom)
							{
								isMusicCoin = true;
                    		}
						}
						else
						{
							if(InfoPlayer.g_iMyMusicPoint >= InfoMusicTable.GetInstance.g_DataList[i].iMusicPoint_NonCom)
							{
								isMusicCoin = true;
                    		}
						}
					}
					
					break;
                }
            }
			
			if(isMusicCoin)
			{
				int count = 1;
				
				// The request sends a SHA hash of the player ID joined with the INI key, along
				// with the product, the account and a count of one.
				string joinedKey = InfoPlayer.g_PPID + INI.HashKey;
					
				string hashPPID = DownManager.SHA(joinedKey);
				
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_purchaseProductsSingleId(InfoPlayer.g_BribeVel_ProductID, InfoPlayer.g_iMusicCoinAccountID, count, hashPPID);					
			}
			else
			{
				// When points fall short, the popup's two buttons send their messages to the
				// ShopScene object.
				PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("뮤직 구매", "뮤직 코인이 부족합니다.\n뮤직 코인 구매창으로 이동합니다."),
				new CPopupManagerButton("확인", _shopScene.gameObject, "POPUP_DidShop"),
				new CPopupManagerButton("닫기", _shopScene.gameObject, "POPUP_DidBlock"));
				
				PopupManager.Play();
			}
		}
		else if (this.name.Contains("Button_Coin_"))
		{
			if(_shopScene)
			{
				// Button_Coin_2 yields index 2 here. Button_Point_ names below split the same way.
				string[] split = name.Split('_');	

				int result = Convert.ToInt16(split[2]);
				
				_shopScene.ShowCoinPopup(result);
			}
		}
		else if (this.name.Contains("Button_Point_"))
		{
			if(_shopScene)
			{
				string[] split = name.Split('_');	

				int result = Convert.ToInt16(split[2]);
				
				_shopScene.ShowPointPopup(result);
			}
		}
	}
}
