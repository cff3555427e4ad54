/*
 * Plays a timed sequence of character animations against the background music. PlayAniEvent clears
 * the state, builds g_arrEventList from a CSV table, starts an opening special animation and sets
 * g_bActive. From then on, Update reads the BGM playback position each frame and passes it to
 * UpdateAniEvent. UpdateAniEvent fires at most one event per frame, and only the one at
 * g_iPlayEventIndex, so table rows must be in start-time order or later rows wait behind an
 * earlier one. Playback stops once the music position passes g_fTotalMusicTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AniEvent : MonoBehaviour
{
	public Camera g_pCamera;

	class CAniEventData
	{
		public int iIndex;
		public float fStartTime;
		public int iID;
		public float fBlend;
		public float fSpeed;
		public int iLoop;
		public int iResetPos;
	}

	bool g_bActive = false;
	List<CAniEventData> g_arrEventList;

	int g_iSelectMusic = 0;
	int g_iEventCount = 0;
	float g_fPlayEventTime = 0.0f;
	float g_fTotalMusicTime = 0.0f;
	int g_iPlayEventIndex = 0;

	public void Init()
	{
		g_arrEventList = new List<CAniEventData>();
		g_arrEventList.Clear();
		g_iEventCount = 0;
		g_fPlayEventTime = 0.0f;
		g_fTotalMusicTime = 0.0f;
		g_iPlayEventIndex = 0;
		g_bActive = false;
	}

	public void ResetAniEvent()
	{
		g_iEventCount = 0;
		g_fPlayEventTime = 0.0f;
		g_fTotalMusicTime = 0.0f;
		g_iPlayEventIndex = 0;
		g_arrEventList = new List<CAniEventData>();
		g_arrEventList.Clear();
		g_bActive = false;
	}

	public void PlayAniEvent()
	{
		ResetAniEvent();
		CreateAniEventListbyMusic();
		g_bActive = true;
		CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("19", CCharINI.fFadeLength, false);
	}

	void Update()
	{
		if (g_bActive == false)
			return;

		// While the game waits or shows results, no events fire, but g_bActive stays set, so
		// events resume when the step changes.
		if(CGame.g_eGameStep == EGameStep.eWAIT ||
		   CGame.g_eGameStep == EGameStep.eRESULT)
		{
			return;
		}

		// Event times are compared with the BGM clip position rather than frame time, so
		// animations follow the music even when frames drop.
		g_fPlayEventTime = CGame.c_SoundManager.g_SoundBGM.audio.time;

		UpdateAniEvent(g_fPlayEventTime);

		if(g_fTotalMusicTime < g_fPlayEventTime)
		{
			g_bActive = false;
		} 		
	}

	void UpdateAniEvent(float AccTime)
	{
		if(g_iPlayEventIndex < g_arrEventList.Count)
		{
			CAniEventData data = g_arrEventList[g_iPlayEventIndex];
			if(data != null && data.fStartTime < AccTime)
			{
				Play_SpecialAni(data.iID,
				                data.fBlend,
				                data.fSpeed,
				                data.iLoop);

				// The value 1 also comes from an empty seventh column; a row without that column
				// leaves 0 and keeps the character where it is.
				if(data.iResetPos == 1)
				{
					CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(0.0f);
					CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0.0f, 0.0f);
				}
				g_iPlayEventIndex++;
			}				
		}
	}

	void Play_SpecialAni(int iID, float fBlend, float fSpeed, int iLoop)
	{
		string str = iID.ToString();
		string strAnim;
		// Only the last four digits are used: 15021 gives "5021", which starts with '5' and is
		// used as the key directly; 10012 gives "0012", which Enum.Parse looks up as DANCE_0012
		// (throwing if there is no such member) and turns into its number.
		str = str.Substring(str.Length-4, 4);
		if(str[0] == '5')
		{
			strAnim = str;
		}
		else
		{
			strAnim = ((int)Enum.Parse(typeof(eBundleAniType), "DANCE_" + str)).ToString(); 				
		}

		CCharacter._CharacterManager.myCharacter.comp.Set_AniSpeed(strAnim, fSpeed);
		CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni(strAnim, fBlend, true);
	}



	/// <summary>
	/// Row 1 starts with the event count. Event rows start at index 3, one per event.
	/// </summary>
	void CreateAniEventListbyMusic()
	{
		string strEventTable = string.Empty;
		if (INI.DeveloperMode)
		{
			strEventTable = InfoDownload.GetInstance.g_sDefaultEventAni;
		}

		if(strEventTable == string.Empty)
		{
			TextAsset table = InfoDownload.GetInstance.g_AniTable;
			if (!table)
			{
				Debug.LogError("Error : Load Failed Ani Table");
				return;
			}
			strEventTable = table.text;			
		}
		// 전체 노드의 수 는 음악의 길이로 판단.
		g_fTotalMusicTime = CGame.g_BGMTotalTime;
		
		string[] data = InfoTableHelper.CSVSplitInfo(strEventTable);		
		string strData = data[1];
		
		// 1줄로 데이터를 분류했기 떄문에 ,나 ,, ,,, 이런 문자를 찾아 나옴.
		string[] str = strData.Split(',');				
		
		//첫번째 단어 총 노드의 수
		g_iEventCount = Convert.ToInt32(str[0]);
		
		CAniEventData eventdata;
		int iStrCounter = 3;		
		
		g_arrEventList = new List<CAniEventData>();
		g_arrEventList.Clear();

		float fMusicDelay = 1.0f;
		// Column 1 counts beats: at fBPM 120 one beat lasts 0.5 s, so a value of 8 starts the
		// event at 4.0 s.
		fMusicDelay = 60.0f / IntegrateClass.fBPM;
		for (int i = 0; i < g_iEventCount; i++)
		{
			// Once rows run out, the remaining iterations do nothing, and the list ends up shorter
			// than g_iEventCount.
			if(iStrCounter >= data.Length)
				continue;

			strData = data[iStrCounter];
			str = strData.Split(',');

			// A blank row is stepped over without using up an event slot, because i is decremented
			// before the loop increments it again.
			if(str[0] == string.Empty)
			{
				iStrCounter++;
				i--;
				continue;
			}
			
			eventdata = new CAniEventData();
			eventdata.iIndex = Convert.ToInt32(str[0]);
			eventdata.fStartTime = fMusicDelay * (float)Convert.ToDouble(str[1]);
			eventdata.iID = Convert.ToInt32(str[2]);
			eventdata.fBlend = (float)Convert.ToDouble(str[3]);
            // Speed scales with the song's Bpm: a column value of 1.0 at Bpm 132 with
            // OffSetAnimSpeed 1 gives 1.0 * 1.2 * 1 = 1.2.
            eventdata.fSpeed = (float)Convert.ToDouble(str[4]) * (IntegrateClass.selectedMusicData.Bpm / 110.0f) * INI.OffSetAnimSpeed;
			eventdata.iLoop = Convert.ToInt32(str[5]);
			if(str.Length > 6)
			{
				strData = str[6];
				if(strData == string.Empty)
				{
					eventdata.iResetPos = 1;
				}
				else
				{
					eventdata.iResetPos = Convert.ToInt32(str[6]);
				}
			}
			g_arrEventList.Add(eventdata);

			iStrCounter = iStrCounter + 1;
		}
	}
}
