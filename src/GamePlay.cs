using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QualaNex;

public class GamePlay : MonoBehaviour {
	// Render Texture는 글로벌 이미션(글로벌 라이팅이 적용되지 않아 자체 발광만 적용이 됨)이 필요함으로
	// 툴용으로 렌더링한 결과는 렌더텍스쳐에 담아 두었다가 OnGUI에서 쓰도록 한다.
	public RenderTexture renderTex;
	public Camera renderCam;			// 툴용으로 사용되는 액티브 카메라
	public Material mat;				// RenderTexture에 유니티 UI를 담을때 사용한다.
	
	public float 		fMoveTime   = 3f;	// LSC 작업 2102_바 이동속도 문제
	
	private int			nCurBeatSector;
	private int			nOldBeatSector;
	
	private MoveLine	baseMoveLine;	// 기준 유마인 변형 작업
	
	private Vector3		vLineStart;			// 유마인의 이동 시작좌표
	private Vector3		vLineEnd;			// 유마인의 이동 마지막좌표
	private Vector3		vLtoR		= Vector3.zero;
	private Vector3		vRtoL		= Vector3.zero;
	private Vector3		vTtoB		= Vector3.zero;
	private Vector3		vBtoT		= Vector3.zero;
	
	private int			nReadyBeatCount;
	private byte[] 		wwwData;
	
	// 최대 유마인의 갯수
	private const int MAX_MOVELINE = 4;
	private MoveLine[] 	aMoveLine = new MoveLine[MAX_MOVELINE];
	
	/// <summary>
	/// The singleton managers are torn down together with the play screen.
	/// </summary>
	void OnDestroy()
	{
		NoteManager.GetInstance.OnDestroy();
		EffectManager.GetInstance.OnDestroy();	
		if( IntegrateClass.renderTex )
			Destroy( IntegrateClass.renderTex );
	}
	
	void Awake()
	{
		// 기준 해상도를 구하고.
		IntegrateClass.vResolution.x = Screen.width;
		IntegrateClass.vResolution.y = Screen.height;


		GameObject objMoveLine = Resources.Load("MoveLine") as GameObject;
		PackedSprite btnMoveLine = objMoveLine.GetComponent(typeof(PackedSprite)) as PackedSprite;
		for(int i = 0; i < MAX_MOVELINE; i++)
		{
			aMoveLine[i]			= new MoveLine();
			aMoveLine[i].btnMoveLine	= GameObject.Instantiate(btnMoveLine) as PackedSprite;
			aMoveLine[i].btnMoveLine.gameObject.name = "MoveLineV_" + i.ToString();
			aMoveLine[i].eMoveType	= EMoveLineType.LtoR;
			aMoveLine[i].btnMoveLine.gameObject.active = false;
			aMoveLine[i].btnMoveLine.transform.position	= GlobalVariable.vResetCoord;
		}

		// 이동 위치값을 계산해 둔다.
		vLtoR = new Vector3( -Screen.width * 0.5f, 0, -1.0f);
		vRtoL = new Vector3(  Screen.width * 0.5f, 0, -1.0f);
		vTtoB = new Vector3( 0,  Screen.height * 0.5f, -1.0f);
		vBtoT = new Vector3( 0, -Screen.height * 0.5f, -1.0f);
		
		// 유마인의 각도와 위치를 세팅한다.
		vLineStart	= vLtoR;
		vLineEnd	= vRtoL;

		GameObject cameraGui = GameObject.Find("GUICamera");
		Camera guiCam = cameraGui.GetComponent(typeof(Camera)) as Camera;
		guiCam.orthographicSize = Screen.height * 0.5f;
			
		if( Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// 툴용으로 활용하는 카메라 처리.
			GameObject cameraOutput = GameObject.Find("ToolCamera");
			renderCam = cameraOutput.GetComponent(typeof(Camera)) as Camera;
			renderCam.orthographicSize = Screen.height * 0.5f;
			IntegrateClass.renderCam = renderCam;
			
			// The 480x320 RGB565 target is created only on desktop.
			IntegrateClass.renderCam.targetTexture = IntegrateClass.renderTex = new RenderTexture(480, 320, 24, RenderTextureFormat.RGB565);	
	
		}
		else
		{
			GameObject cameraOutput = GameObject.Find("ToolCamera");
			renderCam = cameraOutput.GetComponent(typeof(Camera)) as Camera;
			renderCam.gameObject.active = false;	
			
			EZUIManager.instance.pointerType = EZUIManager.POINTER_TYPE.MOUSE_POINTER;
		}
		
		CGame.objGamePlay	= this;
	}
	
