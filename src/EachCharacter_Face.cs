/*
 * Drives a character's face texture with random blinks and timed random expression changes, chosen
 * from an emotion mode and the character's look direction. Init must run first. It finds the
 * parent's EachCharacter and loads seven face textures named from its first item's resource path
 * and name. It also collects the child SkinnedMeshRenderers and hides the second one. Each frame,
 * unless paused, Update runs Blink when blink mode is on and then Update_FaceChange. Both call
 * Set_FaceTexture, which maps the blink flag and face state to a texture and picks which of the
 * first two renderers is active. The Change and Revert methods set the emotion and zero the
 * last-change time, so the next change check measures its wait from time zero.
 */
using UnityEngine;

public class EachCharacter_Face : MonoBehaviour
{
	private EachCharacter	_comp;
	
	public bool				BlinkMode
	{
		set
		{
			_bBlinkMode = value;
		}
	}
	private bool			_bBlinkMode = true;							// 눈깜빡임 여부
	/// <summary>
	/// The base emotion that RevertEmotionMode restores after a temporary change from
	/// Change_InstantEmotionMode.
	/// </summary>
	private EFaceEmotion	_eOriginalFaceEmotion;
	private EFaceEmotion	_eFaceEmotion;								// 변경된 감정
	private EFaceState		_eFaceState;								// 변경된 얼굴 상태값
	
	private bool			_bBlinkState;								// 눈감고있는지에 대한 상태값
	private float			_fBlinkTimeInterval = 0.5f;				// 눈깜빡임 시간간격
	private float			_fBlinkTimeLast;							// 마지막 눈깜빡임 시간기록용
	private float			_fBlinkTimeExtra;							// 추가 눈깜빡임 시간간격			
	private float			_fCurrentTime;
	/// <summary>
	/// Extra seconds the eyes stay closed on the next blink; an expression change sets it to 0.2
	/// and the blink clears it when the eyes open.
	/// </summary>
	private float			_fBlinkHoldTime;
	private float			_fFaceChangeTimeInterval = 1.0f;			// 얼굴 변경 시간간격
	private float			_fFaceChangeTimeLast;						// 마지막 얼굴 변경 시간기록용
	private float			_fFaceChangeTimeExtra;						// 추가 얼굴 변경 시간간격
	
    private Texture 		_texFaceNormal;                                     // 일반 평소 표정
	private Texture 		_texFaceNormalLeft;                                 // 일반 왼쪽보기 표정
	private Texture 		_texFaceNormalRight;                                // 일반 오른쪽보기 표정
	private Texture 		_texFaceNormalBlink;                                // 일반 눈감은 표정
	private Texture 		_texFaceSmile;                                  // 웃는 표정
	private Texture 		_texFaceSmileBlink;                             // 웃는 표정
	private Texture 		_texFaceAngry;                                  // 화난 표정
    private Component[]     _compArrSkull;                                  // 두개골 배열
    private Texture 		_texFaceTex;                                    // 바뀔 표정
    private bool            bUpdateFacePause = false;                       // 표정업데이트 일시정지
	
	public void Init()
	{
		_comp = transform.parent.gameObject.GetComponent<EachCharacter>();
        
        CInfoTableCharItem charInfo = _comp.ListCCharItem[0].info; // 얼굴은 0번째에 저장됨
        // Each path is resource path + "Materials/" + resource name + a suffix; a missing resource
        // leaves that field null, and that texture is then applied as null.
        _texFaceNormal = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_Normal");
        _texFaceNormalLeft = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_NormalLeft");
        _texFaceNormalRight = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_NormalRight");
        _texFaceNormalBlink = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_NormalBlink");
        _texFaceSmile = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_Smile");
        _texFaceSmileBlink = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_SmileBlink");
        _texFaceAngry = (Texture)Resources.Load(charInfo.strResourcePath + "Materials/" + charInfo.strResourceName + "_Angry");

        // Set_FaceTexture indexes entries 0 and 1, so the face needs at least two
        // SkinnedMeshRenderers below it.
        _compArrSkull = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        _compArrSkull[1].gameObject.active = false; // 이빨 감추기
	}
	
    public void Pause_Face(bool p_bPause)
    {
        bUpdateFacePause = p_bPause;
    }

	private void Update()
	{
        if (bUpdateFacePause == false)
        {
            if (_bBlinkMode == true)
            {
                Blink();
            }
            Update_FaceChange();
        }
	}
	
