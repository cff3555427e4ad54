/*
 * Runs a scripted rhythm-game tutorial as a chain of numbered steps, each scheduling its text and
 * note appearances with Invoke delays measured from the step's start. Touch input arrives through
 * PressNormal, PressSlide and PressDrag. They read _nStep and the shrinking ring's scale to grade
 * the hit, show a grade badge, and either repeat the current note step or advance. OnGUI samples
 * the pointer position for the press handlers and for Update, which moves the drag note while it
 * is held. After a reward popup, EndTutorial downloads the tutorial music bundle, DidMusicBundle
 * copies its tables into shared state, and the scene switches to the game.
 */
using UnityEngine;

public class TutorialScene : MonoBehaviour
{
	public GameObject goMC_M;

	public GameObject goMC_F;

	public GameObject goTXT_BG;

	public GameObject goTXT;

	public GameObject goNote_Normal;

	public GameObject goNote_Slide;

	public GameObject goSlide;

	public GameObject goNote_Drag;

	public GameObject goNote_Drag_Nor;

	public GameObject goNote_Drag_Tch;

	public GameObject goDrag;

	public GameObject goRing;

	public GameObject goBoom;

	public GameObject goBoom2;

	public GameObject goGrade_Perfact;

	public GameObject goGrade_Good;

	public GameObject goGrade_Bad;

	public GameObject goGrade_Miss;

	public Material matMC_M1;

	public Material matMC_M2;

	public Material matMC_M3;

	public Material matMC_F1;

	public Material matMC_F2;

	public Material matMC_F3;

	public GameObject goLoadingLabel;

	private UITexture csMC_M;

	private UITexture csMC_F;

	private TweenPosition csTweenM1;

	private TweenPosition csTweenF1;

	private TweenPosition csTweenTXT_BG;

	private UILabel csUILabelTXT;

	private NGUI_TypewriterEffect csEffectTXT;

	/// <summary>
	/// Characters per second for every typewriter text line.
	/// </summary>
	private int _nTxtSpeed = 30;

	private TweenScale csScale;

	private TweenScale csScaleBoom;

	private TweenScale csScaleBoom2;

	private TweenScale csScalePerfact;

	private TweenScale csScaleGood;

	private TweenScale csScaleBad;

	private TweenScale csScaleMiss;

	/// <summary>
	/// Running delay in seconds used to stagger Invoke calls within a step. Step1 adds to its
	/// initial zero, and later steps reset it first.
	/// </summary>
	private float _fGap;

	/// <summary>
	/// Current tutorial stage. The press handlers and Update branch on it.
	/// </summary>
	private int _nStep;

	/// <summary>
	/// Grade fixed at press time for slide and drag notes and judged on release: 3 perfect, 2 good,
	/// 1 bad, 0 miss.
	/// </summary>
	private int _nGrade;

	private float _fSlideTime_Start;

	private float _fSlideTime_End;

	/// <summary>
	/// Latest pointer position from OnGUI, in GUI coordinates where y grows downward.
	/// </summary>
	private float _fMousePosX;

	private float _fMousePosY;

	/// <summary>
	/// Press and release positions. PressSlide stores GUI coordinates, while PressDrag stores only
	/// the camera's world-space x in the X fields.
	/// </summary>
	private float _fMousePosX_Start;

	private float _fMousePosY_Start;

	private float _fMousePosX_End;

	private float _fMousePosY_End;

	/// <summary>
	/// True while the drag note is held. Update moves the note only then.
	/// </summary>
	private bool _bDragNoteClick;

	private Camera _camera;

	private UIRoot _UIRoot;

	private UIRoot_AutoResize _UIRoot_AutoResize;
	
