/*
 * Drives a character's legacy Animation component, working almost entirely on the BODY item's
 * object. Init must run first: it takes the EachCharacter sibling and its item list, builds info
 * entries for the look-at, breath, sign and random idle clips, adds every entry as a clip and
 * starts IDLE. Basic states and named special animations are cross-faded through Play_Ani, which
 * also sets breath, item visibility, face emotion and look-at for each entry. A timed overlay on
 * the TOP layer fades in, holds and fades out on its own. Each Update advances those timers, turns
 * four look-at clip weights toward a target, ends finished sign clips and places the shadow.
 */
using UnityEngine;
using System.Collections.Generic;

public class EachCharacter_Animation : MonoBehaviour
{
	/// <summary>
	/// Set in Init; nearly every method reads the head bone, gender, state or emotion calls from
	/// it, so Init must come before any other call.
	/// </summary>
	private EachCharacter _comp;
	
	private string		_strAnimationPath;
	private int			_nAnimationWrap;
	private int	 		_nAnimationLayer;
	private ECharAniState _eAniState = ECharAniState.NOTHING;
	
	private float 		_fLookAtHoldTime = 0.0f;
	
	/// <summary>
	/// After Init this is the same list object EachCharacter exposes, indexed by ECharItemParts;
	/// the BODY entry's GameObject holds the Animation that receives every clip.
	/// </summary>
	private List<CCharItem>		_listCCharItem = new List<CCharItem>();
	
	/// <summary>
	/// Set by LookAtTarget; while it is non-null, Update turns the starting-point helper toward it
	/// each frame.
	/// </summary>
	private GameObject 	_goLookAtTarget = null; 
	private GameObject 	_goLookAtTargetScreen = null; 
	
	/// <summary>
	/// Child helper created in Init; Update moves it to the head bone and rotates it toward the
	/// target, and its local Euler angles feed the head angle math.
	/// </summary>
	private GameObject 	_goLookAtStartingPoint = null;
	
	/// <summary>
	/// Entry last passed to Play_Ani; Play_AniState compares against it to skip replays, and
	/// Stop_TopLayerAni and Pause_Resume_SpecialAni read its emotion, name and speed.
	/// </summary>
	private CInfoTableCharAni _CurrentCInfoTableCharAni = null;

	/// <summary>
	/// Target weights for the four look-at clips, computed each frame in Update_HeadMovement; the
	/// _old fields below hold the weights actually applied last frame, used for smoothing.
	/// </summary>
	private float _fViewRight = 0.0f;
	private float _fViewLeft = 0.0f;
	
	private float _fViewDown = 0.0f;
	private float _fViewUp = 0.0f;
	
	private float _fViewRight_old = 0.0f;
	private float _fViewLeft_old = 0.0f;
	
	private float _fViewDown_old = 0.0f;
	private float _fViewUp_old = 0.0f;

	/// <summary>
	/// Set by Sign_Yes and Sign_No; Update polls these and switches a sign clip off once it stops
	/// playing.
	/// </summary>
	private bool _bSignYesState = false;
	private bool _bSignNoState = false;
	
	/// <summary>
	/// Top-layer overlay timing: the timer counts seconds since start, FadeLength is used for both
	/// fade in and fade out, and Length is the timer value where fade out begins.
	/// </summary>
	private bool _bIsPlayTopLayerAni = false;
	private float _fTopLayerAni_Timer = 0.0f;
	private float _fTopLayerAni_Length = 0.0f;
	private float _fTopLayerAni_FadeLength = 0.0f;
	
	/// <summary>
	/// Auto-stop for a special animation: once the timer passes the length, Update_SpecialAni
	/// cross-fades back to IDLE.
	/// </summary>
	private bool _bIsPlaySpecialAniTimer = false;
	private float _fSpecialLayerAni_Timer = 0.0f;
	private float _fSpecialLayerAni_Length = 0.0f;
	
	private CInfoTableCharAni _TopLayerAni = null;
	
	/// <summary>
	/// Set by Pause_Resume_SpecialAni; while true, Update_TopLayerAni does not advance the overlay
	/// timer, so its weight is frozen.
	/// </summary>
	private bool _bTopAniPause = false;
	