	IEnumerator ReadWWWXML(string szURL, int nType)
	{
		WWW www = new WWW(szURL);
		yield return www;
	    if (www != null && null == www.error) 
		{
			wwwData			= www.bytes;
			NoteManager.GetInstance.ReadWWWXML(wwwData, nType);
		}
				
		www.Dispose();
		www = null;		
	}
	
	void Start() 
	{
		NoteManager.GetInstance.Init();

		for(int i = 0; i < MAX_MOVELINE; i++)
		{
			if(aMoveLine[i] == null)	continue;
			
			if(aMoveLine[i].btnMoveLine)
				aMoveLine[i].btnMoveLine.gameObject.active = false;	
		}
		nOldBeatSector	= -1;
		nCurBeatSector	= 0;
		
		nReadyBeatCount	= NoteManager.GetInstance.GetAtBeatSectorIndex(1) - 
						  NoteManager.GetInstance.GetAtBeatSectorIndex(0);
		// This is integer division, so a gap of 16 beats between the first two sectors gives 4,
		// while a gap under 4 gives 0, which is raised to 1 as in Reset.
		nReadyBeatCount	= nReadyBeatCount / 4;
		if(nReadyBeatCount == 0)
			nReadyBeatCount	= 1;
		
		IntegrateClass.nReadyBeatCount	= nReadyBeatCount;
		
		EffectManager.GetInstance.Init();
	}
	
	public void PlaySoundGameStart()
	{
		CMain.c_SceneManager.PlayEffectSound("GameStart");
	}
	
	void OnGUI()
	{
		// The tool camera is rendered by hand only on desktop, where it has a render target.
		if( Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer)
			return;

		if( null == renderCam || null == renderCam.targetTexture )
			return;
		
		if(renderCam.gameObject.active)
			renderCam.Render();
	}

	
	// Update is called once per frame
	void Update () 
	{
		if( CGame.g_bGamePause )
		{
			return;
		}
		
		nCurBeatSector	= IntegrateClass.GetCurBeatSector(true);

		// The section work runs once per sector change; a negative sector from GetCurBeatSector is
		// skipped.
		if( nCurBeatSector >= 0 && nOldBeatSector != nCurBeatSector )
		{
			int nCurSectorBeatIndex;			
			int nNextSectorBeatIndex;
			int nNextNextSectorBeatIndex;
			
			// 페이드 인 이펙트를 주는 부분.
			int nCheckFadeInIndex = NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector + 2);
			// Notes are prepared two sectors ahead, and only when that sector exists.
			if( nCheckFadeInIndex > 0 )
			{
				nCurSectorBeatIndex			= NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector + nReadyBeatCount);
				nNextSectorBeatIndex		= NoteManager.GetInstance.GetNextSectorBeatIndex(nCurBeatSector + nReadyBeatCount);
				
				// A next index of 0 means there is no following sector, so a fixed 4 beats is used
				// instead.
				if( 0 != nNextSectorBeatIndex )
					IntegrateClass.nReadyBeatCount	= nNextSectorBeatIndex - nCurSectorBeatIndex;
				else
					IntegrateClass.nReadyBeatCount	= 4;

				// LSC 6789 난이도 변경될 때 수정 - 추가시작
				if(CGame.objGameScene != null)
				{
					// 2102_개발자 모드와 오토 설정 페이
					if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						// On mobile, auto difficulty is always the opposite of developer mode
						// before the level is checked.
						IntegrateClass.bAutoDifficulty = !IntegrateClass.bDevelopMode;
					}
						
					CGame.objGameScene.CheckLevel();
				}
				// LSC 6789 난이도 변경될 때 수정 - 추가끝	
				