    /// <summary>
    /// 눈깜빡임
    /// </summary>
	public void Blink()
	{
		// A new blink is allowed once Time.time reaches the last blink end plus 0.5 seconds plus a
		// random extra of 0 to 3 seconds.
		if(Time.time < _fBlinkTimeLast + _fBlinkTimeInterval + _fBlinkTimeExtra)
		{
			return;
		}
		
		// On the first allowed frame the eyes close and the close time is stamped; the gate above
		// stays open because _fBlinkTimeLast is not updated until the eyes open.
		if(_bBlinkState == false)
		{
			_bBlinkState = true;
			Set_FaceTexture();
			
			_fCurrentTime = Time.time;
		}
		
		if(_bBlinkState == true)
		{
			// Example: eyes closed at t = 10 with a hold time of 0.2 open on the first frame after
			// t = 10.3, and the next blink waits until at least 10.8 plus the new random extra.
			if(Time.time - _fCurrentTime > 0.1f + _fBlinkHoldTime)
			{
				_bBlinkState = false;
				Set_FaceTexture();
				
				_fBlinkHoldTime = 0.0f;
				
				_fBlinkTimeLast = Time.time;
				_fBlinkTimeExtra = Random.Range(0.0f, 3.0f);
			}
		}
	}
	
    /// <summary>
    /// 표정변경
    /// </summary>
	public void Update_FaceChange()
	{		
		// Expression changes wait at least 1 second plus a random extra of 0 to 5 seconds after
		// the previous change.
		if(Time.time < _fFaceChangeTimeLast + _fFaceChangeTimeInterval + _fFaceChangeTimeExtra)
		{
			return;
		}
		
		EFaceState eCurrentFaceState = _eFaceState;
		
		int iRandomValue;
		// The integer Range excludes its maximum, so the roll is 1 to 100: in NORMAL, 1–33 gives a
		// front look, 34–66 a left look and 67–100 a right look; SMILE and ANGRY split at 50.
		iRandomValue = Random.Range(1, 101);
		
		switch(_eFaceEmotion)
		{
			case EFaceEmotion.NORMAL:
				if (iRandomValue <= 33)
				{
					_eFaceState = EFaceState.NORMAL;
				}
				else if (iRandomValue > 33 && iRandomValue <= 66)
				{
					_eFaceState = EFaceState.NORMALLEFT;
				}
				else if (iRandomValue > 66)
				{
					_eFaceState = EFaceState.NORMALRIGHT;
                }
				break;
				
			case EFaceEmotion.SMILE:
                if (iRandomValue <= 50)
                {
                    _eFaceState = EFaceState.NORMAL;
                }
                else if (iRandomValue > 50)
                {
                    _eFaceState = EFaceState.SMILE;
                }
                break;
                
            case EFaceEmotion.ANGRY:
                if (iRandomValue <= 50)
                {
                    _eFaceState = EFaceState.NORMAL;
                }
                else if (iRandomValue > 50)
                {
                    _eFaceState = EFaceState.ANGRY;
                }
                break;
				
			// 고정형
			case EFaceEmotion.NORMALFIX:
				_eFaceState = EFaceState.NORMAL;
				break;
				
			case EFaceEmotion.NORMALLEFTFIX:
				_eFaceState = EFaceState.NORMALLEFT;
				break;
				
			case EFaceEmotion.NORMALRIGHTFIX:
				_eFaceState = EFaceState.NORMALRIGHT;
				break;
				
			case EFaceEmotion.SMILEFIX:
				_eFaceState = EFaceState.SMILE;
				break;
				
			case EFaceEmotion.ANGRYFIX:
				_eFaceState = EFaceState.ANGRY;
				break;
				
			case EFaceEmotion.SLEEPFIX:
				_eFaceState = EFaceState.SLEEP;
				break;

			default:
				Debug.LogError("정해지지 않은 감정모드!!");
				break;			
		}
		
		// 캐릭터 시선에 따른 얼굴 바뀌기
		if(_comp.CharLookAtState == ECharLookAtState.LEFT && _eFaceState == EFaceState.NORMALRIGHT)
		{
			_eFaceState = EFaceState.NORMAL;
		}
		else if(_comp.CharLookAtState == ECharLookAtState.RIGHT && _eFaceState == EFaceState.NORMALLEFT)
		{
			_eFaceState = EFaceState.NORMAL;
		}
		
		// The texture is only set when the state really changed; zeroing _fBlinkTimeLast measures
		// the blink wait from time zero, and the 0.2 hold keeps the next blink closed longer.
		if(eCurrentFaceState != _eFaceState)
		{
			Set_FaceTexture();
			
			_fBlinkTimeLast = 0.0f;
			_fBlinkHoldTime = 0.2f;
		}
		
		_fFaceChangeTimeLast = Time.time;
		_fFaceChangeTimeExtra = Random.Range(0.0f, 5.0f);
	}
	
