/*
 * Handles clicks on the gender select buttons, telling them apart by GameObject name. Button_M and
 * Button_F pull the chosen card forward and enlarge it, push the other card back, and create that
 * gender's character. Button_OK confirms the choice, or shows a notice popup if none was made. The
 * fields are static, so every button shares one scene reference and one selected gender.
 */
using UnityEngine;

public class GenderSelectScene_EventReceiver : MonoBehaviour
{
	private static GameObject	_go;
	private static GenderSelectScene _genderSelectScene = null;
	private static ECharGender		eSelectCharGender = ECharGender.NONE;
	
	void Awake()
	{
		// Only the first Awake that finds _go null searches the scene for GenderSelectScene; later
		// buttons reuse that reference.
		if( _go == null ) {
			_go = GameObject.Find ("GenderSelectScene");
			_genderSelectScene = _go.GetComponent<GenderSelectScene>();
		}
	}
	
	private void ClickEffectBig() {
		if( CMain.c_SceneManager != null ) {
			CMain.c_SceneManager.Show_ClickEffectBig( new Vector3(transform.position.x, transform.position.y, transform.position.z-1.0f) );
			CMain.c_SceneManager.PlayEffectSound( "ButtonClickBig" );
		}
	}
	
	private void ClickEffect() {
		if( CMain.c_SceneManager != null ) {
			CMain.c_SceneManager.Show_ClickEffect( new Vector3(transform.position.x, transform.position.y, transform.position.z-1.0f) );
			CMain.c_SceneManager.PlayEffectSound( "ButtonClick" );
		}
	}
	
	private void OnClick()
	{
		// Clicking the card that is already selected falls through every branch and does nothing.
		// The selected card moves to z -400 and scale 1.2, while the other returns to z 0 and
		// scale 1.
		if( gameObject.name == "Button_M" && eSelectCharGender != ECharGender.MALE )
		{
			ClickEffectBig();
			eSelectCharGender = ECharGender.MALE;
			// Each tween starts from the card's current transform, so a switch during a running
			// tween begins where the card is now. Reset followed by Play restarts the tween.
			_genderSelectScene.tweenPosMale.from = _genderSelectScene.tweenPosMale.transform.localPosition;
			_genderSelectScene.tweenPosMale.to = new Vector3(-300.0f, -2.0f, -400.0f);
			_genderSelectScene.tweenPosMale.Reset();
			_genderSelectScene.tweenPosMale.Play ();
			_genderSelectScene.tweenScaleMale.from = _genderSelectScene.tweenPosMale.transform.localScale;
			_genderSelectScene.tweenScaleMale.to = new Vector3(1.2f, 1.2f, 1.2f);
			_genderSelectScene.tweenScaleMale.Reset();
			_genderSelectScene.tweenScaleMale.Play ();
			
			_genderSelectScene.tweenPosFemale.from = _genderSelectScene.tweenPosFemale.transform.localPosition;
			_genderSelectScene.tweenPosFemale.to = new Vector3(300.0f, -2.0f, 0.0f);
			_genderSelectScene.tweenPosFemale.Reset();
			_genderSelectScene.tweenPosFemale.Play ();
			_genderSelectScene.tweenScaleFemale.from = _genderSelectScene.tweenScaleFemale.transform.localScale;
			_genderSelectScene.tweenScaleFemale.to = new Vector3(1.0f, 1.0f, 1.0f);
			_genderSelectScene.tweenScaleFemale.Reset();
			_genderSelectScene.tweenScaleFemale.Play ();
			
			_genderSelectScene.Create_Gender( eSelectCharGender );
		}
		else if( gameObject.name == "Button_F" && eSelectCharGender != ECharGender.FEMALE )
		{
			ClickEffectBig();
			eSelectCharGender = ECharGender.FEMALE;
			_genderSelectScene.tweenPosFemale.from = _genderSelectScene.tweenPosFemale.transform.localPosition;
			_genderSelectScene.tweenPosFemale.to = new Vector3(300.0f, -2.0f, -400.0f);
			_genderSelectScene.tweenPosFemale.Reset();
			_genderSelectScene.tweenPosFemale.Play ();
			_genderSelectScene.tweenScaleFemale.from = _genderSelectScene.tweenScaleFemale.transform.localScale;
			_genderSelectScene.tweenScaleFemale.to = new Vector3(1.2f, 1.2f, 1.2f);
			_genderSelectScene.tweenScaleFemale.Reset();
			_genderSelectScene.tweenScaleFemale.Play ();
			
			_genderSelectScene.tweenPosMale.from = _genderSelectScene.tweenPosMale.transform.localPosition;
			_genderSelectScene.tweenPosMale.to = new Vector3(-300.0f, -2.0f, 0.0f);
			_genderSelectScene.tweenPosMale.Reset();
			_genderSelectScene.tweenPosMale.Play ();
			_genderSelectScene.tweenScaleMale.from = _genderSelectScene.tweenScaleMale.transform.localScale;
			_genderSelectScene.tweenScaleMale.to = new Vector3(1.0f, 1.0f, 1.0f);
			_genderSelectScene.tweenScaleMale.Reset();
			_genderSelectScene.tweenScaleMale.Play ();
			
			_genderSelectScene.Create_Gender( eSelectCharGender );
		}
		else if( gameObject.name == "Button_OK" )
		{
			ClickEffect();
			// With no gender chosen, a small click effect and a one-button popup appear, and
			// nothing is confirmed.
			if( eSelectCharGender == ECharGender.NONE ) {
				Instantiate( CMain.c_SceneManager.g_goGUIClickSmall, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.Euler(0.0f,0.0f,0.0f) );
				PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("캐릭터를 생성하세요.","원하시는 카드를 터치하면 캐릭터가 생성됩니다."), new CPopupManagerButton("확인"));
				PopupManager.Play();
			} else {
				// Activates goBlock before confirming; Fix_Gender itself ignores any confirmation
				// after the first.
				_genderSelectScene.goBlock.SetActiveRecursively( true );
				Instantiate( CMain.c_SceneManager.g_goGUIClickSmall, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.Euler(0.0f,0.0f,0.0f) );
				_genderSelectScene.Fix_Gender( eSelectCharGender );
			}
		}
	}
}
