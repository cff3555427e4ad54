/*
 * Swaps the preview character when a gender card is chosen, and pulses a click effect on the OK
 * button until the choice is confirmed. Create_Gender replaces the character and plays a spawn
 * effect; Fix_Gender confirms the choice once.
 */
using UnityEngine;

public class GenderSelectScene : MonoBehaviour
{
	public TweenPosition	tweenPosMale;
	public TweenPosition	tweenPosFemale;
	public TweenScale		tweenScaleMale;
	public TweenScale		tweenScaleFemale;
	public TweenPosition	tweenLabel;
	public TweenPosition	tweenLabel2;
	public GameObject		_goOK;
	public GameObject		goBlock;
	private bool			bOnceClick = false;
	private int				_iGender = 0;
	private GameObject		_effect;
	private GameObject		_goEffect;
	private float			_lastTime = 0.0f;
	private float			_fGroundHeight = -0.91f;
	private float			_interval = 1.0f;

	public void	Awake()
	{
		_goEffect = (GameObject)Resources.Load("Effect/CharEffect_Create/CharEffect_Create");
	}
	
	public void	Fix_Gender( ECharGender p_eCharGender )
	{
		if( bOnceClick == true ) {
			return;
		}
		if( p_eCharGender != ECharGender.NONE )
		{
			bOnceClick = true;
		}
		CMain.c_SceneManager.Fix_Gender();
		
		// A 1000-second interval in effect stops the pulses that Update shows on the OK button.
		_interval = 1000.0f;
	}
	
	public void	Create_Gender( ECharGender p_eCharGender )
	{
		// Picking the gender already shown does nothing while a character exists.
		if( InfoPlayer.g_iMyGender == (int)p_eCharGender && CMain.c_CharacterManager.myCharacter != null ) {
			return;
		}
		
		_iGender = (int)p_eCharGender;
		_fGroundHeight = -0.91f;
		
		InfoPlayer.g_iMyGender = (int)p_eCharGender;
		CMain.c_CharacterManager.Kill_Character( CMain.c_CharacterManager.myCharacter );
		CMain.c_SceneManager.Create_Gender( p_eCharGender );
		CMain.c_CharacterManager.myCharacter.comp.Set_GroundHeight( _fGroundHeight );
		CMain.c_CharacterManager.myCharacter.comp.Set_CharPosition( 0.0f, -3.0f );
		
		// The spawn effect is placed at the new character, turned 230 degrees about Y.
		_effect = (GameObject)Instantiate( _goEffect, CMain.c_CharacterManager.myCharacter.go.transform.position, Quaternion.Euler(0f,230f,0) );
		
		tweenLabel.Play (false);
		tweenLabel2.Play (false);
	}

	void Update()
	{
		// Nothing pulses until a nonzero gender has been stored; after that there is one click
		// effect every _interval seconds.
		if( _iGender == 0 ) {
			return;
		}
		
		if( Time.time < _lastTime + _interval ) {
			return;
		}
		
		_lastTime = Time.time;
		CMain.c_SceneManager.Show_ClickEffect( new Vector3(_goOK.transform.position.x, _goOK.transform.position.y, _goOK.transform.position.z+0.3f) );
	}
}