	/// <summary>
	/// Caches the tween, texture and label components of the inspector objects. Their tweens are
	/// enabled later to play the entrance, ring, burst and badge animations.
	/// </summary>
	private void Awake()
	{
		csTweenM1 = goMC_M.GetComponent<TweenPosition>();
		csTweenF1 = goMC_F.GetComponent<TweenPosition>();
		
		csMC_M = goMC_M.GetComponent<UITexture>();
		csMC_F = goMC_F.GetComponent<UITexture>();
		
		csTweenTXT_BG = goTXT_BG.GetComponent<TweenPosition>();
		csUILabelTXT = goTXT.GetComponent<UILabel>();

		csScale = goRing.GetComponent<TweenScale>();
		csScaleBoom = goBoom.GetComponent<TweenScale>();
		csScaleBoom2 = goBoom2.GetComponent<TweenScale>();
		csScalePerfact = goGrade_Perfact.GetComponent<TweenScale>();
		csScaleGood = goGrade_Good.GetComponent<TweenScale>();
		csScaleBad = goGrade_Bad.GetComponent<TweenScale>();
		csScaleMiss = goGrade_Miss.GetComponent<TweenScale>();

		goNote_Drag_Tch.active = false;
		
		// The camera is looked up as a child named Camera under this object's own name.
		_camera = GameObject.Find(gameObject.name + "/Camera").camera;
		_UIRoot = gameObject.GetComponent<UIRoot>();
		_UIRoot_AutoResize = gameObject.GetComponent<UIRoot_AutoResize>();

		// Places the player's character for the tutorial. Step10 changes these values, and
		// DidMusicBundle sets them back to these same numbers before leaving.
		CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(-10f);
		CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0, -3f);

