using UnityEngine;
using QualaNex;

/// <summary>
/// Awake, Start and Update also run in the editor, so the GameScene lookup and the first Reset
/// happen there too.
/// </summary>
[ExecuteInEditMode]
public class NoteAttribute : MonoBehaviour
{
	/// <summary>
	/// Half the BaseNote button width once ReadyNote sizes it; 0.3 before that, the same fallback
	/// GetRadius uses.
	/// </summary>
	public float fRadius = 0.0f;
	/// <summary>
	/// Seconds since AnimateGuideNote last ran, counted only while unpaused; CheckGradeByTime and
	/// the miss timeout in Update compare it to fGuideLifeTime.
	/// </summary>
	private float fAccumTime = 0.0f;
	/// <summary>
	/// Guide shrink progress as a fraction of fGuideLifeTime, not seconds; EventDelegate ignores
	/// touches until it is above zero.
	/// </summary>
	private float fGuideAccumTime = 0.0f;
	public ScriptNoteInfo noteInfo = new ScriptNoteInfo();
	public float fFadeInTime = 0.5f;
	public float fFadeOutTime = 0.1f;
	/// <summary>
	/// Parking position used by Reset; IsCoord treats a note whose x or y equals the reset
	/// coordinate as parked.
	/// </summary>
	private Vector3 vRemovePos = GlobalVariable.vResetCoord;
	private Vector3 vBaseScale = new Vector3( 1f, 1f, 1f );
	/// <summary>
	/// The guide ring scales from vScaleStart to vScaleEnd, so it starts at three times its final
	/// size.
	/// </summary>
	private Vector3 vScaleStart = new Vector3( 3f, 3f, 3f );
	private Vector3 vScaleEnd = new Vector3( 1f, 1f, 1f );
	/// <summary>
	/// Judgement slots: index 0 is the press, 1 the slide direction or drag progress, 2 the drag
	/// end. NONE means not yet judged; ReadyNote and Reset clear all three.
	/// </summary>
	private ENoteGrade[] aGrade = new ENoteGrade[3] { ENoteGrade.NONE, ENoteGrade.NONE, ENoteGrade.NONE };
	public EZUIButton baseNote;
	private PackedSprite guideNote = null;
	private PackedSprite spriteNote = null;
	private SpriteText textNote = null;
	private LineRenderer lineRenderer;
	private LineRenderer linkLine;
	private MoveLine noteMoveLine;
	/// <summary>
	/// Time from AnimateGuideNote to the ideal hit, set to two beats by ShowGuideNote.
	/// </summary>
	private float fGuideLifeTime = 0.0f;
	public EMoveLineType eMoveLineType = EMoveLineType.LtoR;
	private ENoteState eNoteState = ENoteState.DeActive;
	/// <summary>
	/// Guards that let GradeEffect and TouchEffect run once each per judgement; code that wants a
	/// second effect, such as a drag note's end, clears them first.
	/// </summary>
	private bool bGradeEffect = false;
	private bool bTouchEffect = false;
	private float fRatioX = 1.0f;
	private float fRatioY = 1.0f;
	private Vector3 vScreenStart = Vector3.zero;
	private Vector3 vScreenEnd = Vector3.zero;
	/// <summary>
	/// After ReadyNote this holds a point, not a direction: the end of the short slide stub drawn
	/// from the start toward the end point.
	/// </summary>
	private Vector3 vSlideDir;
	private int nLineRenderCount = 2;
	private bool bNoteActive = false;
	private Vector3 vGuideDirectLine = GlobalVariable.vResetCoord;
	private bool bGuideNoteScale = false;
	/// <summary>
	/// Start delay: ShowGuideNote sets fStartGuideTime and bStartGuide, UpdateStartGuide adds frame
	/// time to fStartGuideAccumTime and calls AnimateGuideNote once the delay is reached.
	/// </summary>
	private bool bStartGuide = false;
	private float fStartGuideAccumTime = 0.0f;
	private float fStartGuideTime = 0.0f;
	/// <summary>
	/// Extra time added to the miss timeout: zero for most notes, 1.0 for drag notes in ReadyNote,
	/// or the value MoveNote passes.
	/// </summary>
	private float fDragMoveTime = 2.0f;
	private bool bDragMove = false;
	private Vector3 vDragPos = Vector3.zero;
	private GameScene gameScene;
	private float fAlpha = 1.0f;
	private Vector2 vLastLinkPos = Vector2.zero;
	/// <summary>
	/// Keeps auto-play from judging the same note on every frame after the hit moment.
	/// </summary>
	private bool bAutoTouched = false;
	/// <summary>
	/// Slope and intercept of the drag line, set by MakeLinearFunction and read by
	/// GetLinearFunction for horizontal lanes.
	/// </summary>
	private float fA = 0.0f;
	private float fB = 0.0f;
	/// <summary>
	/// Static, so shared by every note: the frame in which the link line texture offset was last
	/// moved.
	/// </summary>
	private static int nLinkLineFrame = -1;
	
	void Awake()
	{
		bNoteActive = false;
		// Needs an object named GameScene carrying a GameScene component; GradeEffect reports
		// scores through it.
		gameScene = GameObject.Find( "GameScene" ).GetComponent< GameScene >();
	}
	
	void Start()
	{
		// The ratios scale design pixel positions and sizes to this screen and are read once here.
		fRatioX = IntegrateClass.GetRatio().x;
		fRatioY = IntegrateClass.GetRatio().y;
		
		// Child parts are found by object name; if several share a name the last one wins, and a
		// missing one stays null. SetMiss, SetActive and TouchEffect use the parts without null
		// checks, so each named child is expected to exist.
		EZUIButton[] arrayAutoSprite = base.GetComponentsInChildren< EZUIButton >();
		foreach( EZUIButton tmp in arrayAutoSprite )
		{
			if( "BaseNote" == tmp.name )
			{
				baseNote = tmp;
				// Only the BaseNote button receives input; its delegate converts the pointer
				// position and forwards events to EventCollide.
				baseNote.AddInputDelegate( EventDelegate );
			}
		}
		
		PackedSprite[] arraySprite = base.GetComponentsInChildren< PackedSprite >();
		foreach( PackedSprite tmp in arraySprite )
		{
			if( "GuideNote" == tmp.name )
			{
				guideNote = tmp;
			}
			if( "SpriteNote" == tmp.name )
			{
				spriteNote = tmp;
			}
		}
		
		SpriteText[] arraySpriteText = base.GetComponentsInChildren< SpriteText >();
		foreach( SpriteText tmp in arraySpriteText )
		{
			if( "TextGuide" == tmp.name )
			{
				textNote = tmp;
			}
		}
		
		// A freshly started note is parked and hidden at once; it takes part in play only after
		// ReadyNote.
		Reset();
	}
	
	void Update() 
	{
		// While paused neither timer advances, so the start delay and the hit timing pause with
		// the game.
		if( CGame.g_bGamePause )
		{
			return;
		}
		
		fAccumTime += Time.deltaTime;
		// The start delay is advanced before bNoteActive is checked, because AnimateGuideNote,
		// called from it, is what sets bNoteActive.
		UpdateStartGuide();
		
		if( false == bNoteActive )
		{
			return;
		}
		
		// Keeps the sprite animation in step with fever mode, calling PlayAnim only when the
		// current clip disagrees rather than every frame.
		if( spriteNote )
		{
			UVAnimation anim = spriteNote.GetCurAnim();
			if( anim != null && "FEVER_NOTE" == anim.name && false == IntegrateClass.bFeverMode )
			{
				spriteNote.PlayAnim( ( ENoteType )noteInfo.nNoteType + "" );
			}
			else if( anim != null && "FEVER_NOTE" != anim.name && true == IntegrateClass.bFeverMode )
			{
				spriteNote.PlayAnim( "FEVER_NOTE" );
			}
		}
		
		// From the hit moment on the link line is emptied. With auto-play the press is judged
		// PERFECT once, and a drag note is also judged at its end by clearing the effect guards so
		// TouchAllEffect runs again with aGrade[2] set.
		if( fAccumTime >= fGuideLifeTime )
		{
			if( null != linkLine )
			{
				linkLine.SetVertexCount( 0 );
			}
			
			if( IntegrateClass.bAutoPlay && false == bAutoTouched )
			{
				aGrade[0] = ENoteGrade.PERFECT;
				TouchAllEffect();
				
				if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType )
				{
					bTouchEffect = false;
					bGradeEffect = false;
					aGrade[2] = ENoteGrade.PERFECT;
					TouchAllEffect();
				}
				bAutoTouched = true;
			}
		}
		