	//System_Layer_Ani
	private CInfoTableCharAni[] _arrCInfoTableCharSystemAni = new CInfoTableCharAni[(int)ECharSystemAniType.LENGTH];
	/// <summary>
	/// Indexed by ECharAniState; Init_BasicAni fills the IDLE slot, and Play_AniState plays from
	/// this array.
	/// </summary>
	private CInfoTableCharAni[] _arrCInfoTableCharBasicAni = new CInfoTableCharAni[(int)ECharAniState.BASIC_ANI_LENGTH];
	/// <summary>
	/// Special animations keyed by strName; the first entry added under a name stays, and each
	/// insertion also adds the clip to the body.
	/// </summary>
	private Dictionary<string, CInfoTableCharAni> _dicCInfoTableCharSpecialAni = new Dictionary<string, CInfoTableCharAni>();
	
	
	/// <summary>
	/// Whether the head follows the target; it is cleared when look-at is disabled, when there is
	/// no target and when the hold time runs out, and Update_HeadMovement then aims all look-at
	/// weights at zero.
	/// </summary>
	private bool _bHeadMovementState = true;
	/// <summary>
	/// Copied from bLookAtEnable of each entry Play_Ani plays; when false, LookAtTarget does
	/// nothing and Update skips the head logic.
	/// </summary>
	private bool _bLookAtEnable = true;	

	
	/// <summary>
	/// Looks the name up among special animations; an unknown name does nothing.
	/// </summary>
	public void Play_TopLayerAni(string p_strName, float p_Length, float p_FadeLength)
	{
		if(_dicCInfoTableCharSpecialAni.ContainsKey(p_strName) == true)
		{
			Play_TopLayerAni( _dicCInfoTableCharSpecialAni[p_strName], p_Length, p_FadeLength);
		}
		
	}
	/// <summary>
	/// Starts the overlay, or lengthens it when already playing; the emotion of the overlay entry
	/// is applied in both cases.
	/// </summary>
	public void Play_TopLayerAni(CInfoTableCharAni p_ca, float p_Length, float p_FadeLength)
	{
		// Only entries whose own layer is TOP are accepted, so a base-layer clip cannot be driven
		// by the overlay timer.
		if(p_ca.nLayer != (int)ECharAniLayer.TOP)
		{
			Debug.LogWarning("실패! 안전을 위하여, CInfoTable.nLayer가 ECharAniLayer.TOP인경우에만, TopLayer애니메이션이 작동하게 되어있다.");
			return;
		}
		
		// Fresh start: the clip is set to weight 0 so that Update_TopLayerAni can fade it in from
		// the timer.
		if(_bIsPlayTopLayerAni==false)
		{
			_bIsPlayTopLayerAni = true;
			_fTopLayerAni_Timer = 0.0f;
			_fTopLayerAni_Length = p_Length;
			_fTopLayerAni_FadeLength = p_FadeLength;
			
			
			_TopLayerAni = p_ca;
			
			// 사용한 애니메이션을 바로 붙인다.(Lazy Insert)
			if(_listCCharItem[(int)ECharItemParts.BODY].go.animation.GetClip(p_ca.strName) == null)
			{
				// The clip is added to the body the first time it is used.
				Add_Ani(p_ca);
			}
			// Layer, zero weight and enabled are set on the state directly; the weight then rises
			// only through Update_TopLayerAni.
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[p_ca.strName].layer = (int)ECharAniLayer.TOP;
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[p_ca.strName].weight = 0.0f;
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[p_ca.strName].enabled = true;
			
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.Play();
		}
		else
		{
			// In fade out, the timer is remapped into the fade-in range at the same weight, so the
			// overlay fades back in without a jump. Example: FadeLength 0.5, Length 3, timer 3.2
			// gives weight 0.6 and a new timer 0.3, which Update_TopLayerAni reads as weight 0.6
			// rising.
			if(_fTopLayerAni_Timer > _fTopLayerAni_Length )
			{
				// 이미 FadeOut이 진행중이므로,  다시 애니메이션 시간을 늘린다.
				float fCurrentWeight;
				fCurrentWeight = Mathf.Lerp( 1.0f, 0.0f, (_fTopLayerAni_Timer - _fTopLayerAni_Length) / _fTopLayerAni_FadeLength);
				
				_fTopLayerAni_Timer = _fTopLayerAni_FadeLength * fCurrentWeight;
				
			}
			else
			{
				// Not yet fading out: the elapsed time is added to the length, but never beyond
				// the new p_Length. Example: Length 3, timer 1, p_Length 5 gives a length of 4;
				// with p_Length 3 it stays 3.
				_fTopLayerAni_Length += _fTopLayerAni_Timer;
				if(_fTopLayerAni_Length > p_Length)
				{
					_fTopLayerAni_Length = p_Length;
				}
			}
		}
		
		// The emotion is reset first, so an overlay with IGNORE leaves the character in its
		// reverted emotion.
		_comp.RevertEmotionMode();
		if(p_ca.eFaceEmotion != EFaceEmotion.IGNORE)
		{
			_comp.Change_InstantEmotionMode(p_ca.eFaceEmotion);
		}
		
	} // Play_TopLayerAni
	/// <summary>
	/// Three phases by timer: below FadeLength the weight rises as timer / FadeLength; between
	/// FadeLength and Length nothing is written, so the last fade-in weight stays; past Length the
	/// weight falls. Mathf.Lerp clamps its factor, so the weight reaches exactly 0 once the timer
	/// is Length + FadeLength and the overlay stops. Example: FadeLength 0.5, Length 3 fades in
	/// over 0 to 0.5 s, holds, fades out over 3 to 3.5 s.
	/// </summary>
	private void Update_TopLayerAni()
	{
		if(_bIsPlayTopLayerAni==false)
		{
			return;
		}
		
		if(_bTopAniPause==true)
		{
			return;
		}
		
		_fTopLayerAni_Timer += Time.deltaTime;
				
		if(_fTopLayerAni_Timer < _fTopLayerAni_FadeLength)
		{
			float fCurrentWeight;
			fCurrentWeight = Mathf.Lerp( 0.0f, 1.0f, _fTopLayerAni_Timer / _fTopLayerAni_FadeLength);
			
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[_TopLayerAni.strName].weight = fCurrentWeight;
		}
		else if(_fTopLayerAni_Timer > _fTopLayerAni_Length)
		{
			float fCurrentWeight2;
			fCurrentWeight2 = Mathf.Lerp(1.0f, 0.0f, (_fTopLayerAni_Timer - _fTopLayerAni_Length) / _fTopLayerAni_FadeLength);
			
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[_TopLayerAni.strName].weight = fCurrentWeight2;
			
			if(fCurrentWeight2 <= 0.0f)
			{
				Stop_TopLayerAni();
			}
		}
		
	} //Update_TopLayerAni
	/// <summary>
	/// Ends the overlay and gives back the emotion of the current base animation, which the
	/// overlay's own emotion had replaced; the clip itself stays enabled at weight 0.
	/// </summary>
	private void Stop_TopLayerAni()
	{
		_bIsPlayTopLayerAni = false;	
		
		if(_CurrentCInfoTableCharAni.eFaceEmotion != EFaceEmotion.IGNORE)
		{
			_comp.Change_InstantEmotionMode(_CurrentCInfoTableCharAni.eFaceEmotion);
		}
	} // Stop_TopLayerAni
	
	
	