    /// <summary>
    /// 표정 텍스쳐 세팅
    /// </summary>
	public void Set_FaceTexture()
	{
		// While blinking, the three normal states share the closed-eye texture and SMILE uses its
		// own blink texture. ANGRY keeps the angry texture whether blinking or not, and SLEEP uses
		// the closed-eye texture in both branches.
		if(_bBlinkState == true)
		{
			switch(_eFaceState)
			{
				case EFaceState.NORMAL:
	                _compArrSkull[0].gameObject.active = true;
	                _compArrSkull[1].gameObject.active = false;
					_texFaceTex = _texFaceNormalBlink;
					break;

                case EFaceState.NORMALLEFT:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
                    _texFaceTex = _texFaceNormalBlink;
                    break;

                case EFaceState.NORMALRIGHT:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
                    _texFaceTex = _texFaceNormalBlink;
                    break;

                case EFaceState.SMILE:
                    // SMILE is the only state that shows renderer 1 and hides renderer 0; every
                    // other state does the reverse.
                    _compArrSkull[0].gameObject.active = false;
                    _compArrSkull[1].gameObject.active = true;
                    _texFaceTex = _texFaceSmileBlink;
                    break;

                case EFaceState.ANGRY:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
                    _texFaceTex = _texFaceAngry;
                    break;
					
				case EFaceState.SLEEP:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
					_texFaceTex = _texFaceNormalBlink;
					break;
			}
		}
		else
		{
			switch(_eFaceState)
			{
	            case EFaceState.NORMAL:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
	                _texFaceTex = _texFaceNormal;
	                break;

	            case EFaceState.NORMALLEFT:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
	                _texFaceTex = _texFaceNormalLeft;
	                break;

	            case EFaceState.NORMALRIGHT:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
	                _texFaceTex = _texFaceNormalRight;
	                break;

                case EFaceState.SMILE:
                    _compArrSkull[0].gameObject.active = false;
                    _compArrSkull[1].gameObject.active = true;
                    _texFaceTex = _texFaceSmile;
                    break;

                case EFaceState.ANGRY:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
                    _texFaceTex = _texFaceAngry;
                    break;
					
				case EFaceState.SLEEP:
                    _compArrSkull[0].gameObject.active = true;
                    _compArrSkull[1].gameObject.active = false;
					_texFaceTex = _texFaceNormalBlink;
					break;
			}
		}

		// The chosen texture goes onto the first material of the SkinnedMeshRenderer that
		// GetComponentInChildren returns.
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].mainTexture = _texFaceTex; // 얼굴 텍스춰 바꾸기
	}
	
	/// <summary>
	/// Sets both the base emotion and the current one, unlike Change_InstantEmotionMode, which
	/// changes only the current one so that RevertEmotionMode can return to the base.
	/// </summary>
	public void Change_OriginalEmotionMode(EFaceEmotion p_eFaceEmotion)
	{
		_eOriginalFaceEmotion = p_eFaceEmotion;
		_eFaceEmotion = _eOriginalFaceEmotion;
		_fFaceChangeTimeLast = 0.0f;
	}
	
	public void Change_InstantEmotionMode(EFaceEmotion p_eFaceEmotion)
	{
		_eFaceEmotion = p_eFaceEmotion;
		_fFaceChangeTimeLast = 0.0f;
	}
	
	public void RevertEmotionMode()
	{
		_eFaceEmotion = _eOriginalFaceEmotion;
		_fFaceChangeTimeLast = 0.0f;
	}
	
	/// <summary>
	/// Sets the state and texture at once; the next expression change that comes due can replace
	/// it.
	/// </summary>
	public void Change_FaceState(EFaceState p_eFaceState)
	{
		_eFaceState = p_eFaceState;
		Set_FaceTexture();
	}
	
	/// <summary>
	/// LEFT and RIGHT force the matching side-looking face; NONE restores the base emotion instead
	/// of setting a face.
	/// </summary>
	public void Set_LookAt(ECharLookAtState p_eLook)
	{
		switch(p_eLook)
		{
			case ECharLookAtState.LEFT:
				Change_FaceState(EFaceState.NORMALLEFT);
				break;
			
			case ECharLookAtState.RIGHT:
				Change_FaceState(EFaceState.NORMALRIGHT);
				break;
			
			case ECharLookAtState.NONE:		
				RevertEmotionMode();
				break;
		}
	}
}