				NoteManager.GetInstance.ReadyNote(nCurBeatSector + 2);
			}
			
			int nCheckNextIndex = NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector + nReadyBeatCount);
			if( nCheckNextIndex > 0 )
			{
				nCurSectorBeatIndex			= NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector + nReadyBeatCount);
				nNextSectorBeatIndex		= NoteManager.GetInstance.GetNextSectorBeatIndex(nCurBeatSector + nReadyBeatCount);
				nNextNextSectorBeatIndex	= NoteManager.GetInstance.GetNextSectorBeatIndex(nNextSectorBeatIndex);
				
				//일시정지 원복
				int nTempReadyBeatCount  = nNextSectorBeatIndex - nCurSectorBeatIndex;
				if(nNextSectorBeatIndex == 0)
					nTempReadyBeatCount = 4;
				
				IntegrateClass.nReadyBeatCount	= nTempReadyBeatCount;
				
				if(IntegrateClass.nReadyBeatCount > 0)
				{
					// This is the sweep duration in seconds, handed to
					// the line's fMoveTime. It mixes the global count of beats to the next sector
					// with the local nReadyBeatCount. For example, 8 beats, 0.5 s per beat and a
					// local count of 2 give 8*0.5 + 0.5*(4*2/5) = 4.0 + 0.8 = 4.8 s.
					fMoveTime		= ( IntegrateClass.nReadyBeatCount * IntegrateClass.GetTimePerBeat() ) + (IntegrateClass.GetTimePerBeat() * (4f * nReadyBeatCount / 5f));
					
					ResetMoveLine(nCurBeatSector + nReadyBeatCount);
					StartMoveLine();				
				}
			}
			
			int nChkSector = NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector + 1);
			if( nChkSector > 0 )
			{
				NoteManager.GetInstance.SetAlpha(nCurBeatSector + 1, baseMoveLine);
			}
			
			nCurSectorBeatIndex	= NoteManager.GetInstance.GetCurSectorBeatIndex(nCurBeatSector);			
			if( nCurSectorBeatIndex > 0 )
			{
				nNextSectorBeatIndex		= NoteManager.GetInstance.GetNextSectorBeatIndex(nCurBeatSector);
				nNextNextSectorBeatIndex	= NoteManager.GetInstance.GetNextSectorBeatIndex(nNextSectorBeatIndex);
				
				int nCurMissBeatRange = nNextSectorBeatIndex - nCurSectorBeatIndex;
				if(nNextSectorBeatIndex == 0)
					nCurMissBeatRange = 4;

				if(nCurMissBeatRange > 0)
					NoteManager.GetInstance.StartNote( IntegrateClass.GetCurBeatSector(true), (nCurMissBeatRange * IntegrateClass.GetTimePerBeat()) );
				
				// Near the end, when one of the next two sectors is missing, the lookahead drops
				// to one sector.
				if(nNextSectorBeatIndex == 0 || nNextNextSectorBeatIndex == 0)
					nReadyBeatCount = 1;
				else
				{
					// This is integer division again, so a following sector shorter than 4 beats
					// gives 0, which is raised to 1 as in Reset.
					nReadyBeatCount = (nNextNextSectorBeatIndex - nNextSectorBeatIndex) / 4;
					if(nReadyBeatCount == 0)
						nReadyBeatCount = 1;
					
					IntegrateClass.nReadyBeatCount = nReadyBeatCount;
				}
			}
		}
		// This is updated even when the sector is negative, so the first valid sector afterwards
		// still counts as a change.
		nOldBeatSector = nCurBeatSector;
		
		UpdateCheckEndLine();
	}
	
	void LateUpdate()
	{
		EffectManager.GetInstance.Update(Time.deltaTime);
	}
	

	void UpdateCheckEndLine()
	{
		for(int i = 0; i < MAX_MOVELINE; i++)
		{
			if(aMoveLine[i] == null)	continue;
			
			if(aMoveLine[i].btnMoveLine.gameObject.active == false)	continue;
			
			aMoveLine[i].Update(Time.deltaTime);
			
			// Each direction ends at the opposite edge, which is the vEnd that ResetMoveLine set
			// for that type. Unity's Vector3 == only needs the positions to be approximately
			// equal.
			if( aMoveLine[i].eMoveType == EMoveLineType.LtoR && 
				vRtoL == aMoveLine[i].btnMoveLine.transform.position)
			{
				// 일단 화면 밖의 임의의 위치로 내보낸다.
				aMoveLine[i].btnMoveLine.transform.position	= GlobalVariable.vResetCoord;
				aMoveLine[i].btnMoveLine.gameObject.active	= false;
				// A state of -1 marks the slot as free, and ResetMoveLine only reuses slots in
				// that state.
				aMoveLine[i].nState	= -1;
			}
			else if( aMoveLine[i].eMoveType == EMoveLineType.RtoL &&
				vLtoR == aMoveLine[i].btnMoveLine.transform.position)
			{
				// 일단 화면 밖의 임의의 위치로 내보낸다.
				aMoveLine[i].btnMoveLine.transform.position	= GlobalVariable.vResetCoord;
				aMoveLine[i].btnMoveLine.gameObject.active	= false;
				aMoveLine[i].nState	= -1;
			}
			else if( aMoveLine[i].eMoveType == EMoveLineType.TtoB &&
				vBtoT == aMoveLine[i].btnMoveLine.transform.position)
			{
				// 일단 화면 밖의 임의의 위치로 내보낸다.
				aMoveLine[i].btnMoveLine.transform.position	= GlobalVariable.vResetCoord;
				aMoveLine[i].btnMoveLine.gameObject.active	= false;
				aMoveLine[i].nState	= -1;
			}
			else if( aMoveLine[i].eMoveType == EMoveLineType.BtoT &&
				vTtoB == aMoveLine[i].btnMoveLine.transform.position)
			{
				// 일단 화면 밖의 임의의 위치로 내보낸다.
				aMoveLine[i].btnMoveLine.transform.position	= GlobalVariable.vResetCoord;
				aMoveLine[i].btnMoveLine.gameObject.active	= false;
				aMoveLine[i].nState	= -1;
			}
		}
	}

	// -------------------------------------------
	// 기준 중심으로 벙커 안의 유마인을 조정해 주는 함수
	private void ResetMoveLine(int nCurIndex)
	{
		Vector2	vRS	= IntegrateClass.GetRatio();
		
		for(int i = 0; i < MAX_MOVELINE; i++)
		{
			// On a guide note every slot is reset and no new line is prepared.
			if( NoteManager.GetInstance.IsGuideNote(nCurIndex) )
			{	
				aMoveLine[i].Reset();
				continue;
			}

			if(aMoveLine[i] == null)	continue;
			
			// 유마인이 진행중이면 넘어간다.
			if(aMoveLine[i].nState != -1)	continue;
			
			if(aMoveLine[i].btnMoveLine.gameObject.active == false)
			{
				EMoveLineType eMoveType = NoteManager.GetInstance.GetCurSectorMoveType(nCurIndex);
				// 기준 유마인을 변경해 주고				
				baseMoveLine	= aMoveLine[i];
				
				// 유마인 각도 및 이동 경로 초기화작업 
				baseMoveLine.btnMoveLine.transform.localRotation = Quaternion.identity;
				baseMoveLine.btnMoveLine.transform.localScale = new Vector3(64 * vRS.x, 320 * vRS.y, 1f);
				vLineStart	= vLtoR;
				vLineEnd	= vRtoL;
				
				if(eMoveType == EMoveLineType.RtoL)
				{
					// 유마인을 180 회전
					baseMoveLine.btnMoveLine.transform.Rotate(0.0f, 0.0f, 180.0f);
					
					vLineStart	= vRtoL;
					vLineEnd	= vLtoR;
				}
				else if(eMoveType == EMoveLineType.TtoB)
				{
					// After the 90 or 270 degree rotation, the bar's length lies along the screen
					// width, so 480 replaces 320.
					baseMoveLine.btnMoveLine.transform.localScale = new Vector3(64 * vRS.x, 480 * vRS.y, 1f);
					// 유마인을 270 회전
					baseMoveLine.btnMoveLine.transform.Rotate(0.0f, 0.0f, 270.0f);
					
					vLineStart	= vTtoB;
					vLineEnd	= vBtoT;
				}
				else if(eMoveType == EMoveLineType.BtoT)
				{
					baseMoveLine.btnMoveLine.transform.localScale = new Vector3(64 * vRS.x, 480 * vRS.y, 1f);
					// 유마인을 90 회전
					baseMoveLine.btnMoveLine.transform.Rotate(0.0f, 0.0f, 90.0f);
					
					vLineStart	= vBtoT;
					vLineEnd	= vTtoB;
				}
	
				// State 0 means prepared. StartMoveLine only starts a line in this state and moves
				// it to 1, and the break prepares at most one line per call.
				baseMoveLine.nState = 0;
				baseMoveLine.eMoveType = eMoveType;
				baseMoveLine.btnMoveLine.gameObject.active = true;
				baseMoveLine.vStart	= vLineStart;
				baseMoveLine.vEnd	= vLineEnd;
				// When hidden through INI.UseTimeLine, the line still moves and is still checked
				// for its end.
				baseMoveLine.btnMoveLine.renderer.gameObject.active = INI.UseTimeLine == 0 ? false : true;
				break;
			} 
		}
	}
	
	private void StartMoveLine()
	{
		if(	baseMoveLine != null && baseMoveLine.nState == 0)
		{
			// 시작 상태로 변경을 하고.
			baseMoveLine.nState				= 1;
		
			// 시작위치로 이동시키고.
			baseMoveLine.btnMoveLine.transform.position = vLineStart;
		
			baseMoveLine.fMoveTime	= fMoveTime;
			baseMoveLine.fAccumTime	= 0.0f;
		}
	}
	
	public void Reset()
	{
		nOldBeatSector	= -1;
		nCurBeatSector	= 0;
		
		// LSC 재시작 섹션에서 시작되게 해주는 부분 - 시작
		int	nCurSecIndex = IntegrateClass.GetCurBeatSector(true);
		
		// The restart takes its lookahead from the current section's length rather than the first
		// section's.
		nReadyBeatCount	= NoteManager.GetInstance.GetAtBeatSectorIndex(nCurSecIndex + 1) - 
						  NoteManager.GetInstance.GetAtBeatSectorIndex(nCurSecIndex);
		// LSC 재시작 섹션에서 시작되게 해주는 부분 - 끝
		
		nReadyBeatCount	= nReadyBeatCount / 4;
		
		// A section shorter than 4 beats would otherwise give a lookahead of 0.
		if(nReadyBeatCount == 0)
			nReadyBeatCount	= 1;

		for(int i = 0; i < MAX_MOVELINE; i++)
		{
			if(aMoveLine[i] == null)	continue;
			
			if(aMoveLine[i].btnMoveLine.gameObject.active == false)	continue;
			
			aMoveLine[i].Reset();
		}
	}
	
	public void ReplayEffect()
	{
		if( 0 >= IntegrateClass.nReplayCount ) return;

		// The post-decrement shows the current number first: a count of 3 shows 3, 2, 1 one second
		// apart, then stops at 0.
		EffectManager.GetInstance.CreateEffectNumber((IntegrateClass.nReplayCount --), Vector3.zero);
		
		Invoke("ReplayEffect", 1.0f);		// 1초마다 숫자를 하나씩 뿌려짐.
	}

	public void ReadXMLData()
	{
		NoteManager.GetInstance.LoadFile( IntegrateClass.szMusicTitle );
	}
}