	/// <summary>
	/// Order matters: the item list must already be filled because every later step reaches the
	/// BODY object; entries must exist before Add_AllAni, and clips must be added before IDLE is
	/// played.
	/// </summary>
	public void Init()
	{
		_comp = GetComponent<EachCharacter>();
		
		_listCCharItem = _comp.ListCCharItem;
		
		_goLookAtStartingPoint = new GameObject("LookAtStartPoint");
		_goLookAtStartingPoint.transform.parent = gameObject.transform;
		

		Init_BasicAni();
		Add_AllAni();
		
		Play_AniState(ECharAniState.IDLE, CCharINI.fFadeLength, true);
		
		// Enables the look-at clips if the idle entry allows look-at; with a null target and zero
		// time, Update clears head movement on the next frame.
		LookAtTarget(null, 0.0f);
	} // Init
	/// <summary>
	/// Builds system and idle entries for the character's gender. Each entry loads the prefab at
	/// its resource path and takes that prefab's default Animation clip; look-at clips clamp
	/// forever, breath and idle loop, and sign clips play once. Any other gender only logs an
	/// error, leaving the arrays empty.
	/// </summary>
	private void Init_BasicAni()
	{
		//System_Layer1_Ani
		CInfoTableCharAni ca;
		GameObject goCurrentChar;
		
		if(_comp.eGender == ECharGender.MALE)
		{
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_left80";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_left80/TargetTracking_left80";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_right80";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_right80/TargetTracking_right80";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_up60";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_up60/TargetTracking_up60";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_down40";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_down40/TargetTracking_down40";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40] = ca;
			

			
			ca = new CInfoTableCharAni();
			ca.strName = "m_breathing";
			ca.strResourcePath = "System/CharAni/Male/m_breathing/m_breathing";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.BREATH;
			ca.wrapMode = WrapMode.Loop;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH] = ca;
			
			
			//sign yes.
			ca = new CInfoTableCharAni();
			ca.strName = "Sign_Yes";
			ca.strResourcePath = "System/CharAni/Common/Sign_Yes/Sign_Yes";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.SIGN;
			ca.wrapMode = WrapMode.Once;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES] = ca;
			
			//sign no.
			ca = new CInfoTableCharAni();
			ca.strName = "Sign_No";
			ca.strResourcePath = "System/CharAni/Common/Sign_No/Sign_No";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.SIGN;
			ca.wrapMode = WrapMode.Once;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO] = ca;
			
			// idle Anim
			int nRandomIndex = Random.Range(1, 5);
			ca = new CInfoTableCharAni();
			ca.strName = "m_Idle"+nRandomIndex.ToString();
			ca.strResourcePath = "System/CharAni/Male/m_Idle"+nRandomIndex.ToString()+"/m_Idle"+nRandomIndex.ToString();
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.BASIC;
			ca.wrapMode = WrapMode.Loop;
			_arrCInfoTableCharBasicAni[(int)ECharAniState.IDLE] = ca;
		}
		else if(_comp.eGender == ECharGender.FEMALE)
		{
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_left80";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_left80/TargetTracking_left80";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_right80";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_right80/TargetTracking_right80";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_up60";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_up60/TargetTracking_up60";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60] = ca;
			
			ca = new CInfoTableCharAni();
			ca.strName = "TargetTracking_down40";
			ca.strResourcePath = "System/CharAni/Common/TargetTracking_down40/TargetTracking_down40";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.MALE;
			ca.nLayer = (int)ECharAniLayer.LOOKAT;
			ca.wrapMode = WrapMode.ClampForever;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40] = ca;			
			
			ca = new CInfoTableCharAni();
			ca.strName = "f_breathing";
			ca.strResourcePath = "System/CharAni/Female/f_breathing/f_breathing";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.FEMALE;
			ca.nLayer = (int)ECharAniLayer.BREATH;
			ca.wrapMode = WrapMode.Loop;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH] = ca;			
			
			
			//sign yes.
			ca = new CInfoTableCharAni();
			ca.strName = "Sign_Yes";
			ca.strResourcePath = "System/CharAni/Common/Sign_Yes/Sign_Yes";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.FEMALE;
			ca.nLayer = (int)ECharAniLayer.SIGN;
			ca.wrapMode = WrapMode.Once;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES] = ca;
			
			//sign no.
			ca = new CInfoTableCharAni();
			ca.strName = "Sign_No";
			ca.strResourcePath = "System/CharAni/Common/Sign_No/Sign_No";
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.FEMALE;
			ca.nLayer = (int)ECharAniLayer.SIGN;
			ca.wrapMode = WrapMode.Once;
			_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO] = ca;				
			
			// idle Anim
			int nRandomIndex;
			// Same 1 to 4 choice as the male branch, with the f_Idle names and Female folder.
			nRandomIndex = Random.Range(1, 5);
			
			ca = new CInfoTableCharAni();
			ca.strName = "f_Idle"+nRandomIndex.ToString();
			ca.strResourcePath = "System/CharAni/Female/f_Idle"+nRandomIndex.ToString()+"/f_Idle"+nRandomIndex.ToString();
			goCurrentChar = (GameObject)Resources.Load(ca.strResourcePath);
			ca.aniClip = goCurrentChar.animation.clip;
			ca.eGender = ECharGender.FEMALE;
			ca.nLayer = (int)ECharAniLayer.BASIC;
			ca.wrapMode = WrapMode.Loop;
			_arrCInfoTableCharBasicAni[(int)ECharAniState.IDLE] = ca;
		}
		else
		{
			Debug.LogError(" Gender Error! ");
		}
	} // Init_BasicAni
	
	/// <summary>
	/// Removes a clip from the body by name; the entry stays in whichever table holds it.
	/// </summary>
	public void Remove_Ani(string p_AniName)
	{
		_listCCharItem[(int)ECharItemParts.BODY].go.animation.RemoveClip(p_AniName);
	}
	/// <summary>
	/// Adds every system, basic and special entry to the body's Animation.
	/// </summary>
	public void Add_AllAni()
	{
		foreach(CInfoTableCharAni ca in _arrCInfoTableCharSystemAni)
		{
			Add_Ani(ca);
		}
		foreach(CInfoTableCharAni ca in _arrCInfoTableCharBasicAni)
		{
			Add_Ani(ca);
		}
		if(_dicCInfoTableCharSpecialAni.Count > 0)
		{
			foreach(KeyValuePair<string,CInfoTableCharAni> ca in _dicCInfoTableCharSpecialAni)
			{
				Add_Ani(ca.Value);
			}
		}
	} // Add_AllAni_
	/// <summary>
	/// Adds the same entries to another item's object so its Animation knows the same clip names;
	/// an item with no object is skipped.
	/// </summary>
	public void Add_AllAni_OneGameObject( ECharItemParts p_eCharItemParts )
	{
		if(_listCCharItem[(int)p_eCharItemParts].go == null) return;
		
		foreach(CInfoTableCharAni ca in _arrCInfoTableCharSystemAni)
		{
			Add_Ani_OneGameObject(_listCCharItem[(int)p_eCharItemParts].go, ca);
		}
		foreach(CInfoTableCharAni ca in _arrCInfoTableCharBasicAni)
		{
			Add_Ani_OneGameObject(_listCCharItem[(int)p_eCharItemParts].go, ca);
		}
		foreach(KeyValuePair<string,CInfoTableCharAni> ca in _dicCInfoTableCharSpecialAni)
		{
			Add_Ani_OneGameObject(_listCCharItem[(int)p_eCharItemParts].go, ca.Value);
		}
	} // Add_AllAni_OneGameObject
	
	/// <summary>
	/// The clip is added under aniClip.name but configured through strName, so the two names must
	/// be equal for the state lookups below to find it.
	/// </summary>
	private void Add_Ani_OneGameObject( GameObject p_Object, CInfoTableCharAni p_classInfoTableCharAni )
	{
		p_Object.animation.AddClip(p_classInfoTableCharAni.aniClip, p_classInfoTableCharAni.aniClip.name);

		// Only Loop, Once, ClampForever and PingPong are copied to the state; any other mode logs
		// an error and the clip keeps its own wrap mode.
		switch(p_classInfoTableCharAni.wrapMode)
		{
			case WrapMode.Loop:
				p_Object.animation[ p_classInfoTableCharAni.strName ].wrapMode = WrapMode.Loop;
				break;
			case WrapMode.Once:
				p_Object.animation[ p_classInfoTableCharAni.strName ].wrapMode = WrapMode.Once;
				break;
			case WrapMode.ClampForever:
				p_Object.animation[ p_classInfoTableCharAni.strName ].wrapMode = WrapMode.ClampForever;
				break;
			case WrapMode.PingPong:
				p_Object.animation[ p_classInfoTableCharAni.strName].wrapMode = WrapMode.PingPong;
				break;
			default:
				Debug.LogError("애니메이션 반복속성 오류!!");
				break;
		}
		
		//※ 주의!! layer에 따른 특수설정
		switch(p_classInfoTableCharAni.nLayer)
		{
			case (int)ECharAniLayer.BASIC: 
				break;
			case (int)ECharAniLayer.HEAD_AXIS_ROTATE:
				p_Object.animation[ p_classInfoTableCharAni.strName ].layer = (int)ECharAniLayer.HEAD_AXIS_ROTATE;
				p_Object.animation[ p_classInfoTableCharAni.strName ].blendMode = AnimationBlendMode.Additive;
				p_Object.animation[ p_classInfoTableCharAni.strName ].weight = 1.0f;
				break;
				
			case (int)ECharAniLayer.BREATH:
				p_Object.animation[ p_classInfoTableCharAni.strName ].layer = (int)ECharAniLayer.BREATH;
				p_Object.animation[ p_classInfoTableCharAni.strName ].blendMode = AnimationBlendMode.Additive;
				p_Object.animation[ p_classInfoTableCharAni.strName ].weight = 1.0f;
				break;
				
			case (int)ECharAniLayer.INTERACT:
				p_Object.animation[ p_classInfoTableCharAni.strName ].layer = (int)ECharAniLayer.INTERACT;
				p_Object.animation[ p_classInfoTableCharAni.strName ].blendMode = AnimationBlendMode.Additive;
				p_Object.animation[ p_classInfoTableCharAni.strName ].weight = 1.0f;
				break;
				
			case (int)ECharAniLayer.TOP:
				p_Object.animation[ p_classInfoTableCharAni.strName ].layer = (int)ECharAniLayer.TOP;
				p_Object.animation[ p_classInfoTableCharAni.strName ].blendMode = AnimationBlendMode.Blend;
				break;
			default:
				Debug.LogError("정의 되지 않은 애니메이션 레이어!!");
				break;
		}
		
		
		//특수설정.
		p_Object.animation[ p_classInfoTableCharAni.strName ].speed = p_classInfoTableCharAni.fSpeed;
	} // Add_Ani_
	
	private void Set_AniSpeed_OneGameObject( GameObject p_Object, string p_strName, float p_fSpeed)
	{
		p_Object.animation[ p_strName ].speed = p_fSpeed;
	}
	/// <summary>
	/// The factor is relative to the entry's base speed: fSpeed 1.2 with p_fSpeed 0.5 sets 0.6.
	/// </summary>
	public void Set_AniSpeed( CInfoTableCharAni p_Ani, float p_fSpeed)
	{
		Set_AniSpeed_OneGameObject(_listCCharItem[(int)ECharItemParts.BODY].go, p_Ani.strName, p_Ani.fSpeed * p_fSpeed);
	}
	/// <summary>
	/// Same scaling, with the base speed taken from the special table; a name not in it throws
	/// KeyNotFoundException.
	/// </summary>
	public void Set_AniSpeed( string p_strName, float p_fSpeed)
	{
		Set_AniSpeed_OneGameObject(_listCCharItem[(int)ECharItemParts.BODY].go, p_strName, _dicCInfoTableCharSpecialAni[p_strName].fSpeed * p_fSpeed);
	}
	/// <summary>
	/// Puts the body clip back at the entry's base fSpeed.
	/// </summary>
	public void Reset_AniSpeed( CInfoTableCharAni p_Ani)
	{
		Set_AniSpeed_OneGameObject(_listCCharItem[(int)ECharItemParts.BODY].go, p_Ani.strName, p_Ani.fSpeed);
	}
	/// <summary>
	/// Returns the multiplier in effect before pausing, which the caller can later pass to
	/// Resume_SpecialAni.
	/// </summary>
	public float Pause_SpecialAni()
	{
		return Pause_Resume_SpecialAni(0.0f);
	}
	public void Resume_SpecialAni(float p_fAniSpeed)
	{
		Pause_Resume_SpecialAni(p_fAniSpeed);
	}
	/// <summary>
	/// A factor of 0 pauses, anything else resumes and also releases the overlay timer. The
	/// returned value is the current speed divided by the special entry's base speed: base 1.2
	/// playing at 0.6 returns 0.5, and Resume_SpecialAni(0.5) restores 0.6. The EMETION entry is
	/// looked up by the enum's integer written as decimal text and is paused or restored to its own
	/// base speed.
	/// </summary>
	private float Pause_Resume_SpecialAni(float p_fAniSpeed)
	{
		if(p_fAniSpeed == 0.0f)
		{
			_bTopAniPause = true;
		}
		else
		{
			_bTopAniPause = false;
		}
		
		float fReturn = 0.0f;
		
		fReturn = _listCCharItem[(int)ECharItemParts.BODY].go.animation[ _CurrentCInfoTableCharAni.strName].speed / ((_dicCInfoTableCharSpecialAni.ContainsKey(_CurrentCInfoTableCharAni.strName))==false ? 0.0f : _dicCInfoTableCharSpecialAni[_CurrentCInfoTableCharAni.strName].fSpeed);
		Set_AniSpeed_OneGameObject(
			_listCCharItem[(int)ECharItemParts.BODY].go, 
			_CurrentCInfoTableCharAni.strName, 
			((_dicCInfoTableCharSpecialAni.ContainsKey(_CurrentCInfoTableCharAni.strName))==false ? 0.0f : _dicCInfoTableCharSpecialAni[_CurrentCInfoTableCharAni.strName].fSpeed) * p_fAniSpeed
		);
		
		if(_bTopAniPause == true)
		{
			Set_AniSpeed_OneGameObject(
				_listCCharItem[(int)ECharItemParts.BODY].go, 
				((int)ECharAnimationName.EMETION).ToString(), 
				0.0f
			);
		}
		else
		{
			Set_AniSpeed_OneGameObject(
				_listCCharItem[(int)ECharItemParts.BODY].go, 
				((int)ECharAnimationName.EMETION).ToString(), 
				(_dicCInfoTableCharSpecialAni[((int)ECharAnimationName.EMETION).ToString()]).fSpeed
			);
		}
		return (fReturn);
	}
	
	/// <summary>
	/// Adds the entry's clip to the BODY object only.
	/// </summary>
	private void 	Add_Ani( CInfoTableCharAni p_classInfoTableCharAni )
	{
		Add_Ani_OneGameObject(_listCCharItem[(int)ECharItemParts.BODY].go, p_classInfoTableCharAni);
	} // Add_Ani
	
	

	
	/// <summary>
	/// The same entry as the current one, compared by reference, is not replayed, so repeated IDLE
	/// requests do not restart the cross-fade.
	/// </summary>
	public void Play_AniState( ECharAniState p_eAniState, float p_fFadeLength, bool p_bStopBeforePlay)
	{
		if(_CurrentCInfoTableCharAni == _arrCInfoTableCharBasicAni[(int)p_eAniState])
		{
			return;
		}
		
		_eAniState = p_eAniState;
		
		Play_Ani(_arrCInfoTableCharBasicAni[(int)p_eAniState], p_fFadeLength, p_bStopBeforePlay);
	} // Play_AniState
	
	/// <summary>
	/// The first entry stored under a name wins; later entries with that name are ignored and their
	/// clips are not added.
	/// </summary>
	public void Add_SpecialAni(CInfoTableCharAni p_classInfoTableCharAni)
	{
		if(_dicCInfoTableCharSpecialAni.ContainsKey(p_classInfoTableCharAni.strName) == false)
		{
			_dicCInfoTableCharSpecialAni.Add(p_classInfoTableCharAni.strName, p_classInfoTableCharAni);
			Add_Ani(p_classInfoTableCharAni);
		}
	}
	
	
	/// <summary>
	/// Registers an unknown entry before playing, so its clip exists on the body, and marks the
	/// state SPECIAL, which Update_HeadMovement checks.
	/// </summary>
	public void Play_SpecialAni(CInfoTableCharAni p_classInfoTableCharAni, float p_fFadeLength, bool p_bStopBeforePlay)
	{
		if(_dicCInfoTableCharSpecialAni.ContainsKey(p_classInfoTableCharAni.strName) == false)
		{
			_dicCInfoTableCharSpecialAni.Add(p_classInfoTableCharAni.strName, p_classInfoTableCharAni);
			Add_Ani(p_classInfoTableCharAni);
		}
		
		_eAniState = ECharAniState.SPECIAL;
		
		Play_Ani(p_classInfoTableCharAni, p_fFadeLength, p_bStopBeforePlay);
	} // Play_SpecialAni
	
	/// <summary>
	/// With auto-stop, the length is clip length over the body's current speed, minus the global
	/// fade length. Example: a 4 s clip at speed 2 with a fade of 0.3 returns to IDLE after 1.7 s.
	/// The name is looked up in the table and on the body before the existence check below.
	/// </summary>
	public void Play_SpecialAni(string p_strName, float p_fFadeLength, bool p_bStopBeforePlay, bool p_bAutoStop)
	{
		if(p_bAutoStop==true)
		{
			_bIsPlaySpecialAniTimer = true;
			
			_fSpecialLayerAni_Timer = 0.0f;
			_fSpecialLayerAni_Length = (_dicCInfoTableCharSpecialAni[p_strName].aniClip.length / _listCCharItem[(int)ECharItemParts.BODY].go.animation[p_strName].speed) - CCharINI.fFadeLength;
		}
		Play_SpecialAni(p_strName, p_fFadeLength, p_bStopBeforePlay);
	}
	/// <summary>
	/// Names not in the special table are ignored.
	/// </summary>
	public void Play_SpecialAni(string p_strName, float p_fFadeLength, bool p_bStopBeforePlay)
	{
		if(_dicCInfoTableCharSpecialAni.ContainsKey(p_strName) == true)
		{
			Play_SpecialAni(_dicCInfoTableCharSpecialAni[p_strName], p_fFadeLength, p_bStopBeforePlay);
		}
	}
	
	/// <summary>
	/// Stopping first makes the clip restart from its beginning instead of fading in from wherever
	/// it was; CrossFade then fades out other clips on the same layer over p_fFadeLength.
	/// </summary>
	private void Play_Ani( CInfoTableCharAni p_CInfoTableCharAni, float p_fFadeLength, bool p_bStopBeforePlay)
	{
		if(p_bStopBeforePlay == true)
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.Stop( p_CInfoTableCharAni.strName );
		}
		
		_listCCharItem[(int)ECharItemParts.BODY].go.animation.CrossFade( p_CInfoTableCharAni.strName, p_fFadeLength);
		
	
		SkinnedMeshRenderer renderer;
		
		// The back and hand items are shown or hidden per animation entry; missing items or
		// renderers are skipped.
		if(_listCCharItem[(int)ECharItemParts.BACK] != null && _listCCharItem[(int)ECharItemParts.BACK].go != null)
		{
			renderer = _listCCharItem[(int)ECharItemParts.BACK].go.GetComponentInChildren<SkinnedMeshRenderer>();
			if(renderer != null)
			{
				renderer.enabled = p_CInfoTableCharAni.bShowBack;
			}
		}
		
		if(_listCCharItem[(int)ECharItemParts.HANDITEM] != null && _listCCharItem[(int)ECharItemParts.HANDITEM].go != null)
		{
			renderer = _listCCharItem[(int)ECharItemParts.HANDITEM].go.GetComponentInChildren<SkinnedMeshRenderer>();
			if(renderer != null)
			{
				renderer.enabled = p_CInfoTableCharAni.bShowHanditem;
			}
		}
		
		// Breath runs additively only for entries that ask for it; otherwise it is stopped and
		// disabled so it adds nothing.
		if(p_CInfoTableCharAni.bBreath == true)
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.CrossFade(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH].strName, CCharINI.fFadeLength);
			
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH].strName].enabled = true;
		}
		else
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.Stop(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH].strName);
			_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.BREATH].strName].enabled = false;
		}
		
		// Recorded before the emotion and look-at steps; later replays and Stop_TopLayerAni use
		// this entry.
		_CurrentCInfoTableCharAni = p_CInfoTableCharAni;
		
		_comp.RevertEmotionMode();
		if(p_CInfoTableCharAni.eFaceEmotion != EFaceEmotion.IGNORE)
		{
			_comp.Change_InstantEmotionMode(p_CInfoTableCharAni.eFaceEmotion);
		}
		
		
		// An entry without look-at disables the four look-at clips at once; LookAtTarget is then
		// ignored until an entry with look-at is played.
		_bLookAtEnable = p_CInfoTableCharAni.bLookAtEnable;
		if(_bLookAtEnable == false)
		{
			Reset_LookAtLayerAni();
		}
		
	} // Play_Ani
	
	/// <summary>
	/// Restarts the current entry with no fade; before any Play_Ani it only logs a warning.
	/// </summary>
	public void Replay_CurrentAni()
	{
		if(_CurrentCInfoTableCharAni!=null)
		{
			Play_Ani(_CurrentCInfoTableCharAni, 0.0f, true);
		}
		else
		{
			Debug.LogWarning("NO_CurrentCInfoTableCharAni");
		}
	} // Replay_CurrentAni
	
	/// <summary>
	/// Turning on cross-fades the once-only sign clip in; Update switches it off once the clip
	/// stops playing. The enabled flag and state mirror the argument.
	/// </summary>
	public void Sign_Yes( bool p_bOnOff )
	{
		if(p_bOnOff)
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.CrossFade(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES].strName, CCharINI.fFadeLength);
		}
		else
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.Stop(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES].strName);
		}
		
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES].strName].enabled = p_bOnOff;
		
		_bSignYesState = p_bOnOff;
	} // Sign_Yes
	
	/// <summary>
	/// Same as Sign_Yes for the Sign_No clip.
	/// </summary>
	public void Sign_No( bool p_bOnOff )
	{
		if(p_bOnOff)
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.CrossFade(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO].strName, CCharINI.fFadeLength);
		}
		else
		{
			_listCCharItem[(int)ECharItemParts.BODY].go.animation.Stop(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO].strName);
		}
		
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO].strName].enabled = p_bOnOff;
		
		_bSignNoState = p_bOnOff;
	} // Sign_No
	
	/// <summary>
	/// Disables the four look-at clips so they add nothing; their weights are left as they are.
	/// </summary>
	public void Reset_LookAtLayerAni()
	{
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80].strName].enabled = false;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80].strName].enabled = false;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60].strName].enabled = false;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40].strName].enabled = false;
	} // Reset_LookAtLayerAni
	
	/// <summary>
	/// The hold time is absolute: at Time.time 10 with 2 seconds, the head follows until 12. A null
	/// target is allowed; Update then clears head movement.
	/// </summary>
	public void LookAtTarget(GameObject p_goTrackingTarget, float p_fTrackingTime)
	{
		if(_bLookAtEnable == false)
		{
			_bHeadMovementState = false;
			return;
		}
		
		_fLookAtHoldTime = p_fTrackingTime + Time.time;
		
		_goLookAtTarget = p_goTrackingTarget;
		
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80].strName].enabled = true;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80].strName].enabled = true;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60].strName].enabled = true;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[_arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40].strName].enabled = true;
		
		_bHeadMovementState = true;
	} // LookAtTarget
	/// <summary>
	/// Once the hold time has passed, head movement is cleared and the look-at weights ease toward
	/// zero.
	/// </summary>
	private void Update_HeadMovementOffTimer()
	{
		if(_fLookAtHoldTime < Time.time)
		{
			_bHeadMovementState = false;
		}
	} // Update_HeadMovementOffTimer
	
	/// <summary>
	/// Timers are advanced before the head logic, so an animation started by the special timer
	/// applies its look-at setting in the same frame.
	/// </summary>
	private void Update()
	{
		Update_TopLayerAni();
		Update_SpecialAni();
		
		if(_bLookAtEnable == true)
		{
			//타겟이 있으면, Animation이 끝나더라도, 캐릭터가 보고있게한다.
			_goLookAtStartingPoint.transform.position = _comp.Bone_head.position;
			
			// The UnityEngine.Object bool conversion is false for both null and destroyed objects.
			if(_goLookAtTarget)
			{
				_goLookAtStartingPoint.transform.LookAt(_goLookAtTarget.transform);
			}
			else 
			{
				_bHeadMovementState = false;
			}
			
			
			Update_HeadMovement();
			Update_HeadMovementOffTimer();
		}
		
		// The sign states are polled so a finished once-only clip is disabled and its flag
		// cleared.
		if(_bSignYesState==true)
		{
			if(_listCCharItem[(int)ECharItemParts.BODY].go.animation.IsPlaying(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_YES].strName)==false)
			{
				Sign_Yes(false);
			}
		}
		
		if(_bSignNoState==true)
		{
			if(_listCCharItem[(int)ECharItemParts.BODY].go.animation.IsPlaying(_arrCInfoTableCharSystemAni[(int)ECharAnimationName.SIGN_NO].strName)==false)
			{
				Sign_No(false);
			}
		}
		Update_ShadowPosition();
	} // Update
	
	
	/// <summary>
	/// Counts up only while auto-stop is active, then returns to IDLE without stopping first and
	/// clears itself.
	/// </summary>
	private void Update_SpecialAni()
	{
		if(_bIsPlaySpecialAniTimer == false)
		{
			return;
		}
		
		_fSpecialLayerAni_Timer += Time.deltaTime;
		
		if(_fSpecialLayerAni_Timer > _fSpecialLayerAni_Length)
		{
			Play_AniState(ECharAniState.IDLE, CCharINI.fFadeLength, false);
			_bIsPlaySpecialAniTimer = false;
		}
	}
	
	
	/// <summary>
	/// Turns head and helper angles into four look-at weights. Pitch is the head bone's z minus 270
	/// plus the helper's local x, yaw is the helper's local y minus (head y + 90 minus root y),
	/// both brought into 0 to 360. Weights are angle over limit and are not clamped: a yaw of 10
	/// gives right 0.5, 40 gives 2.0.
	/// </summary>
	private void Update_HeadMovement()
	{
		// 1. [위치 = 위 아래] 각도를 구한다.
		float theta1, theta2;
		
		float fRightLimit = 20.0f;
		float fLeftLimit = 20.0f;
		
		float fLeftWeightLimit = 150.0f;
		float fRightWeightLimit = 150.0f;
		
		float fDownLimit = 40.0f;
		float fUpLimit = 60.0f;
		
		
		//근본적인 캐릭터의 고개 상태( eulerAngle.z = 270(제미나이 기준 머리를 오른쪽으로 90 돌림, 항상 유효한 설정) )
		theta1 = _comp.Bone_head.transform.eulerAngles.z - 270.0f;
		// 나를 중심으로 앞을 0도라고 생각할때 다음과 같이 계산.
		theta1 = theta1 + _goLookAtStartingPoint.transform.localEulerAngles.x;
		
		while(theta1 > 360) theta1 -= 360;
		while(theta1 < 0) theta1 += 360;

		// 2. [위치 = 좌우] 각도를 구한다.
		theta2 = _goLookAtStartingPoint.transform.localEulerAngles.y - (_comp.Bone_head.transform.eulerAngles.y + 90.0f - gameObject.transform.eulerAngles.y);
		while(theta2 >  360) theta2 -= 360;
		while(theta2 < 0) theta2 += 360;
		
		if(_bHeadMovementState==true && 
			_comp.eCharState != ECharState.ING_EMOTION
			&& _comp.eCharState != ECharState.ING_COUPLE
		)
		{
			// Yaw below 150 turns right and 210 or above turns left, so 350 gives left 0.5; the
			// band between gives no turn.
			if(theta2 >= 0 && theta2 < fLeftWeightLimit)
			{
				_fViewRight = theta2 / fRightLimit;
				_fViewLeft = 0;
			}
			else if(theta2 <= 360 && theta2 >= 360-fRightWeightLimit)
			{
				_fViewLeft = (360 - theta2) / fLeftLimit;
				_fViewRight = 0;
			}
			else
			{
				_fViewLeft = 0;
				_fViewRight = 0;
			}
			
			// Pitch below 180 looks down over a 40 degree limit, otherwise up over 60: pitch 20
			// gives down 0.5, pitch 330 gives up 0.5.
			if(theta1 >= 0 && theta1 < 180)
			{
				_fViewDown = theta1 / fDownLimit;
				_fViewUp = 0;
			}
			else if(theta1 <= 360 && theta1 >= 180)
			{
				_fViewUp = (360 - theta1) / fUpLimit;
				_fViewDown = 0;
			}
		}
		else
		{
			// Without head movement, or while in emotion or couple state, the look-at state is set
			// to NONE and every target weight is zero.
			_comp.CharLookAtState = ECharLookAtState.NONE;
			
			_fViewRight = _fViewLeft = _fViewDown  = _fViewUp = 0;
			
			if(CharacterManagerINI.bHeadUpCalibration==true && _eAniState != ECharAniState.SPECIAL)
			{
				// Optional head-up tilt outside special animations, peaking at root yaw 135: yaw
				// 135 gives 0.34, 112.5 gives 0.17, and 90 or below or 180 or above gives 0, as
				// Lerp clamps.
				_fViewUp = Mathf.Lerp(0.34f, 0.0f, Mathf.Abs( gameObject.transform.eulerAngles.y - 135.0f)/45.0f);					
			}
		}

		// Each weight moves a fraction deltaTime × 0.7 of the way to its target per frame; at 60
		// fps that is about 1.2 percent of the gap, so the head turns slowly.
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80].strName ].weight = _fViewLeft_old + (_fViewLeft - _fViewLeft_old) * Time.deltaTime * 0.7f;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80].strName ].weight = _fViewRight_old + (_fViewRight - _fViewRight_old) * Time.deltaTime * 0.7f;
			
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60].strName ].weight = _fViewUp_old + (_fViewUp - _fViewUp_old) * Time.deltaTime * 0.7f;
		_listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40].strName ].weight = _fViewDown_old + (_fViewDown - _fViewDown_old) * Time.deltaTime * 0.7f;
		
		// The applied weights are read back as the starting point for next frame's smoothing.
		_fViewLeft_old = _listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.LEFT_80].strName ].weight;
		_fViewRight_old = _listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.RIGHT_80].strName ].weight;
		
		_fViewUp_old = _listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.UP_60].strName ].weight;
		_fViewDown_old = _listCCharItem[(int)ECharItemParts.BODY].go.animation[ _arrCInfoTableCharSystemAni[(int)ECharAnimationName.DOWN_40].strName ].weight;
	} // Update_HeadMovement
	

	/// <summary>
	/// Puts the shadow under the Bone_fst bone horizontally, at the character's ground height.
	/// </summary>
	private void Update_ShadowPosition()
	{
		_comp.goShadow.transform.position 
			= 
			new Vector3(
				_comp.Bone_fst.position.x, 
				_comp.fGroundHeight, 
				_comp.Bone_fst.position.z
			);
	}
	
}
