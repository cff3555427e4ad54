/*
 * Runs an intro overlay: two seconds in, a greeting is typed out. Close then reverses the label
 * and character tweens and destroys the object, on a schedule counted from Awake.
 */
using UnityEngine;

public class InGameEffect_Intro : MonoBehaviour
{
	public TweenPosition	_twMale;
	public TweenPosition	_twFemale;
	public TweenPosition	_twLabel;
	public GameObject		_golabelIntro;
	public UILabel			_lableIntro;
	
	public TweenColor twColorBG;
	float _fStartTime = 0.0f;
	
	void Awake()
	{
		_fStartTime = Time.time; 
		
		float fTime = 2.0f;
		Invoke( "Start_LabelText", fTime );
	}
	
	public void Close()
	{
		twColorBG.enabled = true;
		
		// Timed from Awake, not from Close: the tweens are hidden 5.5 s after the start, or at
		// once if that time has passed, and the object is destroyed at 7.5 s.
		float fTime = 5.5f-(Time.time-_fStartTime);
		fTime = Mathf.Max(0.0f, fTime);
		
		Invoke( "HideMC", fTime );
		
		fTime = 7.5f-(Time.time-_fStartTime);
		Invoke( "Destroy", fTime );
	}
	
	private void Start_LabelText()
	{
		_golabelIntro.SetActiveRecursively( true );
		
		string sMessage = string.Empty;
		
		// A player at level 1 with no experience gets the first-stage message; other players get
		// one built from their title and nickname.
		if( InfoPlayer.g_iMyLevel == 1 && InfoPlayer.g_iMyExp == 0 ) {
			sMessage = "드디어 첫 무대!\n긴장하지 말고~ 눈 크게 뜨고~!\n화이팅!";
		} else {
			 sMessage = InfoPlayer.g_sMyTitle+" "+InfoPlayer.g_sNick + "의\n멋진 무대가 시작됩니다!\n박수로 환영해주세요!";
		}
		
		NGUI_TypewriterEffect twTE = _golabelIntro.AddComponent<NGUI_TypewriterEffect>();
		twTE.charsPerSecond = 25;
		twTE.Init( sMessage );
	}
	
	private void HideMC()
	{
		_twLabel.Play( false );
		_twMale.Play( false );
		_twFemale.Play( false );
	}
	
	private void Destroy()
	{
		Destroy(gameObject);
	}
}