		Step1();
	}

	/// <summary>
	/// Intro timeline built by accumulating _fGap from zero. The characters enter at once, the text
	/// box at 0.5 s, the first line at 1 s, the second line at 5 s, and the first normal note at 8
	/// s.
	/// </summary>
	private void Step1()
	{
		_nStep = 1;
		In_MC();
		_fGap += 0.5f;
		Invoke("In_TXT_BG", _fGap);
		_fGap += 0.5f;
		Invoke("In_TXT1", _fGap);
		_fGap += 4f;
		Invoke("In_TXT2", _fGap);
		_fGap += 3f;
		Invoke("Show_NoteNormal", _fGap);
	}

	/// <summary>
	/// Entered after the first normal note is tapped, whatever the timing. It shows encouragement
	/// text and hands over to Step3 after 3 s for graded attempts.
	/// </summary>
	private void Step2()
	{
		_nStep = 2;
		_fGap = 0f;
		Invoke("In_TXT3", _fGap);
		_fGap += 3f;
		Invoke("Step3", _fGap);
	}

	/// <summary>
	/// Graded normal-note attempt. PressNormal calls it again after any result below perfect, so
	/// the note reappears 0.5 s later.
	/// </summary>
	private void Step3()
	{
		_nStep = 3;
		_fGap = 0.5f;
		Invoke("Show_NoteNormal", _fGap);
	}

	/// <summary>
	/// Reached on a perfect normal note. Slide instructions appear at 0.5 s and Step5 runs at 2.5
	/// s.
	/// </summary>
	private void Step4()
	{
		_nStep = 4;
		_fGap = 0.5f;
		Invoke("In_TXT4", _fGap);
		_fGap += 2f;
		Invoke("Step5", _fGap);
	}

	/// <summary>
	/// Shows the slide note after 1 s. PressSlide calls it again until a slide is perfect.
	/// </summary>
	private void Step5()
	{
		_nStep = 5;
		_fGap = 1f;
		Invoke("Show_NoteSlide", _fGap);
	}

	/// <summary>
	/// Reached on a perfect slide. Drag instructions appear at 0.5 s and Step7 runs at 2.5 s.
	/// </summary>
	private void Step6()
	{
		_nStep = 6;
		_fGap = 0.5f;
		Invoke("In_TXT5", _fGap);
		_fGap += 2f;
		Invoke("Step7", _fGap);
	}

	/// <summary>
	/// Shows the drag note after 0.5 s. While _nStep is 7, Update lets the held note follow the
	/// pointer, and PressDrag repeats this step until a drag is perfect.
	/// </summary>
	private void Step7()
	{
		_nStep = 7;
		_fGap = 0.5f;
		Invoke("Show_NoteDrag", _fGap);
	}

	/// <summary>
	/// Reached on a perfect drag. The reward text appears at 0.5 s and Step9 runs at 2.5 s.
	/// </summary>
	private void Step8()
	{
		_nStep = 8;
		_fGap = 0.5f;
		Invoke("In_TXT6", _fGap);
		_fGap += 2f;
		Invoke("Step9", _fGap);
	}

	/// <summary>
	/// Reward step. The bonus product id is chosen by the character's gender, and its thumbnail is
	/// loaded from the resource path plus name plus _Thumb. The item is tried on and saved only
	/// when the inventory is empty; otherwise a failure popup is shown. Either way, this object and
	/// the name Step10 go to PopupManager.Play as the continuation.
	/// </summary>
	private void Step9()
	{
		_nStep = 9;
		int TutorialBonus = 0;
		if(CCharacter._CharacterManager.myCharacter.eGender == ECharGender.MALE)
		{
			TutorialBonus = INI.MaleTutorialBonus;
		}
		else
		{
			TutorialBonus = INI.FemaleTutorialBonus;
		}
		CProductTable product = CCharTables.dicCProductTableCharItem[TutorialBonus];
		Texture2D thumb = Resources.Load(product.info.strResourcePath + product.info.strResourceName + "_Thumb") as Texture2D;
		if(CCharacter._CharacterManager.myCharacter.listInvenCMyCharItem.Count == 0)
		{
			CCharacter._CharacterManager.myCharacter.Try_Parts(product);
			CMain.c_SceneManager.Create_TriedParts_onDB();
			PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL, new CPopupManagerContent("튜토리얼 완료 선물", product.info.strName + " 획득!", thumb), new CPopupManagerButton("확인"));
		}
		else
		{
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("선물 지급 실패", "인벤토리에 아무 것도 없을 때에만 이 선물을 받을 수 있습니다.", thumb), new CPopupManagerButton("확인"));
		}
		PopupManager.Play(this.gameObject, "Step10");
	}

	/// <summary>
	/// Shrinks the character to 0.7 and changes its ground height to show it in the outfit. The
	/// final text appears at 0.1 s and EndTutorial runs at 4.1 s.
	/// </summary>
	private void Step10()
	{
		_nStep = 10;
		
		CCharacter._CharacterManager.myCharacter.go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(-0.91f);
		CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0, -3f);

		_fGap = 0.1f;
		Invoke("In_TXT7", _fGap);
		_fGap += 4f;
		Invoke("EndTutorial", _fGap);
	}

	private void In_MC()
	{
		csTweenM1.enabled = true;
		csTweenF1.enabled = true;
	}

	private void In_TXT_BG()
	{
		csTweenTXT_BG.enabled = true;
	}
	
	/// <summary>
	/// Each In_TXT method clears the label and adds a new typewriter effect that retypes the given
	/// text at _nTxtSpeed. From In_TXT3 onward they also swap both characters' materials to change
	/// their look.
	/// </summary>
	private void In_TXT1()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("탭소닉 스타에 온 걸 환영해!\n멋진 스타가 될 수 있도록 우리가 도와줄게!\n준비됐지?");
	}
	
	private void In_TXT2()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("노트를 정확한 타이밍에 터치해야 해.\n노트를 향해서 줄어드는 링이 보일거야.\n링과 노트가 만날때 노트를 터치해봐!");
	}
	
	private void In_TXT3()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("잘했어!\nPERFECT가 나올 때까지 한번 더 해 봐!\nPERFECT가 나오면 높은 점수를 얻을 수 있거든.");
		
		csMC_M.material = matMC_M2;
		csMC_F.material = matMC_F2;
	}

	private void In_TXT4()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("PERFECT !\n자, 이번에는 링과 노트가 만날때 터치한 후에\n손가락을 화살표 방향으로 짧게 튕기는거야.");
		
		csMC_M.material = matMC_M3;
		csMC_F.material = matMC_F3;
	}
	
	private void In_TXT5()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("PERFECT !\n이번에는 초록 선 끝까지 드래그하는 거야.\n해 볼 수 있겠어?");
		
		csMC_M.material = matMC_M2;
		csMC_F.material = matMC_F2;
	}
	
	private void In_TXT6()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("PERFECT !\n훌륭한 걸?\n이제 멋진 의상을 줄테니까 한번 입어봐!");
		
		csMC_M.material = matMC_M2;
		csMC_F.material = matMC_F1;
	}

	private void In_TXT7()
	{
		csUILabelTXT.text = string.Empty;
		
		NGUI_TypewriterEffect csEffectTXT = goTXT.AddComponent<NGUI_TypewriterEffect>();
		csEffectTXT.charsPerSecond = _nTxtSpeed;
		csEffectTXT.Init("옷은 마음에 들어?\n자, 이제 연습게임을 시작해 보자!\n잠시만 기다려~");
		
		csMC_M.material = matMC_M2;
		csMC_F.material = matMC_F1;
	}

	/// <summary>
	/// Moves the note and ring from their offscreen parking spot (y -600) to y -90 and starts the
	/// ring's shrink tween. Grading reads the ring's x scale, which is reset to 360 after every
	/// attempt.
	/// </summary>
	private void Show_NoteNormal()
	{
		goNote_Normal.transform.localPosition = new Vector3(goNote_Normal.transform.localPosition.x, -90, goNote_Normal.transform.localPosition.z);
		goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -90, goRing.transform.localPosition.z);
		csScale.enabled = true;
	}

	private void Show_NoteSlide()
	{
		goNote_Slide.transform.localPosition = new Vector3(goNote_Slide.transform.localPosition.x, -90, goNote_Slide.transform.localPosition.z);
		goSlide.transform.localPosition = new Vector3(goSlide.transform.localPosition.x, -45, goSlide.transform.localPosition.z);
		goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -90, goRing.transform.localPosition.z);
		
		csScale.enabled = true;
	}

	/// <summary>
	/// The ring is placed at x -95 to match the drag note's start x, which Update and DeleteDrag
	/// also use.
	/// </summary>
	private void Show_NoteDrag()
	{
		goNote_Drag.transform.localPosition = new Vector3(goNote_Drag.transform.localPosition.x, -90, goNote_Drag.transform.localPosition.z);
		goDrag.transform.localPosition = new Vector3(goDrag.transform.localPosition.x, -90, goDrag.transform.localPosition.z);
		goRing.transform.localPosition = new Vector3(-95, -90, goRing.transform.localPosition.z);
		
		csScale.enabled = true;
	}

	/// <summary>
	/// Pops the badge up to y 30 with its scale tween. After 0.5 s, Reset_Perfact parks it at y
	/// -1000, rewinds the tween and restores scale 362x90, so the next showing starts the same way.
	/// Good, Bad and Miss follow the same pattern.
	/// </summary>
	private void Grade_Perfact()
	{
		goGrade_Perfact.transform.localPosition = new Vector3(goGrade_Perfact.transform.localPosition.x, 30, goGrade_Perfact.transform.localPosition.z);
		csScalePerfact.enabled = true;
		Invoke("Reset_Perfact", 0.5f);
	}

	private void Reset_Perfact()
	{
		goGrade_Perfact.transform.localPosition = new Vector3(goGrade_Perfact.transform.localPosition.x, -1000, goGrade_Perfact.transform.localPosition.z);
		csScalePerfact.enabled = false;
		csScalePerfact.Reset();
		goGrade_Perfact.transform.localScale = new Vector3(362, 90, 1);
	}

	private void Grade_Good()
	{
		goGrade_Good.transform.localPosition = new Vector3(goGrade_Good.transform.localPosition.x, 30, goGrade_Good.transform.localPosition.z);
		csScaleGood.enabled = true;
		Invoke("Reset_Good", 0.5f);
	}

	private void Reset_Good()
	{
		goGrade_Good.transform.localPosition = new Vector3(goGrade_Good.transform.localPosition.x, -1000, goGrade_Good.transform.localPosition.z);
		csScaleGood.enabled = false;
		csScaleGood.Reset();
		goGrade_Good.transform.localScale = new Vector3(362, 90, 1);
	}

	private void Grade_Bad()
	{
		goGrade_Bad.transform.localPosition = new Vector3(goGrade_Bad.transform.localPosition.x, 30, goGrade_Bad.transform.localPosition.z);
		csScaleBad.enabled = true;
		Invoke("Reset_Bad", 0.5f);
	}

	private void Reset_Bad()
	{
		goGrade_Bad.transform.localPosition = new Vector3(goGrade_Bad.transform.localPosition.x, -1000, goGrade_Bad.transform.localPosition.z);
		csScaleBad.enabled = false;
		csScaleBad.Reset();
		goGrade_Bad.transform.localScale = new Vector3(362, 90, 1);
	}

	private void Grade_Miss()
	{
		goGrade_Miss.transform.localPosition = new Vector3(goGrade_Miss.transform.localPosition.x, 30, goGrade_Miss.transform.localPosition.z);
		csScaleMiss.enabled = true;
		Invoke("Reset_Miss", 0.5f);
	}

	private void Reset_Miss()
	{
		goGrade_Miss.transform.localPosition = new Vector3(goGrade_Miss.transform.localPosition.x, -1000, goGrade_Miss.transform.localPosition.z);
		csScaleMiss.enabled = false;
		csScaleMiss.Reset();
		goGrade_Miss.transform.localScale = new Vector3(362, 90, 1);
	}
	
	/// <summary>
	/// Receives true on press and false on release. Only presses are handled, and only in steps 1
	/// and 3, so taps during text steps do nothing.
	/// </summary>
	public void PressNormal(bool p_bool)
	{
		if(p_bool)
		{
			// The first tap is not graded. It clears the note and ring and moves on to Step2.
			if(_nStep == 1)
			{
				goBoom.transform.localPosition = new Vector3(goBoom.transform.localPosition.x, -90, goBoom.transform.localPosition.z);
				csScaleBoom.enabled = true;
				if(CMain.c_SceneManager) CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
				
				goNote_Normal.transform.localPosition = new Vector3(goNote_Normal.transform.localPosition.x, -600, goNote_Normal.transform.localPosition.z);
				
				goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -600, goRing.transform.localPosition.z);
				csScale.enabled = false;
				csScale.Reset();
				goRing.transform.localScale = new Vector3(360, 360, 1);

				Step2();
			}
			else if(_nStep == 3)
			{
				goBoom.transform.localPosition = new Vector3(goBoom.transform.localPosition.x, -90, goBoom.transform.localPosition.z);
				csScaleBoom.Reset();
				csScaleBoom.enabled = true;
				if(CMain.c_SceneManager) CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
				
				// Ring scale starts at 360 and shrinks. Below 180 is perfect and advances to
				// Step4; below 230 is good, below 290 is bad, and anything else is a miss, each
				// retrying through Step3. For example, a scale of 200 gives good.
				if(goRing.transform.localScale.x < 180)
				{
					Grade_Perfact();
					Step4();
				}
				else if(goRing.transform.localScale.x < 230)
				{
					Grade_Good();
					Step3();
				}
				else if(goRing.transform.localScale.x < 290)
				{
					Grade_Bad();
					Step3();
				}
				else
				{
					Grade_Miss();
					Step3();
				}

				// Parks the note and ring and rewinds the ring to 360 for the next
				// Show_NoteNormal.
				goNote_Normal.transform.localPosition = new Vector3(goNote_Normal.transform.localPosition.x, -600, goNote_Normal.transform.localPosition.z);

				goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -600, goRing.transform.localPosition.z);
				csScale.enabled = false;
				csScale.Reset();
				goRing.transform.localScale = new Vector3(360, 360, 1);
			}
		}
	}

	/// <summary>
	/// Caches the pointer position on each GUI event so the press handlers and Update, which get no
	/// position of their own, can read it.
	/// </summary>
	void OnGUI()
	{
        Event curEvent = Event.current;
		
        _fMousePosX = curEvent.mousePosition.x;
        _fMousePosY = curEvent.mousePosition.y;
	}
	
	/// <summary>
	/// On press, records the time, the GUI position and a grade from the ring scale, using tighter
	/// thresholds than normal notes (160/210/260). On release, the flick is judged.
	/// </summary>
	public void PressSlide(bool p_bool)
	{
		if(p_bool)
		{
			goBoom.transform.localPosition = new Vector3(goBoom.transform.localPosition.x, -90, goBoom.transform.localPosition.z);
			csScaleBoom.Reset();
			csScaleBoom.enabled = true;
			if(CMain.c_SceneManager) CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
			
			_fSlideTime_Start = Time.time;
			_fMousePosX_Start = _fMousePosX;
			_fMousePosY_Start = _fMousePosY;

			if(goRing.transform.localScale.x < 160)
			{
				_nGrade = 3;
			}
			else if(goRing.transform.localScale.x < 210)
			{
				_nGrade = 2;
			}
			else if(goRing.transform.localScale.x < 260)
			{
				_nGrade = 1;
			}
			else
			{
				_nGrade = 0;
			}
		}
		else
		{
			_fSlideTime_End = Time.time;
			_fMousePosX_End = _fMousePosX;
			_fMousePosY_End = _fMousePosY;
			
			// A flick counts only if released within 1 s with the pointer moved right and up; a
			// smaller GUI y means upward. Any other release is a miss.
			if(_fSlideTime_End - _fSlideTime_Start < 1f && _fMousePosX_Start < _fMousePosX_End && _fMousePosY_Start > _fMousePosY_End)
			{
				// Only perfect advances to Step6. Good, bad and miss replay Step5.
				if(_nGrade == 3)
				{
					goBoom2.transform.localPosition = new Vector3(70, -20, goBoom2.transform.localPosition.z);
					csScaleBoom2.Reset();
					csScaleBoom2.enabled = true;

					Grade_Perfact();
					Step6();
				}
				else if(_nGrade == 2)
				{
					goBoom2.transform.localPosition = new Vector3(70, -20, goBoom2.transform.localPosition.z);
					csScaleBoom2.Reset();
					csScaleBoom2.enabled = true;

					Grade_Good();
					Step5();
				}
				else if(_nGrade == 1)
				{
					goBoom2.transform.localPosition = new Vector3(70, -20, goBoom2.transform.localPosition.z);
					csScaleBoom2.Reset();
					csScaleBoom2.enabled = true;

					Grade_Bad();
					Step5();
				}
				else if(_nGrade == 0)
				{
					Grade_Miss();
					Step5();
				}
			}
			else
			{
				Grade_Miss();
				Step5();
			}

			// Clears the slide note 0.3 s after release, well before Step5 shows it again at 1 s.
			Invoke("DeleteSlide", 0.3f);
		}
	}

	private void DeleteSlide()
	{
		goNote_Slide.transform.localPosition = new Vector3(goNote_Slide.transform.localPosition.x, -600, goNote_Slide.transform.localPosition.z);
		goSlide.transform.localPosition = new Vector3(goSlide.transform.localPosition.x, -500, goSlide.transform.localPosition.z);

		goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -600, goRing.transform.localPosition.z);
		csScale.enabled = false;
		csScale.Reset();
		goRing.transform.localScale = new Vector3(360, 360, 1);
	}

	/// <summary>
	/// The press swaps to the touched sprite and grades from the ring scale with the slide
	/// thresholds. The ring is hidden at once because timing is settled at press; the release then
	/// judges the distance dragged.
	/// </summary>
	public void PressDrag(bool p_bool)
	{
		if(p_bool)
		{
			_bDragNoteClick = true;
			goNote_Drag_Nor.active = false;
			goNote_Drag_Tch.active = true;

			goBoom.transform.localPosition = new Vector3(-95, -90, goBoom.transform.localPosition.z);
			csScaleBoom.Reset();
			csScaleBoom.enabled = true;
			if(CMain.c_SceneManager) CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
		
			_fSlideTime_Start = Time.time;
			// The pointer's world-space x at press is the baseline for the offset Update applies.
			Vector3 curpoint = _camera.ScreenToWorldPoint(new Vector3(_fMousePosX, _fMousePosY, 0));
			_fMousePosX_Start = curpoint.x;

			if(goRing.transform.localScale.x < 160)
			{
				_nGrade = 3;
			}
			else if(goRing.transform.localScale.x < 210)
			{
				_nGrade = 2;
			}
			else if(goRing.transform.localScale.x < 260)
			{
				_nGrade = 1;
			}
			else
			{
				_nGrade = 0;
			}

			goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -600, goRing.transform.localPosition.z);
			csScale.enabled = false;
			csScale.Reset();
			goRing.transform.localScale = new Vector3(360, 360, 1);
		}
		else
		{
			_bDragNoteClick = false;

			goNote_Drag_Nor.active = true;
			goNote_Drag_Tch.active = false;

			_fSlideTime_End = Time.time;
			Vector3 curpoint = _camera.ScreenToWorldPoint(new Vector3(_fMousePosX, _fMousePosY, 0));
			_fMousePosX_End = curpoint.x;
			
			// Release succeeds only within 2 s and with the note dragged to x 110 or more, out of
			// the clamp range -95 to 135. The press grade then decides between Step8 and a Step7
			// retry.
			if(_fSlideTime_End - _fSlideTime_Start < 2f)
			{
				if(goNote_Drag.transform.localPosition.x >= 110)
				{
					if(_nGrade == 3)
					{
						// The second burst appears where the note was dropped.
						goBoom2.transform.localPosition = new Vector3(goNote_Drag.transform.localPosition.x, goNote_Drag.transform.localPosition.y, goBoom.transform.localPosition.z);
						csScaleBoom2.Reset();
						csScaleBoom2.enabled = true;

						Grade_Perfact();
						Step8();
					}
					else if(_nGrade == 2)
					{
						goBoom2.transform.localPosition = new Vector3(goNote_Drag.transform.localPosition.x, goNote_Drag.transform.localPosition.y, goBoom.transform.localPosition.z);
						csScaleBoom2.Reset();
						csScaleBoom2.enabled = true;

						Grade_Good();
						Step7();
					}
					else if(_nGrade == 1)
					{
						goBoom2.transform.localPosition = new Vector3(goNote_Drag.transform.localPosition.x, goNote_Drag.transform.localPosition.y, goBoom.transform.localPosition.z);
						csScaleBoom2.Reset();
						csScaleBoom2.enabled = true;
						
						Grade_Bad();
						Step7();
					}
					else if(_nGrade == 0)
					{
						Grade_Miss();
						Step7();
					}
				}
				else
				{
					Grade_Miss();
					Step7();
				}
			}
			else
			{
				Grade_Miss();
				Step7();
			}

			Invoke("DeleteDrag", 0.3f);
		}
	}
	
	/// <summary>
	/// Returns the drag note to its start x -95 while parking it offscreen, and resets the ring.
	/// </summary>
	private void DeleteDrag()
	{
		goNote_Drag.transform.localPosition = new Vector3(-95, -600, goNote_Drag.transform.localPosition.z);
		goDrag.transform.localPosition = new Vector3(goDrag.transform.localPosition.x, -500, goDrag.transform.localPosition.z);
		
		goRing.transform.localPosition = new Vector3(goRing.transform.localPosition.x, -600, goRing.transform.localPosition.z);
		csScale.enabled = false;
		csScale.Reset();
		goRing.transform.localScale = new Vector3(360, 360, 1);
	}

	void Update()
	{
		if(_nStep == 7)
		{
			if(_bDragNoteClick)
			{
				Vector3 curpoint = _camera.ScreenToWorldPoint(new Vector3(_fMousePosX, _fMousePosY, 0));
				// Maps the pointer's world x offset since the press to local x: manualHeight /
				// BaseSizeY × offset × 320, minus 95. For example, a ratio of 1 and an offset of
				// 0.5 give 160 - 95 = 65.
				goNote_Drag.transform.localPosition = new Vector3(_UIRoot.manualHeight / _UIRoot_AutoResize.BaseSizeY * (curpoint.x - _fMousePosX_Start) * 320 - 95, goNote_Drag.transform.localPosition.y, goNote_Drag.transform.localPosition.z);

				// Keeps the note between its start at -95 and the end of the track at 135.
				if(goNote_Drag.transform.localPosition.x < -95)
				{
					goNote_Drag.transform.localPosition = new Vector3(-95, goNote_Drag.transform.localPosition.y, goNote_Drag.transform.localPosition.z);
				}
				else if(goNote_Drag.transform.localPosition.x > 135)
				{
					goNote_Drag.transform.localPosition = new Vector3(135, goNote_Drag.transform.localPosition.y, goNote_Drag.transform.localPosition.z);
				}
			}
		}
	}
	
	public void EndTutorial()
	{
		TutorialPlay(INI.TutorialMusic);
	}

	/// <summary>
	/// Finds the first music row with the given id, fills the shared selection fields, and queues
	/// its asset bundle download with DidMusicBundle as the callback. If no row matches, nothing is
	/// downloaded and the scene stays.
	/// </summary>
	public void TutorialPlay(int p_nMusicID)
	{
		IntegrateClass.iMySelectMusicID = p_nMusicID;

		for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; ++i)
		{
			if (InfoMusicTable.GetInstance.g_DataList[i].iMusicID == IntegrateClass.iMySelectMusicID)
		    {
				IntegrateClass.selectedMusicData = InfoMusicTable.GetInstance.g_DataList[i];
				
				string AssetName = string.Empty;
				// Bundle file name built from INI.UnityVer, the row's bundle name and its version,
				// and fetched under INI.ConnectFTPPath plus bundle/music/.
				AssetName = "AND_" + INI.UnityVer + "/AND_" + INI.UnityVer + "_" + IntegrateClass.selectedMusicData.Bundle + "_" + IntegrateClass.selectedMusicData.Version + ".unity3d";
				
				IntegrateClass.szMusicTitle = IntegrateClass.selectedMusicData.Title;
				IntegrateClass.szMusicBundleName = IntegrateClass.selectedMusicData.Bundle;
				IntegrateClass.szArtist = IntegrateClass.selectedMusicData.Musician;
				IntegrateClass.bNew = System.Convert.ToBoolean(IntegrateClass.selectedMusicData.New);
				
				CMain.c_SceneManager.Clear_SpecialDance();
				// Unload(false) drops the previous bundle's data while keeping assets already
				// loaded from it.
				if(IntegrateClass.downloadedSelectMusic != null)
				{
					IntegrateClass.downloadedSelectMusic.Unload(false);
				}
				
				IntegrateClass.downloadedSelectMusic = DownManager.Add(EDownManagerType.ASSETBUNDLE, INI.ConnectFTPPath + "bundle/music/" + AssetName, false, gameObject, "DidMusicBundle");
				
				goLoadingLabel.active = true;
				IntegrateClass.downloadedSelectMusic.Show_LoadingCircle(GameObject.Find("MCPanel"), 256);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Download callback. It restores the character's scale and placement, then copies the camera,
	/// animation and audio tables from the bundle's Bundle_Script into InfoDownload. Each
	/// difficulty is enabled only when its note table exists. The scene changes to the game even
	/// when the bundle object is empty.
	/// </summary>
	public void DidMusicBundle(CDownManagerItem item)
	{
		CCharacter._CharacterManager.myCharacter.go.transform.localScale = new Vector3(1f, 1f, 1f);
		CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(-10f);
		CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0, -3f);

		AssetBundle BundleObject = (AssetBundle)item.objDownloaded;
		if(BundleObject)
		{
			GameObject AssetObject = BundleObject.mainAsset as GameObject;
			if(AssetObject)
			{
				Bundle_Script BS = AssetObject.GetComponent<Bundle_Script>();
				
				if(BS.g_CamTable)
				{
					InfoDownload.GetInstance.g_CamTable = BS.g_CamTable;
				}
				
				if(BS.g_AniTable)
				{
					InfoDownload.GetInstance.g_AniTable = BS.g_AniTable;
				}
				
				if(BS.g_pAudio)
				{
					InfoDownload.GetInstance.g_pAudio = BS.g_pAudio;
				}
				
				if(BS.g_NoteTableEasy)
				{
					CMain.CanStartEasy = true;
					// Stores the bundle's difficulty one lower, so 3 becomes 2.
					CMain.nDifficultyEasy = BS.g_DifficultyEasy -1;
					IntegrateClass.EasyNote = BS.g_NoteTableEasy;
				}
				else
				{
					CMain.CanStartEasy = false;
				}
				
				if(BS.g_NoteTableNormal)
				{
					CMain.CanStartNormal = true;
					CMain.nDifficultyNormal = BS.g_DifficultyNormal -1;
					IntegrateClass.NormalNote = BS.g_NoteTableNormal;
				}
				else
				{
					CMain.CanStartNormal = false;
				}
				
				if(BS.g_NoteTableHard)
				{
					CMain.CanStartHard = true;
					CMain.nDifficultyHard = BS.g_DifficultyHard -1;
					IntegrateClass.HardNote = BS.g_NoteTableHard;
				}
				else
				{
					CMain.CanStartHard = false;
				}
			}
			CMain.c_SceneManager.Add_SpecialDance(AssetObject);
		}

		// The tutorial game uses the easy difficulty value, level 1 and no sorting.
		IntegrateClass.nDifficulty = CMain.nDifficultyEasy;
		IntegrateClass.nLevel = 1;
		IntegrateClass.eSortType = ESortType.NONE;

		CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
	}
}