		// 안 눌러진 노트
		if( fAccumTime > ( fGuideLifeTime + fDragMoveTime + IntegrateClass.vCollisionTime.z ) )
		{
			if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType )
			{
				if( ENoteGrade.MISS == aGrade[0] || ENoteGrade.MISS == aGrade[1] || ENoteGrade.MISS == aGrade[2] )
				{
					
				}
				else if( ENoteGrade.MISS != aGrade[0] && ENoteGrade.NONE == aGrade[0] )
				{
					if( false == IntegrateClass.bAutoPlay )
					{
						SetMiss();
					}
				}
				else if( ENoteGrade.MISS != aGrade[2] && ENoteGrade.NONE == aGrade[2] )
				{
					if( false == IntegrateClass.bAutoPlay )
					{
						SetMiss();
					}
				}
			}
			else if( ( int )ENoteType.SLIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
			{
				if( ENoteGrade.MISS != aGrade[0] && ENoteGrade.NONE == aGrade[1] && ENoteGrade.PERFECT != aGrade[1] )
				{
					if( false == IntegrateClass.bAutoPlay )
					{
						SetMiss();
					}
				}
			}
			else if( ENoteGrade.NONE == aGrade[0] )
			{
				if( false == IntegrateClass.bAutoPlay )
				{
					SetMiss();
				}
			}
			
			Reset();
		}
		
		UpdateGuide();
		
