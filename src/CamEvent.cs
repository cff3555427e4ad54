/*
 * Drives a scripted camera during play from a comma-separated event table timed against the
 * background music. PlayCamEvent resets state and parses the table into an ordered event list. It
 * then creates a camera-animation prefab, registers each referenced clip on it and resolves
 * look-at objects on the player character. Each frame, LateUpdate feeds the BGM playback time to
 * UpdateCamEvent, which hands events that are due to PassingCamEvent. That applies the look-at
 * target, animation crossfade and field of view, while Update moves the camera to the animated
 * "camera" child and CamEventOnPreCull eases the look-at point. Nothing runs until PlayCamEvent
 * sets g_bActive last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One parsed table row; fStartTime is already in seconds, an iAniID below zero leaves the
/// animation unchanged, and sLookAt "NONE" clears the look-at target.
/// </summary>
class CCamEventData
{
	public int iIndex;
	public float fStartTime;
	public int iAniID;
	public string sLookAt;
	public int iFOV;
	public float fBlendTime;
}


public class CamEvent : MonoBehaviour
{


	public Camera g_pCamera;
	/// <summary>
	/// Gate checked first by Update, LateUpdate and the event methods; it stays false until
	/// PlayCamEvent has finished building everything.
	/// </summary>
	bool g_bActive = false;

	List<CCamEventData> g_arrEventList;


	int g_iSelectMusic = 0;
	int g_iEventCount = 0;
	/// <summary>
	/// BGM playback position in seconds, compared against each event's fStartTime.
	/// </summary>
	float g_fPlayEventTime = 0.0f;
	/// <summary>
	/// Index of the next event not yet picked up; Update also treats a value above zero as "the
	/// first event has started".
	/// </summary>
	int g_iPlayEventIndex = 0;

	GameObject g_objCamAni;
	/// <summary>
	/// Child named "camera" inside the prefab instance; its world position is copied onto the real
	/// camera.
	/// </summary>
	GameObject g_trCamAni;
	GameObject g_objLookAt;

	/// <summary>
	/// Animation IDs already added as clips, so each clip is loaded once however many events use
	/// it.
	/// </summary>
	List<int> g_arrCamAniList;
	List<GameObject> g_arrLookAtList;

	/// <summary>
	/// Smoothed point the camera aims at; it starts at (0, 0.8, 0) and chases g_objLookAt each
	/// frame.
	/// </summary>
	Vector3 g_LookAtPos;

	/// <summary>
	/// Set when an event changes the look-at with a target present, so the next pre-cull snaps
	/// instead of easing.
	/// </summary>
	private bool g_ResetLookAt;
	
	/// <summary>
	/// Event picked up on one UpdateCamEvent call and applied on the next.
	/// </summary>
	CCamEventData g_pEventData;

	/// <summary>
	/// Prepares empty state without destroying any object; ResetCamEvent does the same but also
	/// destroys the previous prefab instance.
	/// </summary>
	public void Init()
	{
		g_arrEventList = new List<CCamEventData>();
		g_arrEventList.Clear();
		g_arrCamAniList = new List<int>();
		g_arrCamAniList.Clear();

		g_arrLookAtList = new List<GameObject>();
		g_arrLookAtList.Clear();

		g_pEventData = null;
		g_objCamAni = null;
		g_trCamAni = null;
		g_objLookAt = null;

		g_LookAtPos = new Vector3(0.0f, 0.8f,0.0f);

		g_iEventCount = 0;
		g_fPlayEventTime = 0.0f;
		g_iPlayEventIndex = 0;
		g_bActive = false;
		g_ResetLookAt = false;
	}

	public void ResetCamEvent()
	{
		g_iEventCount = 0;
		g_fPlayEventTime = 0.0f;
		g_iPlayEventIndex = 0;
		g_arrEventList = new List<CCamEventData>();
		g_arrEventList.Clear();

		g_arrCamAniList = new List<int>();
		g_arrCamAniList.Clear();

		g_arrLookAtList = new List<GameObject>();
		g_arrLookAtList.Clear();

		g_bActive = false;
		// ScanCameraAnimation creates a fresh instance on each play, so the old one is destroyed
		// before its reference is dropped.
		Destroy(g_objCamAni);
		g_objCamAni = null;
		g_trCamAni = null;
		g_objLookAt = null;
		g_pEventData = null;

		g_LookAtPos = new Vector3(0.0f, 0.8f, 0.0f);

		g_ResetLookAt = false;
	}

	public void PlayCamEvent()
	{
		// Order matters: the list must be parsed before ScanCameraAnimation reads it for clips and
		// look-at names, and activation comes last.
		ResetCamEvent();
		CreateCamEventListbyMusic();
		ScanCameraAnimation();
		g_bActive = true;
	}
	
	public void Update()
	{
		if (g_bActive == false)
			return;

		// During the wait and result steps the camera only follows the animated transform; event
		// timing and look-at easing stop.
		if(CGame.g_eGameStep == EGameStep.eWAIT ||
		   CGame.g_eGameStep == EGameStep.eRESULT)
		{
			if(g_trCamAni)
			{
				g_pCamera.transform.position = g_trCamAni.transform.position;
			}

			return;
		}


		// The prefab root is placed on the player character only after the first event has been
		// picked up.
		if(g_objCamAni && g_iPlayEventIndex > 0)
		{
			g_objCamAni.transform.position = CCharacter._CharacterManager.myCharacter.go.transform.position;
			if(g_trCamAni)
			{
				g_pCamera.transform.position = g_trCamAni.transform.position;
				// If the camera is less than 1 unit behind the bone on z, it is pushed back so the
				// gap is exactly 1; e.g. bone z 5.0 and camera z 4.6 give a gap of 0.4, so camera
				// z becomes 4.6 - 0.6 = 4.0.
				if(CCharacter._CharacterManager.myCharacter.comp.Bone_fst.transform.position.z - g_pCamera.transform.position.z < 1)
				{
					g_pCamera.transform.position = new Vector3(g_pCamera.transform.position.x, g_pCamera.transform.position.y, 
                        g_pCamera.transform.position.z - (1.0f - (CCharacter._CharacterManager.myCharacter.comp.Bone_fst.transform.position.z - g_pCamera.transform.position.z)));
				}
			}
		}

		// Called from Update right after positioning, so the aim uses this frame's camera
		// position.
		CamEventOnPreCull();
	}

	void LateUpdate()
	{
		if (g_bActive == false)
			return;

		if(CGame.g_eGameStep == EGameStep.eWAIT ||
		   CGame.g_eGameStep == EGameStep.eRESULT)
		{
			return;
		}

		// Events are timed by the BGM source's audio.time, not by summed frame deltas.
		g_fPlayEventTime = CGame.c_SoundManager.g_SoundBGM.audio.time;
		
		UpdateCamEvent(g_fPlayEventTime);
	}

	/// <summary>
	/// Two-step handshake: with nothing pending, the next event whose start time has passed is
	/// stored and the index advances; the next call applies and clears it. Each event therefore
	/// applies one frame after it comes due, and at most one event is handled per frame.
	/// </summary>
	void UpdateCamEvent(float AccTime)
	{
		if(g_bActive == false)
			return;

		if(g_iPlayEventIndex < g_arrEventList.Count || g_pEventData != null)
		{
			// A pending event takes priority; the list is only indexed when nothing is pending,
			// which the Count check guards.
			CCamEventData data = g_pEventData ?? g_arrEventList[g_iPlayEventIndex];

			if(data != null)
			{
				if (g_pEventData == null)
				{
					if(data.fStartTime <= AccTime)
					{
						g_pEventData = data;
						g_iPlayEventIndex = g_iPlayEventIndex + 1;
					}
				}
				else
				{
					data = g_pEventData;
					PassingCamEvent(data.iAniID, data.sLookAt, data.iFOV, data.fBlendTime);
                    g_pEventData = null;

                    // The flag is only set when a target exists, because CamEventOnPreCull reads
                    // g_objLookAt's position when the flag is set.
                    if(g_objLookAt)
                    {
                        g_ResetLookAt = true;
                    }
				}
			}
		}
	}

	public void CamEventOnPreCull()
	{
		if(g_bActive == false)
			return;

        if(g_ResetLookAt)
        {
            g_LookAtPos = g_objLookAt.transform.position;
            g_pCamera.transform.LookAt(g_LookAtPos);
            g_ResetLookAt = false;
        }
        else
        {
            if( g_objLookAt )
            {
                Vector3 vDir = g_objLookAt.transform.position - g_LookAtPos;
                // Each frame moves the point by deltaTime × LookAtSpeed of the remaining gap; e.g.
                // a speed of 5 at 60 fps covers about 8.3% per frame. Without a target, the point
                // stays where it was.
                g_LookAtPos = g_LookAtPos + (vDir * Time.deltaTime * INI.LookAtSpeed);
            }

            if( g_pCamera )
            {
                g_pCamera.transform.LookAt(g_LookAtPos);
            }
        }
	}

	/// <summary>
	/// "NONE" clears the target; otherwise the first object in g_arrLookAtList with that name
	/// becomes the target, and with no match the previous target stays. The clip is crossfaded over
	/// fBlendTime seconds, and the field of view is set.
	/// </summary>
	public void PassingCamEvent(int iAniID, string sLookAt, int iFov, float fBlendTime)
	{
		if(g_bActive == false)
			return;

		if( sLookAt == "NONE")
		{
			g_objLookAt = null;
		}
		else
		{
			for(int i=0; i<g_arrLookAtList.Count; i++)
			{
				GameObject obj = g_arrLookAtList[i];
				if(obj && obj.name == sLookAt)
				{
					g_objLookAt = obj;
					break;
				}
			}
		}
		
		// 애니
		if(g_objCamAni && iAniID > -1)
		{
			// iAniID is used directly as an index into g_DataList.
			InfoCamAnim.SInfoCamAni infoCamAni = InfoCamAnim.GetInstance.g_DataList[iAniID];
			if(infoCamAni != null)
			{
				if(g_objCamAni)
				{
					g_objCamAni.animation.CrossFade(infoCamAni.sName, fBlendTime);
				}
			}
		}
		
		g_pCamera.fieldOfView = iFov;
	}

	/// <summary>
	/// In developer mode the default event string replaces the downloaded TextAsset when it is
	/// non-empty. After CSVSplitInfo, element 1 holds the event count as its first field, and event
	/// rows start at element 3.
	/// </summary>
	public void CreateCamEventListbyMusic()
	{
		string strEventTable = string.Empty;
		if (INI.DeveloperMode)
		{
			strEventTable = InfoDownload.GetInstance.g_sDefaultEventCam;
		}

		if(strEventTable == string.Empty)
		{
			TextAsset table = InfoDownload.GetInstance.g_CamTable;
			if (!table)
			{
				Debug.LogError("Error : Load Failed Cam Table");
				return;
			}
			strEventTable = table.text;
		}

        string[] data = InfoTableHelper.CSVSplitInfo(strEventTable);
        strEventTable = data[1];

		// 1줄로 데이터를 분류했기 떄문에 ,나 ,, ,,, 이런 문자를 찾아 나옴.
		string[] str = strEventTable.Split(',');				
		
		//첫번째 단어 총 노드의 수
		g_iEventCount = Convert.ToInt32(str[0]);

		CCamEventData eventdata;
		int iStrCounter = 3;		
		
		g_arrEventList = new List<CCamEventData>();
		g_arrEventList.Clear();

        float fMusicDelay = 1.0f;
        // Start times in the table are in beats; 60 / BPM gives seconds per beat, so at 120 BPM a
        // start of 8 becomes 4.0 s.
        fMusicDelay = 60.0f / IntegrateClass.fBPM;
		for (int i = 0; i < g_iEventCount; i++)
		{
			// Once the rows run out, the remaining iterations do nothing.
			if(iStrCounter >= data.Length)
				continue;

			strEventTable = data[iStrCounter];
			str = strEventTable.Split(',');

			// Rows with an empty first field are skipped without counting toward g_iEventCount,
			// because i is stepped back.
			if(str[0] == string.Empty)
			{
				iStrCounter++;
				i--;
				continue;
			}

			eventdata = new CCamEventData();
			// Columns are index, start beat, animation ID, look-at name, FOV and blend seconds.
			eventdata.iIndex = Convert.ToInt32(str[0]);
			eventdata.fStartTime = (float)Convert.ToDouble(str[1] ) * fMusicDelay;
			eventdata.iAniID = Convert.ToInt32(str[2]);
			eventdata.sLookAt = str[3];
			eventdata.iFOV = Convert.ToInt32(str[4]);
			eventdata.fBlendTime = (float)Convert.ToDouble(str[5] );			

			g_arrEventList.Add(eventdata);
			iStrCounter = iStrCounter + 1;
		}
	}

	/// <summary>
	/// true freezes every clip by setting its speed to 0; false restores speed 1.
	/// </summary>
	public void PauseCameraAni(bool bOn)
	{
		if(g_objCamAni)
		{
			float fSpeed = 1.0f;
			if(bOn == true) fSpeed = 0.0f;

			foreach(AnimationState pAni in g_objCamAni.animation)
			{
				pAni.speed = fSpeed;
			}
		}
	}

	/// <summary>
	/// For each event whose look-at name is not in the list yet, the object of that name is looked
	/// up under the player character and appended. The initial target is the first found object
	/// named "fst_neck1" or "fst_spine3"; otherwise it stays null until an event sets one.
	/// </summary>
	public void ScanCameraLookAt()
	{
		bool bScan = false;
        g_objLookAt = null;

        foreach (CCamEventData data in g_arrEventList)
        {
			bScan = false;
			
			if(data != null)
			{
				for(int k=0; k<g_arrLookAtList.Count; k++)
				{
					GameObject obj = g_arrLookAtList[k];
					
					if(obj == null)
						continue;
					
					if(obj.name == data.sLookAt)
					{
						bScan = true;
						break;
					}
				}

				if(!bScan)
				{
					GameObject obj = Utility.FindObjectTransform(CCharacter._CharacterManager.myCharacter.go, data.sLookAt);
					
					g_arrLookAtList.Add(obj);
					if(!g_objLookAt && obj)
					{
                        if( (obj.name == "fst_neck1")
                            || (obj.name == "fst_spine3"))
                        {
                            g_objLookAt = obj;
                        }
					}
				}
			}
		}
	}
	
	public void SetCameraAnimation(string sAni, float fBlendTime)
	{
		if(g_objCamAni)
		{
			// Starts the clip at once with Play instead of a crossfade.
			g_objCamAni.animation.Play(sAni);
		}
	}
	
	
	
	public void ScanCameraAnimation()
	{
		bool bScan = false;
		
		GameObject resourceCam = Resources.Load("CameraAni/CameraAni_Prefab") as GameObject;
		// The instance is created at the origin, turned 180° about Y; Update later moves it onto
		// the character.
		g_objCamAni = Instantiate(resourceCam, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0, 180.0f, 0)) as GameObject;
		g_trCamAni = Utility.FindObjectTransform(g_objCamAni, "camera");
		
		for (int i=0; i<g_arrEventList.Count; i++)
		{
			bScan = false;
			CCamEventData data = g_arrEventList[i];
			
			if(data != null && data.iAniID > -1)
			{
				for(int k = 0; k< g_arrCamAniList.Count; k++)
				{
					if(g_arrCamAniList[k] == data.iAniID)
					{
						bScan = true;
						break;
					}
				}
				
				if(!bScan)
				{
					g_arrCamAniList.Add(data.iAniID);
					
					// For each new ID, the prefab at sPath + sName is loaded, and its clip is
					// added under sName, the name PassingCamEvent crossfades to.
					InfoCamAnim.SInfoCamAni infoCamAni = InfoCamAnim.GetInstance.g_DataList[data.iAniID];
					if(infoCamAni != null)
					{
						GameObject objCamAni = Resources.Load(infoCamAni.sPath + infoCamAni.sName) as GameObject;
						
						if(objCamAni)
						{				
							g_objCamAni.animation.AddClip(objCamAni.animation.clip, infoCamAni.sName);
						}					
					}
				}
			}
		}
		
		// Look-at targets are resolved last, from the same event list.
		ScanCameraLookAt();
	}
}