		if( linkLine && nLinkLineFrame != Time.frameCount )
		{
			// sharedMaterial scrolls the texture on every link line that uses this material, so
			// only the first note with a link line moves it in each frame.
			nLinkLineFrame = Time.frameCount;
			Vector2 vOffset = linkLine.sharedMaterial.mainTextureOffset;
			vOffset.x += IntegrateClass.fLinklineOffset * Time.deltaTime;
			linkLine.sharedMaterial.mainTextureOffset = vOffset;
		}
	}
	
	/// <summary>
	/// Prepares a pooled note: copies info, places it at its scaled start point, sizes its parts,
	/// builds its line and schedules its appearance through ShowGuideNote. A null info leaves the
	/// note untouched. bNoteActive stays false until the start delay ends.
	/// </summary>
	public void ReadyNote( ScriptNoteInfo info, EMoveLineType eMoveType )
	{
		if( null == info )
		{
			return;
		}
		
		eNoteState = ENoteState.Ready;
		eMoveLineType = eMoveType;
		bNoteActive = false;
		
		noteInfo.Copy( info );
		for( int i = 0; i < 3; ++i )
		{
			aGrade[i] = ENoteGrade.NONE;
		}
		fRadius = 0.3f;
		gameObject.SetActiveRecursively( true );
		
		textNote.gameObject.active = false;
		bGradeEffect = false;
		bTouchEffect = false;
		// Cleared so the miss timeout has no extra time unless this is a drag note, which sets 1.0
		// below.
		fDragMoveTime = 0.0f;
		
		// Script coordinates are scaled by the screen ratio; with fRatioX 2 a start x of 50
		// becomes 100.
		vScreenStart.x = fRatioX * noteInfo.fStartPosX;
		vScreenStart.y = fRatioY * noteInfo.fStartPosY;
		transform.position = vScreenStart;
		vScreenEnd.x = fRatioX * noteInfo.fEndPosX;
		vScreenEnd.y = fRatioY * noteInfo.fEndPosY;
		
		fAlpha = 0.5f;
		// Captured from the manager's last note when this one is readied; it is the link target
		// for nLinkNoteIndex -2.
		if( NoteManager.GetInstance.lastNoteAttr )
		{
			vLastLinkPos.x = fRatioX * NoteManager.GetInstance.lastNoteAttr.noteInfo.fStartPosX;
			vLastLinkPos.y = fRatioY * NoteManager.GetInstance.lastNoteAttr.noteInfo.fStartPosY;
		}
		
		if( ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
		{
		if( EMoveLineType.LtoR == eMoveType && vScreenStart.x > 0.0f )
			{
				fAlpha = 0.0f;
			}
			else if( EMoveLineType.RtoL == eMoveType && vScreenStart.x < 0.0f )
			{
				fAlpha = 0.0f;
			}
			else if( EMoveLineType.TtoB == eMoveType && vScreenStart.y < 0.0f )
			{
				fAlpha = 0.0f;
			}
			else if( EMoveLineType.BtoT == eMoveType && vScreenStart.y > 0.0f )
			{
				fAlpha = 0.0f;
			}
		}
		
		// On desktop or editor builds that are not device builds, the note shows its one-based
		// index, so index 0 shows 1.
		if( false == IntegrateClass.bDeviceVer && 
		RuntimePlatform.IPhonePlayer != Application.platform &&
		RuntimePlatform.Android != Application.platform )
		{
			fAlpha = 0.5f;
			if( null != textNote )
			{
				textNote.gameObject.active = true;
				textNote.Text = ( noteInfo.nIndex + 1 ).ToString();
			}
		}
		
		// Applied after the checks above, so guide and guide-slide notes always end fully opaque
		// while other notes keep 0.5.
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
		{
			fAlpha = 1.0f;
		}
		
		if( null != spriteNote )
		{
			spriteNote.SetColor( new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
			// Visual sizes use fRatioY on both axes so notes stay round on any aspect ratio.
			spriteNote.SetSize( ( 58f * fRatioY ), ( 58f * fRatioY ) );
			if( true == IntegrateClass.bFeverMode )
			{
				spriteNote.PlayAnim( "FEVER_NOTE" );
			}
			else
			{
				spriteNote.PlayAnim( ( ENoteType )noteInfo.nNoteType + "" );
			}
		}
		
		if( null != baseNote )
		{
			baseNote.gameObject.active = false;
			baseNote.transform.localScale = vBaseScale;
			// The touch area scales with fNoteInputSize and fRadius is half of it: fRatioY 1 and
			// fNoteInputSize 1.5 give width 87 and radius 43.5.
			baseNote.SetSize( ( 58f * fRatioY * IntegrateClass.fNoteInputSize ),  ( 58f * fRatioY * IntegrateClass.fNoteInputSize ) );
			baseNote.SetColor( new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
			fRadius = baseNote.width * 0.5f;
		}

		if( guideNote )
		{
			guideNote.gameObject.active = false;
			guideNote.SetColor( new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
			guideNote.SetSize( ( 68f * fRatioY ), ( 68f * fRatioY ) );
			
			if( true == IntegrateClass.bFeverMode )
			{
				guideNote.PlayAnim( "FEVER_GUIDE" );
			}
		}
		
		if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType )	// drag
		{
			// The LineRenderer is added once and kept until DestroyDragLine; its material follows
			// fever mode at creation, and SetFeverMode swaps it later.
			if( null == lineRenderer )
			{
				lineRenderer = gameObject.AddComponent( typeof( LineRenderer ) ) as LineRenderer;
				
				string szMaterial = "Materials/DragLine";
				if( true == IntegrateClass.bFeverMode ) { szMaterial = "Materials/FeverDragLineMat"; }
				
				Material newMat = Resources.Load( szMaterial,  typeof( Material ) ) as Material;
				lineRenderer.sharedMaterial = newMat;
				lineRenderer.SetColors( Color.white, Color.white );
				lineRenderer.SetWidth( 36f * fRatioY, 36f * fRatioY );
				lineRenderer.SetVertexCount( nLineRenderCount );
			}
			if( lineRenderer )
			{
				lineRenderer.SetVertexCount( 2 );
				// Drag lines span the full start-to-end path at z 100, while link lines are drawn
				// at z 1.
				lineRenderer.SetPosition( 0, new Vector3( vScreenStart.x, vScreenStart.y, 100.0f ) );
				lineRenderer.SetPosition( 1, new Vector3( vScreenEnd.x, vScreenEnd.y, 100.0f ) );
				lineRenderer.SetColors( new Color( 1.0f, 1.0f, 1.0f, fAlpha ), new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
				
				// Drag input projects touches onto this line, so the slope and intercept are
				// rebuilt each time the note is readied.
				MakeLinearFunction();
			}
			
			// Gives drag notes one extra second before the miss timeout.
			fDragMoveTime = 1.0f;
		}
		else if( ( int )ENoteType.SLIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType ) // slide
		{
			// The stub end lies 75 * fRatioY units from the start toward the end: start (0, 0),
			// end (300, 0) and ratio 1 give (75, 0). If start equals end, Normalize yields a zero
			// vector and the point is the start itself.
			vSlideDir = vScreenEnd - vScreenStart;
			vSlideDir.Normalize();
			vSlideDir = vScreenStart + ( vSlideDir * 75.0f * fRatioY );	// 시작 잘림현상 (75.0f)
			if( null == lineRenderer )
			{
				lineRenderer = gameObject.AddComponent( typeof( LineRenderer ) ) as LineRenderer;

				string szMaterial = "Materials/SlideLineMat";
				if( true == IntegrateClass.bFeverMode ) { szMaterial = "Materials/FeverSlideLineMat"; }

				Material newMat = Resources.Load( szMaterial,  typeof( Material ) ) as Material;
				lineRenderer.sharedMaterial = newMat;
				lineRenderer.SetWidth( 36f * fRatioY, 36f * fRatioY );
				lineRenderer.SetVertexCount( nLineRenderCount );
			}
			if( lineRenderer )
			{
				lineRenderer.SetVertexCount( 2 );
				lineRenderer.SetPosition( 0, new Vector3( vScreenStart.x, vScreenStart.y, 100.0f ) );
				lineRenderer.SetPosition( 1, new Vector3( vSlideDir.x, vSlideDir.y, 100.0f ) );
				lineRenderer.SetColors( new Color( 1.0f, 1.0f, 1.0f, fAlpha ), new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
			}
		}

		// On mobile or device builds guide notes start hidden here; AnimateGuideNote turns the
		// button, sprite, guide and line back on when the start delay ends.
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
		{
			if( RuntimePlatform.IPhonePlayer == Application.platform ||
			RuntimePlatform.Android == Application.platform ||
			true == IntegrateClass.bDeviceVer )
			{
				baseNote.gameObject.active = false;
				spriteNote.gameObject.active = false;
				textNote.gameObject.active = false;
				
				if( lineRenderer )
				{
					lineRenderer.renderer.enabled = false;
				}
			}
		}

		// ShowGuideNote needs vScreenStart and vLastLinkPos set above, and it sets fGuideLifeTime.
		ShowGuideNote();
		bDragMove = false;
		bAutoTouched = false;
	}
	
	/// <summary>
	/// Makes the note and its parts opaque white and binds the MoveLine whose button MoveLineEffect
	/// flashes and CheckMoveDragNote tracks; a null line is stored and skipped later.
	/// </summary>
	public void SetAlpha( MoveLine line )
	{
		fAlpha = 1.0f;
		noteMoveLine = line;
		if( noteMoveLine != null )
		{
			noteMoveLine.btnMoveLine.PlayAnim( 0 );
			noteMoveLine.btnMoveLine.SetColor( Color.white );
		}
		
		if( null != spriteNote )
		{
			spriteNote.SetColor( Color.white );
			if( true == IntegrateClass.bFeverMode )
			{
				spriteNote.PlayAnim( "FEVER_NOTE" );
			}
			else
			{
				spriteNote.PlayAnim( ( ENoteType )noteInfo.nNoteType + "" );
			}
		}
		
		if( null != baseNote )
		{
			baseNote.SetColor( Color.white );
		}

		if( null != guideNote )
		{
			guideNote.SetColor( Color.white );
		}
	
		if( null != lineRenderer )
		{
			lineRenderer.SetColors( Color.white, Color.white );
		}
	}
	
	/// <summary>
	/// Marks the note Active and, for notes other than guide types, draws a link line from its
	/// start to the previous note. Positions from GetPreNotePos are scaled only when both axes
	/// differ from the reset coordinate, so an unset position stays recognisable.
	/// </summary>
	public void StartNote( float fTime )
	{
		eNoteState = ENoteState.Active;
		
		// 연계 노트
		if( ( int )ENoteType.GUIDE != noteInfo.nNoteType && ( int )ENoteType.GUIDE_SLIDE != noteInfo.nNoteType )
		{
			Vector3 vPre = NoteManager.GetInstance.GetPreNotePos( noteInfo.nIndex );
			// prev value
			if( vPre.x != GlobalVariable.vResetCoord.x && vPre.y != GlobalVariable.vResetCoord.y )
			{
				vPre.x *= fRatioX;
				vPre.y *= fRatioY;
			}
			
			if( -2 == noteInfo.nLinkNoteIndex )	// 이전 노트를 이어지는 노트
			{
				vPre = vLastLinkPos;
			}
			else if( -3 == noteInfo.nLinkNoteIndex ) // 연계 하지 않음.
			{
				return;
			}
			
			if( vPre.x != GlobalVariable.vResetCoord.x && vPre.y != GlobalVariable.vResetCoord.y )
			{
				// This local hides the fAlpha field, so it changes only the link line: opaque on
				// desktop, half transparent on mobile or device builds.
				float fAlpha = 0.5f;
				if( RuntimePlatform.IPhonePlayer != Application.platform &&
				RuntimePlatform.Android != Application.platform &&
				false == IntegrateClass.bDeviceVer	)
				{
					fAlpha = 1.0f;
				}
				CreateLinkLine( vScreenStart, vPre, fAlpha );
			}
		}
	}
	
	/// <summary>
	/// Computes the start delay and the two-beat hit moment, then arms UpdateStartGuide. Guide
	/// notes wait nGuideBeatIndex / nReadyBeatCount beats: with 4 ready beats and index 2 the delay
	/// is half a beat. On desktop they also draw a line to the linked note.
	/// </summary>
	private void ShowGuideNote()
	{
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )	// 연계 노트
		{
			fStartGuideTime = ((float)noteInfo.nGuideBeatIndex / (float)IntegrateClass.nReadyBeatCount ) * IntegrateClass.GetTimePerBeat();
			// next value
			int nGuideIndex = NoteManager.GetInstance.GetGuideIndex( noteInfo.nGuideBeatIndex );
			vGuideDirectLine = GlobalVariable.vResetCoord;
			// Index 0 has no earlier guide, so the direct line keeps the reset coordinate and is
			// skipped unless a link index replaces it.
			if( nGuideIndex > 0 )
			{
				vGuideDirectLine = NoteManager.GetInstance.GetPreGuidePos( nGuideIndex - 1 );
				vGuideDirectLine.x *= fRatioX;
				vGuideDirectLine.y *= fRatioY;
			}
			
			// show direct line between guide circle and end circle
			
			if( RuntimePlatform.IPhonePlayer != Application.platform &&
			RuntimePlatform.Android != Application.platform &&
			false == IntegrateClass.bDeviceVer	)
			{
				if( -2 == noteInfo.nLinkNoteIndex )	// 이전 노트를 이어지는 노트
				{
					vGuideDirectLine = vLastLinkPos;
				}
				else if( noteInfo.nLinkNoteIndex >= 0 )	// 이전 노트를 이어지는 노트
				{
					vGuideDirectLine = NoteManager.GetInstance.GetLinkNote( noteInfo.nLinkNoteIndex );
				}
				
				if( vGuideDirectLine.x != GlobalVariable.vResetCoord.x && vGuideDirectLine.y != GlobalVariable.vResetCoord.y )
				{
					float fAlpha = 0.5f;
					if( RuntimePlatform.IPhonePlayer != Application.platform &&
					RuntimePlatform.Android != Application.platform &&
					false == IntegrateClass.bDeviceVer	)
					{
						fAlpha = 1.0f;
					}
					CreateLinkLine( vScreenStart, vGuideDirectLine, fAlpha );
				}
			}
		}
		else
		{
			// keyNote 시간계산
			int nNeedCount = IntegrateClass.nReadyBeatCount - 1;
			// Other notes wait by lane index: with nReadyBeatCount 4, an LtoR note at
			// nStartLineIndex 5 waits (5 - 3) / 4 = 0.5 beats; RtoL and BtoT lanes count from the
			// far end, so index 5 waits (15 - 5) / 4 = 2.5 beats. Negative counts become zero, so
			// the guide starts at once.
			int nStartCount = noteInfo.nStartLineIndex - nNeedCount;
			if( EMoveLineType.RtoL == eMoveLineType || EMoveLineType.BtoT == eMoveLineType )
			{
				nNeedCount = ( IntegrateClass.nReadyBeatCount * 4 ) - 1;
				nStartCount = nNeedCount - noteInfo.nStartLineIndex ;
			}
			nStartCount = ( nStartCount < 0 ) ? 0 : nStartCount;

			fStartGuideTime = ( ( float )nStartCount  / ( float )IntegrateClass.nReadyBeatCount ) * IntegrateClass.GetTimePerBeat();
		}
		
		// The hit moment is two beats after AnimateGuideNote; if GetTimePerBeat returns 0.5, it
		// comes 1.0 second after the guide appears.
		fGuideLifeTime = 2.0f * IntegrateClass.GetTimePerBeat();
		bStartGuide = true;
		fStartGuideAccumTime = 0.0f;
	}
	
	/// <summary>
	/// Called when the start delay ends: restarts fAccumTime, activates the note and, if the press
	/// is still unjudged, sets the guide ring to its start scale for UpdateGuide to shrink.
	/// Guide-type notes also show the sprite, guide, line, number and direct line that ReadyNote
	/// hid on mobile or device builds.
	/// </summary>
	public void AnimateGuideNote()
	{
		fAccumTime = 0.0f;
		bNoteActive = true;
		
		if( null != baseNote )
		{
			baseNote.gameObject.active = true;
		}
		
		if( ENoteGrade.NONE == aGrade[0] && null != guideNote )
		{
			guideNote.gameObject.active = true;
			guideNote.transform.localScale = vScaleStart;

			fGuideAccumTime = 0.0f;
			bGuideNoteScale = true;
			if( true == IntegrateClass.bFeverMode )
			{
				guideNote.PlayAnim( "FEVER_GUIDE" );
			}
			else
			{
				guideNote.PlayAnim( "NORMAL_GUIDE" );
			}
		}
		
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
		{
			// 연계 노트는 가이드 겸용 노트가 됨
			if( null != spriteNote )
			{
				spriteNote.gameObject.active = true;
				if( true == IntegrateClass.bFeverMode )
				{
					guideNote.PlayAnim( "FEVER_GUIDE" );
				}
				else
				{
					guideNote.PlayAnim( "NORMAL_GUIDE" );
				}
			}
		
			if( null != guideNote )
			{
				guideNote.gameObject.active = true;
				
				if( lineRenderer )
				{
					lineRenderer.renderer.enabled = true;
				}
		
				if( RuntimePlatform.IPhonePlayer != Application.platform &&
				RuntimePlatform.Android != Application.platform &&
				false == IntegrateClass.bDeviceVer	&&
				null != textNote)
				{
					textNote.gameObject.active = true;
					textNote.Text = ( noteInfo.nIndex + 1 ).ToString();
				}
				
				// show direct line between guide circle and end circle
				// next value
				if( -2 == noteInfo.nLinkNoteIndex )	// 이전 노트를 이어지는 노트
				{
					vGuideDirectLine = vLastLinkPos;
				}
				else if( -3 == noteInfo.nLinkNoteIndex ) // 연계 하지 않음
				{
					// Index -3 returns after the sprite, guide and line are shown, skipping only
					// the direct line.
					return;
				}
				else if( noteInfo.nLinkNoteIndex >= 0 )	// 이전 노트를 이어지는 노트
				{
					vGuideDirectLine = NoteManager.GetInstance.GetLinkNote( noteInfo.nLinkNoteIndex );
				}
				
				if( vGuideDirectLine.x != GlobalVariable.vResetCoord.x && vGuideDirectLine.y != GlobalVariable.vResetCoord.y )
				{
					float fAlpha = 0.5f;
					if( RuntimePlatform.IPhonePlayer != Application.platform &&
					RuntimePlatform.Android != Application.platform &&
					false == IntegrateClass.bDeviceVer	)
					{
						fAlpha = 1.0f;
					}
					CreateLinkLine( vScreenStart, vGuideDirectLine, fAlpha );
				}
			}
		}
	}
	
	/// <summary>
	/// Adds a plain drag LineRenderer only if none exists, leaving its positions for DrawDragLine
	/// to fill.
	/// </summary>
	public void CreateDragLine()
	{
		if( null == lineRenderer )
		{
			lineRenderer = gameObject.AddComponent( typeof( LineRenderer ) ) as LineRenderer;
			Material newMat = Resources.Load( "Materials/DragLine",  typeof( Material ) ) as Material;
			lineRenderer.sharedMaterial = newMat;
			lineRenderer.SetColors( Color.white, Color.white );
			lineRenderer.SetWidth( 36f * fRatioY, 36f * fRatioY );
			lineRenderer.SetVertexCount( nLineRenderCount );
		}
	}

	/// <summary>
	/// Fades sprite and button, plus the guide for GUIDE notes, from the button's colour to clear.
	/// FadeOutDelegate is the end callback of each fade, so it can run more than once;
	/// GradeEffect's guard stops repeated scoring.
	/// </summary>
	public void FadeOut( float fFadeTime, float fDelayTime )
	{
		FadeSprite.Do( spriteNote, EZAnimation.ANIM_MODE.To, baseNote.color, Color.clear,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, FadeOutDelegate );
		FadeSprite.Do( baseNote, EZAnimation.ANIM_MODE.To, baseNote.color, Color.clear,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, FadeOutDelegate );
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType )
		{
			FadeSprite.Do( guideNote, EZAnimation.ANIM_MODE.To, baseNote.color, Color.clear,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, FadeOutDelegate );
		}
	}
	
	/// <summary>
	/// Fades the parts from clear to white with no end callback, so no note state changes.
	/// </summary>
	public void FadeIn( float fFadeTime, float fDelayTime )
	{
		FadeSprite.Do( spriteNote, EZAnimation.ANIM_MODE.To, Color.clear, Color.white,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, null );
		FadeSprite.Do( baseNote, EZAnimation.ANIM_MODE.To, Color.clear, Color.white,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, null );
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType )
		{
			FadeSprite.Do( guideNote, EZAnimation.ANIM_MODE.To, Color.clear, Color.white,
					 new EZAnimation.Interpolator( EZAnimation.linear ),
					 fFadeTime, fDelayTime,
					 null, null );
		}
	}
	
	/// <summary>
	/// Only the first call counts until FadeOutDelegate or ReadyNote clears bDragMove; it sets the
	/// extra timeout and hides the guide ring.
	/// </summary>
	public void MoveNote( float fMoveTime, float fDelayTime )
	{
		if( !bDragMove )
		{
			fDragMoveTime = fMoveTime;
			bDragMove = true;
			guideNote.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Animation end callback that starts a quick 0.1 second fade-out.
	/// </summary>
	private void RemoveDelegate( EZAnimation anim ) 
	{
		FadeOut( 0.1f, 0.0f );
	}
	
	/// <summary>
	/// Guide notes show and score their grade when the fade ends; every note is then reset.
	/// </summary>
	private void FadeOutDelegate( EZAnimation anim ) 
	{
		if( ( int )ENoteType.GUIDE == noteInfo.nNoteType )
		{
			GradeEffect();
		}
		bDragMove = false;
		Reset();
	}
	
	/// <summary>
	/// Restores the move line button to frame 0 in white after MoveLineEffect's fade.
	/// </summary>
	private void MoveLineEffectEndDelegate( EZAnimation anim )
	{
		noteMoveLine.btnMoveLine.PlayAnim( 0 );
		noteMoveLine.btnMoveLine.SetColor( Color.white );
	}
	
	/// <summary>
	/// Starts a drag note's move once the bound move line button enters the first radius past the
	/// note start in its lane direction. Move time is the line's fMoveTime scaled by the note span
	/// over the screen size: fMoveTime 2, span 300 and width 1200 give 0.5 seconds.
	/// </summary>
	private void CheckMoveDragNote()
	{
		if( noteMoveLine == null || null == noteMoveLine.btnMoveLine || false == noteMoveLine.btnMoveLine.gameObject.active )
		{
			return;
		}
		
		if( ( int )ENoteType.DRAG_LINE != noteInfo.nNoteType )
		{
			return;
		}
		
		if( false == baseNote.gameObject.active )
		{
			return;
		}
		
		if( EMoveLineType.LtoR == eMoveLineType )
		{
			float fPos = vScreenStart.x + GetRadius();
			if( noteMoveLine.btnMoveLine.transform.position.x < fPos )
			{
				if( noteMoveLine.btnMoveLine.transform.position.x >= vScreenStart.x )
				{
					float fWidth = Mathf.Abs( vScreenEnd.x - vScreenStart.x );
					float fStartMoveTime = ( noteMoveLine.fMoveTime * fWidth ) / Screen.width;
					
					if( !bDragMove )
					{
						MoveNote( fStartMoveTime, 0.0f );
					}
				}
			}
		}
		else if( EMoveLineType.RtoL == eMoveLineType )
		{
			// Right-to-left lanes mirror the check: the button must lie between start minus radius
			// and the start.
			float fPos = vScreenStart.x - GetRadius();
			if( noteMoveLine.btnMoveLine.transform.position.x > fPos )
			{
				if( noteMoveLine.btnMoveLine.transform.position.x <= vScreenStart.x )
				{
					float fWidth = Mathf.Abs( vScreenStart.x - vScreenEnd.x );
					float fStartMoveTime = ( noteMoveLine.fMoveTime * fWidth ) / Screen.width;
					
					if( !bDragMove )
					{
						MoveNote( fStartMoveTime, 0.0f );
					}
				}
			}
		}
		else if( EMoveLineType.TtoB == eMoveLineType )
		{
			// Vertical lanes do the same on y and divide by Screen.height.
			float fPos = vScreenStart.y - GetRadius();
			if( noteMoveLine.btnMoveLine.transform.position.y > fPos )
			{
				if( noteMoveLine.btnMoveLine.transform.position.y <= vScreenStart.y )
				{
					float fWidth = Mathf.Abs( vScreenStart.y - vScreenEnd.y );
					float fStartMoveTime = ( noteMoveLine.fMoveTime * fWidth ) / Screen.height;
					
					if( !bDragMove )
					{
						MoveNote( fStartMoveTime, 0.0f );
					}
				}
			}
		}
		else if( EMoveLineType.BtoT == eMoveLineType )
		{
			float fPos = vScreenStart.y + GetRadius();
			if( noteMoveLine.btnMoveLine.transform.position.y < fPos )
			{
				if( noteMoveLine.btnMoveLine.transform.position.y >= vScreenStart.y )
				{
					float fWidth = Mathf.Abs( vScreenStart.y - vScreenEnd.y );
					float fStartMoveTime = ( noteMoveLine.fMoveTime * fWidth ) / Screen.height;
					
					if( !bDragMove )
					{
						MoveNote( fStartMoveTime, 0.0f );
					}
				}
			}
		}
	}
	
	private void UpdateDragNote()
	{
	}
	
	/// <summary>
	/// Runs every unpaused frame even before the note is active; bStartGuide is cleared before
	/// AnimateGuideNote, so it fires once per ShowGuideNote.
	/// </summary>
	private void UpdateStartGuide()
	{
		if( false == bStartGuide )
		{
			return;
		}
		
		fStartGuideAccumTime += Time.deltaTime;
		if( fStartGuideAccumTime >= fStartGuideTime )
		{
			bStartGuide = false;
			AnimateGuideNote();
		}
	}
	
	private void UpdateGuide()
	{
		if( null == guideNote )
		{
			return;
		}
		
		if( false == guideNote.gameObject.active )
		{
			return;
		}
		
		if( false == bGuideNoteScale )
		{
			return;
		}
		
		// Progress grows by frame time over fGuideLifeTime: with a lifetime of 1.0 at 60 frames a
		// second it gains about 0.0167 per frame.
		fGuideAccumTime += Time.deltaTime / fGuideLifeTime;
		
		// guide note 작아지는 도중에 나옴
		if( fGuideAccumTime > 0.0f )
		{
			// Shows the button as soon as shrinking has begun, in case it was hidden.
			if( false == baseNote.gameObject.active )
			{
				baseNote.gameObject.active = true;
			}
		}
		
		// Vector3.Lerp clamps at 1, so overshoot leaves the scale at vScaleEnd; halfway through
		// the scale is 2.
		guideNote.transform.localScale = Vector3.Lerp( vScaleStart, vScaleEnd, fGuideAccumTime );
		if( fGuideAccumTime >= 1.0f )
		{
			bGuideNoteScale = false;
		}
	}
	
	/// <summary>
	/// Judges a still-unpressed note at the current time, fades it out and shows its grade; a note
	/// already judged at its press is left alone.
	/// </summary>
	public void FadeOutClear() 
	{
		if( ENoteGrade.NONE == aGrade[0] )
		{
			aGrade[0] = CheckGradeByTime();
			FadeOut( fFadeOutTime, 0.0f );
			GradeEffect();
		}
	}
	
	/// <summary>
	/// Returns the note to the pool: clears info and grades, parks it, removes both line renderers
	/// and hides the object. State becomes DeActive one second later through Invoke, so IsDeActive
	/// stays false for that second. The effect guards are not cleared here; ReadyNote clears them.
	/// </summary>
	public void Reset()
	{
		noteInfo.Clear();
		transform.position = vRemovePos;
		
		for( int i = 0; i < 3; ++i )
		{
			aGrade[i] = ENoteGrade.NONE;
		}
		// Destroying the components makes ReadyNote and CreateLinkLine build fresh renderers with
		// current materials.
		DestroyDragLine();
		DestroyLinkLine();
		
		if( null != textNote )
		{
			textNote.gameObject.active = false;
		}
		
		if( null != guideNote )
		{
			guideNote.transform.localScale = new Vector3( 1f, 1f, 1f );
		}
		
		gameObject.SetActiveRecursively( false );
		fGuideAccumTime = 0.0f;
		fGuideLifeTime = 0.0f;
		fDragMoveTime = 0.0f;
		Invoke("SetDeActive", 1.0f);
	}
	
	private void SetDeActive()
	{
		eNoteState = ENoteState.DeActive;
		fAccumTime = 0.0f;
	}

	/// <summary>
	/// Judges one input event by note type. Grades come from CheckGradeByTime against the hit
	/// moment; slide notes add a direction check on release, and drag notes follow the finger along
	/// the line to the end point.
	/// </summary>
	public void EventCollide( POINTER_INFO.INPUT_EVENT evt )
	{
		if( ( int )ENoteType.NORMAL == noteInfo.nNoteType )	// touch
		{
			if( POINTER_INFO.INPUT_EVENT.PRESS == evt )
			{
				NoteSoundManager.GetInstance.PlaySound();
				
				// Every press re-judges a normal note; a MISS hides it and shows the miss, any
				// other grade runs the touch, grade and move-line effects.
				aGrade[0] = CheckGradeByTime();
				if( ENoteGrade.MISS == aGrade[0] )
				{
					// 미스이펙트
					SetMiss();
				}
				else
				{
					TouchAllEffect();
				}
			}
		}
		else if( ( int )ENoteType.SLIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )	// flick
		{
			if( POINTER_INFO.INPUT_EVENT.PRESS == evt )
			{
				NoteSoundManager.GetInstance.PlaySound();
				
				// A slide press records only the timing grade and the touch burst; the score
				// appears at release, when GradeEffect uses this grade.
				aGrade[0] = CheckGradeByTime();
				aGrade[1] = ENoteGrade.NONE;
				TouchEffect() ;
				MoveLineEffect();
				DestroyLinkLine();
				DestroyDragLine();
			}
			else if( POINTER_INFO.INPUT_EVENT.TAP == evt ||
					 POINTER_INFO.INPUT_EVENT.RELEASE == evt ||
					 POINTER_INFO.INPUT_EVENT.RELEASE_OFF == evt )
			{
				if( ENoteGrade.NONE != aGrade[0] )
				{
					// The swipe from the note start must be longer than 20 units and within 45
					// degrees of the start-to-end direction. Start (0, 0), end (100, 0) and
					// release at (30, 10) give about 31.6 units at 18.4 degrees, PERFECT; release
					// at (10, 5) is only about 11.2 units, MISS.
					Vector2 vDir = vDragPos - vScreenStart;
					Vector2 vNoteDir = vScreenEnd - vScreenStart;
					
					float fAngle = Vector2.Angle( vDir, vNoteDir );
					float fDist = Vector2.Distance( vScreenStart, vDragPos );
					
					if( fDist > 20.0f )
					{
						if( 45.0f >= fAngle )
						{
							GradeEffect() ;
							aGrade[1] = ENoteGrade.PERFECT;
						}
						else
						{
							aGrade[1] = ENoteGrade.MISS;
							SetMiss();
						}
					}
					else
					{
						aGrade[1] = ENoteGrade.MISS;
						SetMiss();
					}
				}
			}
		}
		else if( ( int )ENoteType.GUIDE == noteInfo.nNoteType )	// 연계 노트, 가이드 점
		{
			// Guide notes need only a press, and the grade, even MISS, goes through TouchAllEffect
			// rather than SetMiss.
			if( POINTER_INFO.INPUT_EVENT.PRESS == evt )
			{
				NoteSoundManager.GetInstance.PlaySound();
				
				aGrade[0] = CheckGradeByTime();
				TouchAllEffect();
			}
		}
		else if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType )	// Drag
		{
			if( POINTER_INFO.INPUT_EVENT.PRESS == evt )
			{
				NoteSoundManager.GetInstance.PlaySound();
				
				// Only the first press of a drag note is judged; later presses only replay the
				// sound.
				if( ENoteGrade.NONE == aGrade[0] )
				{
					aGrade[0] = CheckGradeByTime();
					if( false == bGradeEffect )
					{
						TouchAllEffect();
					}
				}
			}
			if( POINTER_INFO.INPUT_EVENT.DRAG == evt )
			{
				// Dragging counts only after a press graded above MISS in enum order and before
				// the end is reached.
				if( ENoteGrade.MISS < aGrade[0] && aGrade[2] != ENoteGrade.PERFECT )
				{
					aGrade[1] = ENoteGrade.GOOD;
					
					// base.transform.position = vDragPos 위치 수정 (x, y)줌
					Vector3 vNewPos = vDragPos;
					// The finger is projected onto the drag line: horizontal lanes keep x and
					// compute y, vertical lanes keep y and compute x. With fA 0.5 and fB 100, a
					// finger at (40, 300) moves the note to (40, 120).
					if( EMoveLineType.LtoR == eMoveLineType ||
						EMoveLineType.RtoL == eMoveLineType )
					{
						vNewPos.y = GetLinearFunction( vNewPos.x );
					}
					else
					{
						vNewPos.x = GetLinearFunction( vNewPos.y );
					}
					transform.position = vNewPos;
					
					// Coming within one radius of the end judges it PERFECT; the guards are
					// cleared so a second burst appears at the end and GradeEffect scores
					// aGrade[2].
					if( Vector2.Distance( vNewPos, vScreenEnd ) < GetRadius() )
					{
						bTouchEffect = false;
						bGradeEffect = false;
						aGrade[2] = ENoteGrade.PERFECT;
						TouchAllEffect();
						if( spriteNote )
						{
							spriteNote.gameObject.active = false;
						}
						DestroyDragLine();
					}
					// drag line에서 벗어남
					else if( lineRenderer )
					{
						// The line bounds are widened by 30 on x and 20 on y, with z set to 0;
						// bounds from 100 to 300 on x accept 70 to 330. The point already lies on
						// the line, so leaving the box mostly means sliding past an end.
						Bounds bound = lineRenderer.renderer.bounds;
						bound.max = new Vector3( lineRenderer.renderer.bounds.max.x + 30.0f, lineRenderer.renderer.bounds.max.y + 20.0f, 0.0f );
						bound.min = new Vector3( lineRenderer.renderer.bounds.min.x - 30.0f, lineRenderer.renderer.bounds.min.y - 20.0f, 0.0f );
						if( false == bound.Contains( vNewPos ) )
						{
							SetMiss();
							DestroyDragLine();
							aGrade[1] = ENoteGrade.MISS;
						}
					}
				}
			}
			else if( POINTER_INFO.INPUT_EVENT.TAP == evt ||
					 POINTER_INFO.INPUT_EVENT.RELEASE == evt ||
					 POINTER_INFO.INPUT_EVENT.RELEASE_OFF == evt )
			{
				// Letting go before the end fails the whole drag, unless a mid-drag miss already
				// handled it.
				if( aGrade[2] != ENoteGrade.PERFECT && aGrade[1] != ENoteGrade.MISS )
				{
					aGrade[0] = ENoteGrade.MISS;
					aGrade[1] = ENoteGrade.MISS;
					aGrade[2] = ENoteGrade.MISS;
					SetMiss();
					DestroyDragLine();
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the burst, the grade and score, the move-line flash and link-line removal together; the
	/// first two have their own guards.
	/// </summary>
	private void TouchAllEffect()
	{
		TouchEffect();
		GradeEffect();
		MoveLineEffect();
		DestroyLinkLine();
	}
	
	/// <summary>
	/// Pressed drag notes switch their sprite to PRESS unless the drag has missed; other notes
	/// blank their sprite. The burst appears at the button, or at the drag end once aGrade[2] is
	/// set, and is flagged as a drag burst for slide types.
	/// </summary>
	private void TouchEffect()
	{
		if( true == bTouchEffect )
		{
			return;
		}
		
		if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType &&
			ENoteGrade.NONE < aGrade[0] )
		{
			if( ENoteGrade.MISS != aGrade[1] )
			{
				spriteNote.PlayAnim( "PRESS" );
			}
		}
		else
		{
			spriteNote.SetColor( Color.clear );
		}
		
		if( null != guideNote )
		{
			guideNote.StopAllCoroutines();
			guideNote.SetColor( Color.clear );
			guideNote.gameObject.active = false;
			textNote.gameObject.active = false;
		}
		
		if( null != linkLine )
		{
			linkLine.SetVertexCount( 0 );
		}
		
		bool bDrag = false;
		
		if( ( int )ENoteType.SLIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType )
		{
			bDrag = true;
		}
		
		Vector3 vPos = baseNote.transform.position;
		if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType &&
			ENoteGrade.NONE != aGrade[2] )
		{
			vPos = vScreenEnd;
		}
		EffectManager.GetInstance.CreateEffectBoom( bDrag, vPos, vSlideDir * 1.1f );
		
		bTouchEffect = true;
	}
	
	/// <summary>
	/// Shows and scores one grade per guard cycle: a judged drag end takes priority and is shown at
	/// vScreenEnd, otherwise the press grade at the button. A PERFECT that TouchPattern accepts
	/// adds a second scoring pass with the bonus flag set.
	/// </summary>
	private void GradeEffect()
	{
		if( true == bGradeEffect )
		{
			return;
		}
		
		if( ENoteGrade.NONE < aGrade[2] )
		{
			gameScene.SetScore( ( int )aGrade[2], baseNote.transform.position, false );
			EffectManager.GetInstance.CreateEffectGrade( aGrade[2], vScreenEnd );
			gameScene.CalcTotalScore( ( int )ENoteGrade.PERFECT, baseNote.transform.position, noteInfo.nNoteType, false );
			if( aGrade[2] == ENoteGrade.PERFECT && NoteManager.GetInstance.TouchPattern( baseNote.transform.position ) )
			{
				gameScene.CalcTotalScore( ( int )ENoteGrade.PERFECT, baseNote.transform.position, noteInfo.nNoteType, true );
				gameScene.SetScore( ( int )aGrade[2], baseNote.transform.position, true );
			}
		}
		else if( ENoteGrade.NONE < aGrade[0] )
		{
			EffectManager.GetInstance.CreateEffectGrade( aGrade[0],	baseNote.transform.position );
			gameScene.SetScore( ( int )aGrade[0], baseNote.transform.position, false );
			gameScene.CalcTotalScore( ( int )ENoteGrade.PERFECT, baseNote.transform.position, noteInfo.nNoteType, false );
			if( aGrade[0] == ENoteGrade.PERFECT && NoteManager.GetInstance.TouchPattern( baseNote.transform.position ) )
			{
				gameScene.CalcTotalScore( ( int )ENoteGrade.PERFECT, baseNote.transform.position, noteInfo.nNoteType, true );
				gameScene.SetScore( ( int )aGrade[0], baseNote.transform.position, true );
			}
		}
		bGradeEffect = true;
	}
	
	private void DestroyLinkLine()
	{
		if( null != linkLine )
		{
			// DestroyImmediate removes the component in this frame, so a following CreateLinkLine
			// can add a new one to the same object.
			DestroyImmediate( linkLine );
			linkLine = null;
		}
	}
	
	private void DestroyDragLine()
	{
		if( null != lineRenderer )
		{
			DestroyImmediate( lineRenderer );
			lineRenderer = null;
		}
	}
	
	/// <summary>
	/// Compares fAccumTime with the hit moment using the windows in vCollisionTime x, y and z; the
	/// first match wins, bounds are exclusive, and outside all of them is MISS. With fGuideLifeTime
	/// 1.0 and x 0.05, a touch at 1.03 is PERFECT; with y 0.1, one at 0.93 is GOOD.
	/// </summary>
	private ENoteGrade CheckGradeByTime()
	{
		ENoteGrade eGrade = ENoteGrade.MISS;
		
		float fNoteTime = fGuideLifeTime;
		if( fAccumTime < fNoteTime + IntegrateClass.vCollisionTime.x && fAccumTime > fNoteTime - IntegrateClass.vCollisionTime.x )
		{
			eGrade = ENoteGrade.PERFECT;
		}
		else if( fAccumTime < fNoteTime + IntegrateClass.vCollisionTime.y && fAccumTime > fNoteTime - IntegrateClass.vCollisionTime.y )
		{
			eGrade = ENoteGrade.GOOD;
		}
		else if( fAccumTime < fNoteTime + IntegrateClass.vCollisionTime.z && fAccumTime > fNoteTime - IntegrateClass.vCollisionTime.z )
		{
			eGrade = ENoteGrade.BAD;
		}
		
		return eGrade;
	}
	
	/// <summary>
	/// Grades the distance from the drag point to the end point, each window widening the radius by
	/// that fraction: radius 29 and x 0.5 give PERFECT under 43.5 units.
	/// </summary>
	private ENoteGrade CheckGradeByLocation()
	{
		ENoteGrade eGrade = ENoteGrade.MISS;
		
		Vector2 vNotePos = vScreenEnd;
		Vector2 vDrag = vDragPos;
		
		float fDist = Vector2.Distance( vNotePos, vDrag );
		float fRadius = GetRadius();
		
		if( fDist < fRadius + ( fRadius * IntegrateClass.vCollisionTime.x ) )
		{
			eGrade = ENoteGrade.PERFECT;
		}
		else if( fDist < fRadius + ( fRadius * IntegrateClass.vCollisionTime.y ) )
		{
			eGrade = ENoteGrade.GOOD;
		}
		else if( fDist < fRadius + ( fRadius * IntegrateClass.vCollisionTime.z ) )
		{
			eGrade = ENoteGrade.BAD;
		}
		
		return eGrade;
	}
	
	/// <summary>
	/// Half the button width, or 0.3 when no button was found.
	/// </summary>
	public float GetRadius()
	{
		if( null == baseNote )
		{
			return 0.3f;
		}
		
		return baseNote.width * 0.5f;
	}
	
	/// <summary>
	/// Resets the line to nLineRenderCount points, then writes points i and i + 1 from data for
	/// each i below nIndex, so data needs nIndex + 1 Vector3 values and nIndex + 1 must stay within
	/// the point count; nIndex 1 sets the single segment.
	/// </summary>
	public void DrawDragLine( int nIndex, params object[] data )
	{
		if( null != lineRenderer )
		{
			lineRenderer.SetVertexCount( nLineRenderCount );
			for( int i = 0; i < nIndex; ++i )
			{
				lineRenderer.SetPosition( i, (Vector3)data[i] );
				lineRenderer.SetPosition( i + 1, (Vector3)data[i + 1] );
			}
		}
	}
	
	/// <summary>
	/// Always removes the current link line; with bDraw it draws an opaque one from the note's
	/// current position to vTarget.
	/// </summary>
	public void DrawLinkLine( Vector3 vTarget, bool bDraw )
	{
		DestroyLinkLine();
		if( bDraw )
		{
			CreateLinkLine( transform.position, vTarget, 1 );
		}
	}
	
	/// <summary>
	/// Moves the pointer to centre-origin coordinates matching note positions: on a 1024 by 768
	/// screen a device position of (612, 484) becomes (100, 100). Events reach EventCollide only
	/// after UpdateGuide has started the shrink, and never while paused.
	/// </summary>
	private void EventDelegate( ref POINTER_INFO ptr )
	{
		if( CGame.g_bGamePause )
		{
			return;
		}
		
		if( POINTER_INFO.INPUT_EVENT.PRESS == ptr.evt ||
			POINTER_INFO.INPUT_EVENT.DRAG == ptr.evt ||
			POINTER_INFO.INPUT_EVENT.RELEASE == ptr.evt ||
			POINTER_INFO.INPUT_EVENT.TAP == ptr.evt ||
			POINTER_INFO.INPUT_EVENT.RELEASE_OFF == ptr.evt )
		{
			vDragPos.x = ptr.devicePos.x - ( Screen.width * 0.5f );
			vDragPos.y = ptr.devicePos.y - ( Screen.height * 0.5f );
			
			if( fGuideAccumTime > 0.0f )
			{
				EventCollide( ptr.evt );
			}
		}
	}
	
	public bool IsActive()
	{
		return gameObject.active;
	}
	
	/// <summary>
	/// Ready follows ReadyNote, Active follows StartNote, and DeActive comes a second after Reset.
	/// </summary>
	public bool IsDeActive()
	{
		return ( ENoteState.DeActive == eNoteState ) ? true : false;
	}
	
	public bool IsReady()
	{
		return ( ENoteState.Ready == eNoteState ) ? true : false;
	}
	
	public bool IsStart()
	{
		return ( ENoteState.Active == eNoteState ) ? true : false;
	}
	
	/// <summary>
	/// False when either axis equals the reset coordinate, as after Reset parks the note.
	/// </summary>
	public bool IsCoord()
	{
		if( null == transform )
		{
			return false;
		}
		
		if( transform.position.x == GlobalVariable.vResetCoord.x ||
			transform.position.y == GlobalVariable.vResetCoord.y )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Hides the note, removes the drag line and forces the press slot to MISS, clearing the grade
	/// guard so the miss shows even after an earlier grade effect. Vibration needs INI.UseVibrate
	/// equal to 1 and a phone platform.
	/// </summary>
	private void SetMiss()
	{
		spriteNote.gameObject.active = false;
		baseNote.gameObject.active = false;
		DestroyDragLine();
		
		aGrade[0] = ENoteGrade.MISS;
		bGradeEffect = false;
		GradeEffect();
		
		spriteNote.gameObject.active = false;
		baseNote.gameObject.active = false;
		guideNote.gameObject.active = false;
		textNote.gameObject.active = false;
		
		
		if( 1 == INI.UseVibrate )
		{
			if( RuntimePlatform.IPhonePlayer == Application.platform ||
			RuntimePlatform.Android == Application.platform )
			{
				Handheld.Vibrate();
			}
		}
	}
	
	/// <summary>
	/// Flashes the bound move line button with animation 1 and fades its material to clear over 0.1
	/// seconds; the end callback restores it.
	/// </summary>
	private void MoveLineEffect()
	{
		if( noteMoveLine == null )
		{
			return;
		}
		
		if( null == noteMoveLine.btnMoveLine )
		{
			return;
		}
		
		noteMoveLine.btnMoveLine.PlayAnim( 1 );
		FadeMaterial.Do( noteMoveLine.btnMoveLine.renderer.material,
						 EZAnimation.ANIM_MODE.To,
						 Color.white,
						 Color.clear,
						 new EZAnimation.Interpolator( EZAnimation.linear ),
						 0.1f, 0.0f,
						 null, MoveLineEffectEndDelegate );
	}
	
	/// <summary>
	/// The link line lives on the sprite's object because this object may already hold the drag or
	/// slide LineRenderer, and a GameObject takes only one renderer. An existing component there is
	/// reused; width is 5 * fRatioY and both ends sit at z 1.
	/// </summary>
	private void CreateLinkLine( Vector3 vStart, Vector3 vEnd, float fAlpha )
	{
		if( null == linkLine && null != spriteNote )
		{
			linkLine = spriteNote.gameObject.GetComponent( typeof( LineRenderer ) ) as LineRenderer;
			if( null == linkLine )
			{
				linkLine = spriteNote.gameObject.AddComponent( typeof( LineRenderer ) ) as LineRenderer;
				Material newMat = Resources.Load( "Materials/LinkLineMat",  typeof( Material ) ) as Material;
				linkLine.sharedMaterial = newMat;
			}
		}
		
		if( null != linkLine )
		{
			linkLine.SetColors( Color.white, Color.white );
			linkLine.SetWidth( 5.0f * fRatioY, 5.0f * fRatioY );
			linkLine.SetVertexCount( 2 );
			linkLine.SetPosition( 0, new Vector3( vStart.x, vStart.y, 1.0f ) );
			linkLine.SetPosition( 1, new Vector3( vEnd.x, vEnd.y, 1.0f ) );
			linkLine.SetColors( new Color( 1.0f, 1.0f, 1.0f, fAlpha ), new Color( 1.0f, 1.0f, 1.0f, fAlpha ) );
		}
	}
	
	/// <summary>
	/// Switches the note object and its three visual parts together, then replays the sprite
	/// animation by note type.
	/// </summary>
	public void SetActive( bool bActive )
	{
		bNoteActive = bActive;
		gameObject.active = bActive;

		spriteNote.gameObject.active = bActive;
		baseNote.gameObject.active  = bActive;
		guideNote.gameObject.active = bActive;
		ChangeNoteType();
	}
	
	public void ShowNumber( int nNumber )
	{
		if( null != textNote )
		{
			textNote.gameObject.active = true;
			textNote.Text = nNumber.ToString();
		}
	}
	
	/// <summary>
	/// Plays the sprite animation whose index equals nNoteType, whereas ReadyNote plays it by the
	/// ENoteType name.
	/// </summary>
	public void ChangeNoteType()
	{
		if( spriteNote.gameObject.active )
		{
			spriteNote.PlayAnim( noteInfo.nNoteType );
		}
	}
	
	/// <summary>
	/// Switches sprite and guide animations and, for drag and slide notes that have a line, swaps
	/// the line material to its fever or normal version.
	/// </summary>
	public void SetFeverMode( bool bFever )
	{
		if( null != spriteNote )
		{
			if( bFever )
			{
				spriteNote.PlayAnim( "FEVER_NOTE" );
			}
			else
			{
				spriteNote.PlayAnim( noteInfo.nNoteType );
			}
		}
		if( null != guideNote )
		{
			if( bFever )
			{
				guideNote.PlayAnim( "FEVER_GUIDE" );
			}
			else
			{
				guideNote.PlayAnim( "NORMAL_GUIDE" );
			}
		}
		
		if( ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType )	// drag
		{
			if( null != lineRenderer )
			{
				string szMaterial = "Materials/DragLine";
				if( bFever ) { szMaterial = "Materials/FeverDragLineMat"; }

				Material newMat = Resources.Load( szMaterial,  typeof( Material ) ) as Material;
				lineRenderer.sharedMaterial = newMat;
			}
		}
		else if( ( int )ENoteType.SLIDE == noteInfo.nNoteType || ( int )ENoteType.GUIDE_SLIDE == noteInfo.nNoteType ) // slide
		{
			if( null != lineRenderer )
			{
				string szMaterial = "Materials/SlideLineMat";
				if( bFever ) { szMaterial = "Materials/FeverSlideLineMat"; }
		
				Material newMat = Resources.Load( szMaterial,  typeof( Material ) ) as Material;
				lineRenderer.sharedMaterial = newMat;
			}
		}
	}
	
	private void MakeLinearFunction()
	{
		float x1, y1, x2, y2;
		
		x1 = vScreenStart.x;
		y1 = vScreenStart.y;
		x2 = vScreenEnd.x;
		y2 = vScreenEnd.y;

		// Line through the start and end points, as y = fA * x + fB. Start (-100, 50) and end
		// (100, 150) give fA = 100 / 200 = 0.5 and fB = (-15000 - 5000) / -200 = 100, so x = 0
		// maps to y = 100. Both divisions need x1 != x2; vertical lanes do not use them.
		fA = ( y2 - y1 ) / ( x2 - x1 );
		fB = ( ( x1 * y2 ) - ( x2 * y1 ) ) / ( x1 - x2 );
	}
	
	/// <summary>
	/// Returns the other coordinate on the drag line: y for a given x on horizontal lanes, x for a
	/// given y on vertical lanes.
	/// </summary>
	private float GetLinearFunction( float fValue )
	{
		float fResult = 0.0f;
		
		if( EMoveLineType.LtoR == eMoveLineType ||
			EMoveLineType.RtoL == eMoveLineType )
		{
			fResult = ( fA * fValue ) + fB;
		}
		else
		{
			// Vertical movement takes x from y on the same line through the start and end points.
			// This needs y1 != y2 only, so a start and end that share x give that x.
			fResult = vScreenStart.x + ( ( fValue - vScreenStart.y ) * ( vScreenEnd.x - vScreenStart.x ) / ( vScreenEnd.y - vScreenStart.y ) );
		}
		
		return fResult;
	}
	
	/// <summary>
	/// Measures how far the move line button is from the note start in radii: with radius 29, a
	/// button 58 units away gives 2. Guide notes use the ring scale instead, (scale - 1) * 0.4, so
	/// a ring at 3 gives 0.8; 100 is returned when no distance applies, as for a ring at full size
	/// or no bound move line.
	/// </summary>
	private float GetDistToMoveLine()
	{
		float fDist = 100.0f;
		if( ( int )ENoteType.NORMAL == noteInfo.nNoteType || ( int )ENoteType.DRAG_LINE == noteInfo.nNoteType || ( int )ENoteType.SLIDE == noteInfo.nNoteType )
		{
			if( noteMoveLine != null )
			{
				if( EMoveLineType.LtoR == eMoveLineType ||
					EMoveLineType.RtoL == eMoveLineType )
				{
					fDist = Mathf.Abs( noteMoveLine.btnMoveLine.transform.position.x - vScreenStart.x );
					fDist /= GetRadius();	// GetRadius() == dist(sprite 58)
				}
				else if( EMoveLineType.TtoB == eMoveLineType ||
						 EMoveLineType.BtoT == eMoveLineType )
				{
					fDist = Mathf.Abs( noteMoveLine.btnMoveLine.transform.position.y - vScreenStart.y );
					fDist /= GetRadius();
				}
			}
		}
		else if( ( int )ENoteType.GUIDE == noteInfo.nNoteType )
		{
			if( 1.0f == guideNote.gameObject.transform.localScale.x )
			{
				fDist = 100.0f;
			}
			else
			{
				fDist = ( guideNote.gameObject.transform.localScale.x - 1.0f ) * 0.4f;
			}
		}
		
		return fDist;
	}
}
