/*
 * Manages a rhythm game's note charts and a fixed pool of note objects. LoadFile picks an Easy,
 * Normal or Hard chart from IntegrateClass.nLevel, parses its XML into one of three beat-sector
 * lists, and points listBeatSector at that list. During play, ReadyNote fills the pooled
 * NoteAttribute objects from one sector and StartNote starts them, while TouchPattern counts hits
 * against that sector's pattern total. In the editor, SaveBeatSector copies pool state back into a
 * sector, CopySector duplicates a sector, and WriteFile serialises listBeatSector back to the same
 * resource path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class NoteManager : MonoBehaviour {
	
	#region - Singleton Pattern (Disposed) -
	
	private static NoteManager instance = null;
	private static readonly object padlock = new object();
	
	/// <summary>
	/// Creates the instance on first access while holding padlock, so concurrent callers get the
	/// same object.
	/// </summary>
	public static NoteManager GetInstance{
		get{
            lock(padlock)
			{
		        if(ReferenceEquals(instance, null))
				{
		            instance = new NoteManager();
		        }
		        return instance;
		    }
		}
	}
	
	#endregion
	
#region - Field -
	
	/// <summary>
	/// Public array sized to the global note limit; nothing in this class reads or writes it after
	/// it is allocated.
	/// </summary>
	public GameObject[] aGameNote = new GameObject[QualaNex.GlobalVariable.nMaxNoteCount];
	/// <summary>
	/// Pool of reusable note components, filled by Init or slot by slot through SetNote. Most loops
	/// here skip null slots, so a partly filled pool is tolerated.
	/// </summary>
	private NoteAttribute[] aNoteAttr = new NoteAttribute[QualaNex.GlobalVariable.nMaxNoteCount];
	
	/// <summary>
	/// Refers to whichever of the three difficulty lists was last loaded by a Read*XML method.
	/// Editing methods add sectors through it, and those sectors land in that difficulty list.
	/// </summary>
	private List<BeatSector> listBeatSector;
	private List<BeatSector> listBeatSectorNormal = new List<BeatSector>();
	private List<BeatSector> listBeatSectorEasy = new List<BeatSector>();
	private List<BeatSector> listBeatSectorHard = new List<BeatSector>();
	
	/// <summary>
	/// Guide notes of the sector most recently readied, at most one per nGuideBeatIndex, kept
	/// sorted by GuideNoteComparer.
	/// </summary>
	public List<ScriptNoteInfo> listGuide = new List<ScriptNoteInfo>();
	
	/// <summary>
	/// Pool entries readied for the current sector, kept sorted by NoteComparer. GetPreNotePos and
	/// SortLinkNote depend on this order.
	/// </summary>
	public List<NoteAttribute> listNotes = new List<NoteAttribute>();
	
	public BeatSector curPlayBeatSector = new BeatSector();
	public NoteAttribute prevGuideNote = null;
	public NoteAttribute lastNoteAttr;

	private GameObject objectNoteGroup = null;
	
	public int nTotalNoteCount = 0;
	/// <summary>
	/// Sum of nTotalPatternCount over every bPattern sector of the last parsed chart. ReadXML
	/// recomputes it.
	/// </summary>
	public int nPerfectTotalPatternCount = 0;
	/// <summary>
	/// Counts pattern touches, but only while bMissionCombo is true.
	/// </summary>
	public int nAccumulatedTouchPatternCount = 0;
	public bool bMissionCombo = true;

    [ExecuteInEditMode]
    public bool bAutoSave = true;
	

	
#endregion

#region - Method -

	/// <summary>
	/// Loads the prefab and instantiates one copy per pool slot under a single "NoteGroup" parent,
	/// named note0, note1, and so on. It then clears the current sector's play counters and the
	/// mission counters. The group object is created only once, but the pool copies are created
	/// again on each call.
	/// </summary>
	public void Init(){
		GameObject objectNotePrefab = Resources.Load("NotePrefab") as GameObject;
		NoteAttribute componentNoteAttr = objectNotePrefab.GetComponent("NoteAttribute") as NoteAttribute;
		if(null == objectNoteGroup){
			objectNoteGroup = new GameObject();
			objectNoteGroup.name = "NoteGroup";
		}
		
		for (int n = 0; n < aNoteAttr.Length; n++)
        {
			aNoteAttr[n] = Instantiate(componentNoteAttr) as NoteAttribute;
			aNoteAttr[n].name = "note" + n;
			aNoteAttr[n].transform.parent = objectNoteGroup.transform;
		}
		
		curPlayBeatSector.bPattern = false;
		curPlayBeatSector.nTotalPatternCount = 0;
		curPlayBeatSector.nTouchPattern = 0;
		curPlayBeatSector.nMoveType = 0;
		
		nPerfectTotalPatternCount = 0;
		nAccumulatedTouchPatternCount = 0;
		bMissionCombo = true;
	}
	
	/// <summary>
	/// Destroying the parent group also destroys every pooled note object parented to it.
	/// </summary>
	public void OnDestroy()
	{
		if(objectNoteGroup){
			DestroyObject(objectNoteGroup);
			objectNoteGroup = null;
		}
	}
	
	/// <summary>
	/// Readies every note in sector nCurBeat that has coordinates. For each one it takes a free
	/// pool entry, sets the entry up with the sector's move type, and records it in listNotes. When
	/// the pool runs out, the remaining notes are skipped. If the sector does not exist, the call
	/// does nothing and the previous lists are kept.
	/// </summary>
	public void ReadyNote(int nCurBeat){
		BeatSector sector = GetBeatSector(nCurBeat);
		
		if(null != sector){
			prevGuideNote = null;
			
			QualaNex.EMoveLineType eMoveLineType = GetCurSectorMoveType(nCurBeat);
			
			listGuide.Clear();
			listNotes.Clear();

			for(int i = 0; i < sector.aNoteInfo.Length; i++){
				if(null != sector.aNoteInfo[i] && sector.aNoteInfo[i].IsCoord()){
					NoteAttribute noteAttr = GetDeActiveNoteAttr();
					if(null != noteAttr){
						if(sector.aNoteInfo[i].nNoteType == (int)QualaNex.ENoteType.GUIDE || sector.aNoteInfo[i].nNoteType == (int)QualaNex.ENoteType.GUIDE_SLIDE){
							// Guides that share an nGuideBeatIndex are added only once, and the
							// list is re-sorted after each add so that GetGuideIndex positions
							// stay ordered.
							if(false == IsGuideIndex(sector.aNoteInfo[i].nGuideBeatIndex)){
								listGuide.Add(sector.aNoteInfo[i]);
								
								GuideNoteComparer guideNoteComp = new GuideNoteComparer();
								listGuide.Sort(guideNoteComp);
							}
						}
						
						noteAttr.ReadyNote(sector.aNoteInfo[i], eMoveLineType);
						noteAttr.eMoveLineType = eMoveLineType;

						// Depth comes from the beat number modulo 20, so beat 23 is placed at z =
						// 3 and beat 40 at z = 0.
						noteAttr.transform.position = new Vector3(noteAttr.transform.position.x, noteAttr.transform.position.y, nCurBeat % 20.0f);
						
						listNotes.Add(noteAttr);
					}
				}
			}
			
			NoteComparer noteComp = new NoteComparer();
			listNotes.Sort(noteComp);
		}
	}

	/// <summary>
	/// 노트들을 재정렬 시키거나 이를 위해서 List에서 데이터 유지시키기
	/// </summary>
	public void SortLinkNote(int nIndex)
	{
		// GetNoteAttr falls back to a free pool entry, so this can run on an entry that has not
		// yet been readied.
		NoteAttribute note = GetNoteAttr(nIndex);
		if(null != note)
		{
			for (int i = 0; i < listNotes.Count; i++) 
			{
				if(note.noteInfo.nIndex == listNotes[i].noteInfo.nIndex) 
				{
					listNotes.RemoveAt(i);
					break;
				}
			}
			
			listNotes.Add(note);
			NoteComparer noteComp = new NoteComparer();
			listNotes.Sort(noteComp);
			
			Vector3 vPos;
			for (int i = 0; i < listNotes.Count; i++) 
			{
				if(listNotes[i].noteInfo.nNoteType == (int)QualaNex.ENoteType.GUIDE || listNotes[i].noteInfo.nNoteType == (int)QualaNex.ENoteType.GUIDE_SLIDE)
				{
					// Works from the guide's position in listGuide. For the first guide, 0 - 1 =
					// -1, so GetPreGuidePos returns vResetCoord.
					vPos = GetPreGuidePos(GetGuideIndex(listNotes[i].noteInfo.nGuideBeatIndex) - 1);
				}
				else
				{
					vPos = GetPreNotePos(listNotes[i].noteInfo.nIndex);
				}
				
				if(0 == i)
				{
					listNotes[i].DrawLinkLine(vPos, false);
				}
				else
				{
					listNotes[i].DrawLinkLine(vPos, true);
				}
			}
		}
	}


	private bool IsGuideIndex(int nIndex)
	{
		for (int i = 0; i < listGuide.Count; i++) 
		{
			if(nIndex == listGuide[i].nGuideBeatIndex)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the guide's nLinkNoteIndex when that value is 0 or more, otherwise its position in
	/// the sorted listGuide. It returns -1 when no guide has that beat index.
	/// </summary>
	public int GetGuideIndex(int nIndex)
	{
		for (int i = 0; i < listGuide.Count; i++) 
		{
			if(nIndex == listGuide[i].nGuideBeatIndex){
				if(listGuide[i].nLinkNoteIndex > -1){
					return listGuide[i].nLinkNoteIndex;
				}
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Returns the start position of the guide at list position nIndex, or vResetCoord when nIndex
	/// is out of range, including -1.
	/// </summary>
	public Vector3 GetPreGuidePos(int nIndex)
	{
		for (int i = 0; i < listGuide.Count; i++) {
			if(nIndex == i)
				return listGuide[i].GetStartPos();
		}
		
		return QualaNex.GlobalVariable.vResetCoord;
	}

	/// <summary>
	/// Looks the note up by nIndex in listNotes only, not in the whole pool, and returns
	/// vResetCoord when it is not found.
	/// </summary>
	public Vector3 GetLinkNote(int nIndex)
	{
		for (int i = 0; i < listNotes.Count; i++) 
		{
			if(nIndex == listNotes[i].noteInfo.nIndex){
				return listNotes[i].noteInfo.GetStartPos();
			}
		}
		
		return QualaNex.GlobalVariable.vResetCoord;
	}

	/// <summary>
	/// Finds the point a note links back to. An explicit nLinkNoteIndex takes priority. Otherwise
	/// the note before it in sorted listNotes is used. A drag-line source gives its end position
	/// and any other type gives its start position. The first note in the list with no link gets
	/// vResetCoord.
	/// </summary>
	public Vector3 GetPreNotePos(int nIndex)
	{
		for (int i = 0; i < listNotes.Count; i++) {
			if(nIndex == listNotes[i].noteInfo.nIndex){
				int nLinkNoteIndex = listNotes[i].noteInfo.nLinkNoteIndex;
				if(nLinkNoteIndex > -1){
					NoteAttribute noteAttr = GetNoteAttr(nLinkNoteIndex);
					if(null != noteAttr && noteAttr.noteInfo.nNoteType == (int)QualaNex.ENoteType.DRAG_LINE)
						return noteAttr.noteInfo.GetEndPos();
					else if(null != noteAttr)
						return noteAttr.noteInfo.GetStartPos();
				}
				else if(i > 0){
					if(listNotes[i-1].noteInfo.nNoteType == (int)QualaNex.ENoteType.DRAG_LINE)
						return listNotes[i-1].noteInfo.GetEndPos();
					else
						return listNotes[i-1].noteInfo.GetStartPos();
				}
			}
		}
		
		return QualaNex.GlobalVariable.vResetCoord;
	}
	
	/// <summary>
	/// Returns 0 when no sector is playing. StartNote sets curPlayBeatSector to null when the beat
	/// has no sector.
	/// </summary>
	public int GetPatternCount()
	{
		if(null == curPlayBeatSector)
			return 0;
		
		return curPlayBeatSector.listNoteInfo.Count;
	}
	
	/// <summary>
	/// Counts one touch on a pattern sector. It returns true only on the touch that makes the count
	/// exactly equal to the total. With a total of 4, the fourth touch returns true and a fifth
	/// returns false. Sectors that are not patterns count nothing.
	/// </summary>
	public bool TouchPattern(Vector3 vPos)
	{
		bool bRet = false;
		if(null == curPlayBeatSector)
			return bRet;
		
		if(false == curPlayBeatSector.bPattern)
			return bRet;

		curPlayBeatSector.nTouchPattern++;
		if(bMissionCombo)
			nAccumulatedTouchPatternCount++;
		
		if(curPlayBeatSector.nTotalPatternCount == curPlayBeatSector.nTouchPattern){
			bRet = true;
		}
		
		return bRet;
	}
	
	/// <summary>
	/// Applies alpha to every ready pool entry. nTotalNoteCount grows by the number of ready notes
	/// on every call; nCurBeat is not read here.
	/// </summary>
	public void SetAlpha(int nCurBeat, MoveLine line)
	{
		for (int i = 0; i < aNoteAttr.Length; i++) {
			if(null == aNoteAttr[i])
				continue;
			
			if(aNoteAttr[i].IsReady()){
				aNoteAttr[i].SetAlpha(line);
				nTotalNoteCount++;
			}
		}
	}

	/// <summary>
	/// Reaches every non-null pool entry, whether it is ready or not.
	/// </summary>
	public void SetFeverMode(bool bFever)
	{
		for (int i = 0; i < aNoteAttr.Length; i++) {
			if(null == aNoteAttr[i])
				continue;

			aNoteAttr[i].SetFeverMode(bFever);
		}		
	}

	/// <summary>
	/// The current play sector is replaced even when GetBeatSector returns null. lastNoteAttr keeps
	/// its old value when no notes were readied.
	/// </summary>
	public void StartNote(int CurBeat, float fTime)
	{
		curPlayBeatSector = GetBeatSector(CurBeat);

		for (int i = 0; i < aNoteAttr.Length; i++) {
			if(null == aNoteAttr[i])
				continue;
			
			if(aNoteAttr[i].IsReady()){
				aNoteAttr[i].StartNote(fTime);
			}
		}
		
		if(listNotes.Count > 0)
			lastNoteAttr = listNotes[listNotes.Count-1];
	}

	/// <summary>
	/// Finds the pool entry whose note has index nNoteIndex. If none matches, it returns a free
	/// entry instead, or null when none is free, so callers cannot tell a match from a fallback.
	/// </summary>
	public NoteAttribute GetNoteAttr(int nNoteIndex){
		for (int i = 0; i < aNoteAttr.Length; i++) {
			if(null == aNoteAttr[i])
				continue;
			
			if(aNoteAttr[i].noteInfo.nIndex == nNoteIndex){
				return aNoteAttr[i];
			}
		}

		return GetDeActiveNoteAttr();
	}

	/// <summary>
	/// An entry counts as free only when it is deactivated and also has no coordinates.
	/// </summary>
	private NoteAttribute GetDeActiveNoteAttr()
	{
		for (int i = 0; i < aNoteAttr.Length; i++) {
			if(null == aNoteAttr[i])
				continue;
			
			if(aNoteAttr[i].IsDeActive() && false == aNoteAttr[i].IsCoord()){
				return aNoteAttr[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns None for -1, the sector's stored move type when the sector exists, and LtoR when it
	/// does not.
	/// </summary>
	public QualaNex.EMoveLineType GetCurSectorMoveType(int nIndex)
	{
		if(-1 == nIndex){
			return QualaNex.EMoveLineType.None;
		}
		
		BeatSector sector = GetBeatSector(nIndex);
		if(null != sector)
		{
			return (QualaNex.EMoveLineType)sector.nMoveType;
		}
		
		return QualaNex.EMoveLineType.LtoR;
	}
	
	/// <summary>
	/// Looks up by list position, not by sector number, and returns that sector's nSector. An
	/// out-of-range position or an unloaded chart gives 0, the same value a real sector 0 would
	/// give.
	/// </summary>
	public int GetAtBeatSectorIndex(int nIndex)
	{
		if(nIndex < 0)
			return 0;
		
		if(null == listBeatSector)
			return 0;
		
		if(nIndex >= listBeatSector.Count)
			return 0;

		return listBeatSector[nIndex].nSector;		
	}
	
	/// <summary>
	/// Returns the sector's own nSector, which is the value passed in when the sector exists, and 0
	/// otherwise. GetPrev and GetNext below do the same for the neighbouring list entries.
	/// </summary>
	public int GetCurSectorBeatIndex(int nCurBeat)
	{
		if(-1 == nCurBeat){
			return 0;
		}
		
		BeatSector sector = GetBeatSector(nCurBeat);
		if(null != sector)
		{
			return sector.nSector;
		}
		
		return 0;
	}
	
	public int GetPrevSectorBeatIndex(int nCurBeat)
	{
		if(-1 == nCurBeat){
			return 0;
		}
		
		BeatSector sector = GetPrevBeatSector(nCurBeat);
		if(null != sector)
		{
			return sector.nSector;
		}
		
		return 0;
	}
	
	public int GetNextSectorBeatIndex(int nCurBeat)
	{
		if(-1 == nCurBeat){
			return 0;
		}
		
		BeatSector sector = GetNextBeatSector(nCurBeat);
		if(null != sector)
		{
			return sector.nSector;
		}
		
		return 0;
	}
 
	
	/// <summary>
	/// Replaces pool slot nIndex with the NoteAttribute found on the button.
	/// </summary>
	public void SetNote(int nIndex, UIButton button)
	{
		aNoteAttr[nIndex] = button.GetComponent("NoteAttribute") as NoteAttribute;
	}
	
	/// <summary>
	/// Matches nBeatSectorIndex against sector numbers. It returns null for negative arguments, a
	/// missing sector or an empty slot.
	/// </summary>
	public ScriptNoteInfo GetNoteInfo(int nBeatSectorIndex, int nNoteIndex)
	{
		if(nBeatSectorIndex < 0 || nNoteIndex < 0)
			return null;
		
		BeatSector sector = GetBeatSector(nBeatSectorIndex);
		if(null != sector && null != sector.aNoteInfo[nNoteIndex])
			return sector.aNoteInfo[nNoteIndex];
		
		return null;
	}
	
	public BeatSector GetBeatSector(int nIndex)
	{
		DifficultyMode mode = IntegrateClass.difficultyMode;
		// The list is picked by nLevel - 1 cast to DifficultyMode, so the value read from
		// IntegrateClass.difficultyMode on the previous line has no effect.
		mode = (DifficultyMode)(IntegrateClass.nLevel - 1);
		
		if(DifficultyMode.Easy == mode){
			for (int i = 0; i < listBeatSectorEasy.Count; i++) {
				if(nIndex == listBeatSectorEasy[i].nSector){
					return listBeatSectorEasy[i];
				}
			}
		}
		else if(DifficultyMode.Normal == mode){
			for (int i = 0; i < listBeatSectorNormal.Count; i++) {
				if(nIndex == listBeatSectorNormal[i].nSector){
					return listBeatSectorNormal[i];
				}
			}
		}
		else if(DifficultyMode.Hard == mode){
			for (int i = 0; i < listBeatSectorHard.Count; i++) {
				if(nIndex == listBeatSectorHard[i].nSector){
					return listBeatSectorHard[i];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Neighbours are found by position in the list, so their sector numbers need not be
	/// consecutive. The first and last sectors have no previous and no next neighbour respectively.
	/// </summary>
	private BeatSector GetPrevBeatSector(int nIndex)
	{
		DifficultyMode mode = IntegrateClass.difficultyMode;
		mode = (DifficultyMode)(IntegrateClass.nLevel - 1);
		
		if(DifficultyMode.Easy == mode){
			for (int i = 0; i < listBeatSectorEasy.Count; i++) {
				if(nIndex == listBeatSectorEasy[i].nSector){
					if((i-1) < 0)
						return null;
					
					return listBeatSectorEasy[i-1];
				}
			}
		}
		else if(DifficultyMode.Normal == mode){
			for (int i = 0; i < listBeatSectorNormal.Count; i++) {
				if(nIndex == listBeatSectorNormal[i].nSector){
					if((i-1) < 0)
						return null;
					
					return listBeatSectorNormal[i-1];
				}
			}
		}
		else if(DifficultyMode.Hard == mode){
			for (int i = 0; i < listBeatSectorHard.Count; i++) {
				if(nIndex == listBeatSectorHard[i].nSector){
					if((i-1) < 0)
						return null;
					
					return listBeatSectorHard[i-1];
				}
			}
		}
		return null;
	}
	
	private BeatSector GetNextBeatSector(int nIndex)
	{
		DifficultyMode mode = IntegrateClass.difficultyMode;
		mode = (DifficultyMode)(IntegrateClass.nLevel - 1);
		
		if(DifficultyMode.Easy == mode){
			for (int i = 0; i < listBeatSectorEasy.Count; i++) {
				if(nIndex == listBeatSectorEasy[i].nSector){
					if((i+1) >= listBeatSectorEasy.Count)
						return null;
					
					return listBeatSectorEasy[i+1];
				}
			}
		}
		else if(DifficultyMode.Normal == mode){
			for (int i = 0; i < listBeatSectorNormal.Count; i++) {
				if(nIndex == listBeatSectorNormal[i].nSector){
					if((i+1) >= listBeatSectorNormal.Count)
						return null;
					
					return listBeatSectorNormal[i+1];
				}
			}
		}
		else if(DifficultyMode.Hard == mode){
			for (int i = 0; i < listBeatSectorHard.Count; i++) {
				if(nIndex == listBeatSectorHard[i].nSector){
					if((i+1) >= listBeatSectorHard.Count)
						return null;
					
					return listBeatSectorHard[i+1];
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Clears all three difficulty lists, then builds the resource name from szFile and nLevel:
	/// level 1 is Easy, level 3 is Hard, anything else is Normal. A null or empty szFile uses
	/// "Default". Only levels 1, 2 and 3 load a chart.
	/// </summary>
	public void LoadFile(string szFile)
	{
		ClearSectors();

		if(null == szFile || string.Empty == szFile){
			IntegrateClass.szFileName = "Default_Note_Normal";
			if(IntegrateClass.nLevel == 1)
				IntegrateClass.szFileName = "Default_Note_Easy";
			else if(IntegrateClass.nLevel == 3)
				IntegrateClass.szFileName = "Default_Note_Hard";
		}
		else
		{
			IntegrateClass.szFileName = szFile + "_Note_Normal";
			if(IntegrateClass.nLevel == 1)
				IntegrateClass.szFileName = szFile + "_Note_Easy";
			else if(IntegrateClass.nLevel == 3)
				IntegrateClass.szFileName = szFile + "_Note_Hard";
		}

		IntegrateClass.bOnline = false;
		// The collision window comes from the balance table, indexed by nDifficulty rather than
		// nLevel.
		IntegrateClass.vCollisionTime = ClassGameBalance.v3Perfect[IntegrateClass.nDifficulty];

		if(IntegrateClass.nLevel == 1){
			ReadEasyXML();
		}
		else if(IntegrateClass.nLevel == 2){
			ReadNormalXML();
		}
		else if(IntegrateClass.nLevel == 3){
			ReadHardXML();
		}
	}

	/// <summary>
	/// Prefers a chart already held in IntegrateClass and marks play as online. Otherwise it loads
	/// "NoteXML/&lt;title&gt;_Note_Easy" and falls back to the default chart, overwriting the name
	/// LoadFile set. If neither chart exists, nothing is parsed and listBeatSector is left
	/// unchanged.
	/// </summary>
	private void ReadEasyXML()
	{
		TextAsset textAsset = null;

		if(null == IntegrateClass.EasyNote){
			IntegrateClass.szFileName = IntegrateClass.szMusicTitle + "_Note_Easy";
			textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			if(null == textAsset){
				IntegrateClass.szFileName = "Default_Note_Easy";
				textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			}
		}
		else{
			textAsset = IntegrateClass.EasyNote;
			IntegrateClass.bOnline = true;
		}
		
		if(null != textAsset){
			ReadXML(textAsset.bytes, ref listBeatSectorEasy);
			ReArrayToSort(listBeatSectorEasy);			
			listBeatSector = listBeatSectorEasy;
		}
	}

	/// <summary>
	/// Same sequence as ReadEasyXML, using the Normal chart and list.
	/// </summary>
	private void ReadNormalXML()
	{
		TextAsset textAsset = null;
		
		if(null == IntegrateClass.NormalNote){
			IntegrateClass.szFileName = IntegrateClass.szMusicTitle + "_Note_Normal";
			textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			if(null == textAsset){
				IntegrateClass.szFileName = "Default_Note_Normal";
				textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			}
		}
		else{
			textAsset = IntegrateClass.NormalNote;
			IntegrateClass.bOnline = true;
		}
		
		if(null != textAsset){
			ReadXML(textAsset.bytes, ref listBeatSectorNormal);
			ReArrayToSort(listBeatSectorNormal);			
			listBeatSector = listBeatSectorNormal;
		}
	}

	/// <summary>
	/// Same sequence as ReadEasyXML, using the Hard chart and list.
	/// </summary>
	private void ReadHardXML()
	{
		TextAsset textAsset = null;
		
		if(null == IntegrateClass.HardNote){
			IntegrateClass.szFileName = IntegrateClass.szMusicTitle + "_Note_Hard";
			textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			if(null == textAsset){
				IntegrateClass.szFileName = "Default_Note_Hard";
				textAsset = Resources.Load("NoteXML/" + IntegrateClass.szFileName, typeof(TextAsset)) as TextAsset;
			}
		}
		else{
			textAsset = IntegrateClass.HardNote;
			IntegrateClass.bOnline = true;
		}
		
		if(null != textAsset){
			ReadXML(textAsset.bytes, ref listBeatSectorHard);
			ReArrayToSort(listBeatSectorHard);			
			listBeatSector = listBeatSectorHard;
		}
	}
	
	/// <summary>
	/// Builds each sector's listNoteInfo from its array slots that have coordinates, keeping slot
	/// order. Sectors numbered 0 or below are skipped and keep an empty listNoteInfo.
	/// </summary>
	private void ReArrayToSort(List<BeatSector> listSector)
	{
		for (int i = 0; i < listSector.Count; i++) {
			if(null != listSector[i] && listSector[i].nSector > 0){
				for(int j = 0; j < listSector[i].aNoteInfo.Length; j++){
					if(null != listSector[i].aNoteInfo[j] && listSector[i].aNoteInfo[j].IsCoord()){
						listSector[i].listNoteInfo.Add(listSector[i].aNoteInfo[j]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 에디터에서 박자 플레이 중에 노트가 있는지를 안다
	/// </summary>
	/// <returns><c>true</c>, if active note was ised, <c>false</c> otherwise.</returns>
	private bool IsActiveNote()
	{
		for (int n = 0; n < aNoteAttr.Length; n++) {
			if(null == aNoteAttr[n])
				continue;
		
			if(aNoteAttr[n].IsCoord()){
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Finds or creates sector nCurBeatSector and copies each pool entry with coordinates into the
	/// array slot with the same number. An existing ScriptNoteInfo is reused only when its nIndex
	/// matches. Every slot is cleared first, so notes removed from the pool disappear from the
	/// sector. listNoteInfo is then rebuilt and sorted with ScriptNoteComp.
	/// </summary>
	public void SaveBeatSector(int nCurBeatSector, QualaNex.EMoveLineType eType)
	{
		BeatSector sector = GetBeatSector(nCurBeatSector);
		
		if(null == sector){
			sector = new BeatSector();
			
			listBeatSector.Add(sector);
		}
		
		sector.nSector = nCurBeatSector;
		sector.nMoveType = (int)eType;
		sector.listNoteInfo.Clear();
		
		for (int n = 0; n < sector.aNoteInfo.Length; n++) {
			if(null != sector.aNoteInfo[n])
				sector.aNoteInfo[n].Clear();
			
			NoteAttribute nAttr = aNoteAttr[n];
			if(null != nAttr && nAttr.IsCoord()){
				
				if(null != sector.aNoteInfo[n] && sector.aNoteInfo[n].nIndex == nAttr.noteInfo.nIndex)
					sector.aNoteInfo[n].Copy(nAttr.noteInfo);
				else{
					sector.aNoteInfo[n] = new ScriptNoteInfo();
					sector.aNoteInfo[n].Copy(nAttr.noteInfo);
				}
				
				sector.listNoteInfo.Add(sector.aNoteInfo[n]);
			}	
		}
		
		ScriptNoteComp noteComp = new ScriptNoteComp();
		sector.listNoteInfo.Sort(noteComp);

		if(!bAutoSave)
			ResetNote();
	}
	
	/// <summary>
	/// Sorts the sectors with BeatSectorComparer so the file lists them in that order. It writes
	/// under Application.dataPath, which is only writable while running in the editor.
	/// </summary>
	public void WriteFile(int nBeatUnit)
	{
		BeatSectorComparer beatComp = new BeatSectorComparer();
		listBeatSector.Sort(beatComp);

		string xmlFile = Application.dataPath + "/Resources/NoteXML/" + IntegrateClass.szFileName + ".xml";		
		
		WriteEmpty(xmlFile);
		// WriteXML opens the same path again and replaces the placeholder document that WriteEmpty
		// just wrote.
		WriteXML(xmlFile);
	}
	
	public void ResetNote()
	{
		for (int n = 0; n < aNoteAttr.Length; n++) {
			if(null != aNoteAttr[n])
				aNoteAttr[n].Reset();
		}
	}
	
	/// <summary>
	/// Resets only the first pool entry whose note index matches; nSectorIndex is not used.
	/// </summary>
	public void DeleteSectorNote(int nSectorIndex, int nNoteIndex)
	{
		for (int n = 0; n < aNoteAttr.Length; n++)
        {
            if(nNoteIndex == aNoteAttr[n].noteInfo.nIndex){
				aNoteAttr[n].Reset();
				break;
			}
		}
	}
	
	public void ClearSectors()
	{
		for (int x = 0; x < listBeatSectorEasy.Count; x++) {
			BeatSector sector = GetBeatSector(x);
			if(null != sector){
				sector.nSector = -1;
				sector.nTotalPatternCount = 0;
				sector.nTouchPattern = 0;
				
				for (int n = 0; n < sector.aNoteInfo.Length; n++) {
					if(null != sector.aNoteInfo[n])
						sector.aNoteInfo[n].Clear();
				}
			}
		}
		listBeatSectorEasy.Clear();
		
		for (int x = 0; x < listBeatSectorHard.Count; x++) {
			BeatSector sector = GetBeatSector(x);
			if(null != sector){
				sector.nSector = -1;
				sector.nTotalPatternCount = 0;
				sector.nTouchPattern = 0;
				
				for (int n = 0; n < sector.aNoteInfo.Length; n++) {
					if(null != sector.aNoteInfo[n])
						sector.aNoteInfo[n].Clear();
				}
			}
		}
		listBeatSectorHard.Clear();
		
		// Each position x is looked up as a sector number through GetBeatSector, which searches
		// the list for the current level.
		for (int x = 0; x < listBeatSectorNormal.Count; x++) {
			ClearBeatSector(x);
		}
		listBeatSectorNormal.Clear();
	}

	/// <summary>
	/// Marks the sector with nSector = -1 instead of removing it. WriteXML skips such sectors and
	/// GetBeatSector can no longer find them.
	/// </summary>
	public void ClearBeatSector(int nIndex)
	{
		BeatSector sector = GetBeatSector(nIndex);
		if(null != sector){
			sector.nSector = -1;
			sector.nTotalPatternCount = 0;
			sector.nTouchPattern = 0;
			
			for (int n = 0; n < sector.aNoteInfo.Length; n++) {
				if(null != sector.aNoteInfo[n])
					sector.aNoteInfo[n].Clear();
			}
		}
	}
	
	/// <summary>
	/// 가이드 노트를 가지고 있는지 확인
	/// </summary>
	public bool IsGuideNote(int nIndex)
	{
		BeatSector sector = GetBeatSector(nIndex);
		if(null != sector){
			for (int i = 0; i < sector.aNoteInfo.Length; i++) {
				if(null != sector.aNoteInfo[i]){
					if(sector.aNoteInfo[i].nNoteType == (int)QualaNex.ENoteType.GUIDE || sector.aNoteInfo[i].nNoteType == (int)QualaNex.ENoteType.GUIDE_SLIDE){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Writes listBeatSector using XmlSerializer's default element layout, which differs from the
	/// hand-written layout that ReadXML parses.
	/// </summary>
	private void WriteXML_Serialize(string szFile)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<BeatSector>));
		XmlTextWriter wr = new XmlTextWriter(szFile, Encoding.UTF8);
		
		serializer.Serialize(wr, listBeatSector);
		wr.Close();
	}

	private void WriteEmpty(string szFile)
	{
		XmlTextWriter xw = new XmlTextWriter(szFile, Encoding.UTF8);
		
		xw.Formatting = Formatting.Indented;
		xw.WriteStartDocument();
		
		xw.WriteStartElement("NoteInfo");
		xw.WriteEndElement();

		xw.Close();
	}
	
	/// <summary>
	/// Replaces listBeatSector with a freshly deserialised list. The three difficulty lists are
	/// left unchanged.
	/// </summary>
	private void ReadXML_Serialize(byte[] data)
	{
		MemoryStream reader = new MemoryStream(data);
		XmlTextReader textReader = new XmlTextReader(reader);
		textReader.XmlResolver = null;

        IntegrateClass.nUnitBeatSector = 1;
		
		XmlSerializer deserializer = new XmlSerializer(typeof(List<BeatSector>));
        listBeatSector = (List<BeatSector>)deserializer.Deserialize(textReader);
		textReader.Close();
		reader.Close();
	}
	
	/// <summary>
	/// Attribute names, including the "MusicOffeset" spelling, must match those ReadXML looks for,
	/// or values are lost when the file is read back. Floats use the invariant culture so a file
	/// written on one locale parses on another.
	/// </summary>
	private void WriteXML(string szFile)
	{
		XmlTextWriter xw = new XmlTextWriter(szFile, Encoding.UTF8);
		
		xw.Formatting = Formatting.Indented;
		xw.WriteStartDocument();

		xw.WriteStartElement("NoteInfo");
		
		xw.WriteAttributeString("BPM", IntegrateClass.fBPM.ToString(CultureInfo.InvariantCulture));
		xw.WriteAttributeString("MusicOffeset", IntegrateClass.fMusicOffset.ToString(CultureInfo.InvariantCulture));

		for (int i = 0; i < listBeatSector.Count; i++){
			if(-1 == listBeatSector[i].nSector)
				continue;
			
			xw.WriteStartElement("BeatSector");
			xw.WriteAttributeString("Index", listBeatSector[i].nSector.ToString());
			xw.WriteAttributeString("MoveType", listBeatSector[i].nMoveType.ToString());
			// bool.ToString writes "True" or "False", which Convert.ToBoolean accepts on read.
			xw.WriteAttributeString("Pattern", listBeatSector[i].bPattern.ToString());
			xw.WriteAttributeString("Content", listBeatSector[i].szSectorContent);
			
			// Only notes in listNoteInfo are written, so a sector whose list was never built is
			// saved with no notes.
			for (int j = 0; j < listBeatSector[i].listNoteInfo.Count; j++) {
				ScriptNoteInfo note = listBeatSector[i].listNoteInfo[j];
				if(note != null && note.IsCoord())
				{
					xw.WriteStartElement("Note");
					xw.WriteAttributeString("Index", note.nIndex.ToString());
					
					xw.WriteStartElement("NoteType");
					xw.WriteAttributeString("Index", note.nNoteType.ToString());
					xw.WriteAttributeString("GuideBeatIndex", note.nGuideBeatIndex.ToString());
					xw.WriteAttributeString("LinkNoteIndex", note.nLinkNoteIndex.ToString());
					
					xw.WriteEndElement();
					
					xw.WriteStartElement("StartPosition");
					xw.WriteAttributeString("x", note.fStartPosX.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("y", note.fStartPosY.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("StartLineIndex", note.nStartLineIndex.ToString());
					
					xw.WriteEndElement();
					
					xw.WriteStartElement("EndPosition");
					xw.WriteAttributeString("x", note.fEndPosX.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("y", note.fEndPosY.ToString(CultureInfo.InvariantCulture));
					xw.WriteAttributeString("EndLineIndex", note.nEndLineIndex.ToString());
					
					xw.WriteEndElement();

					xw.WriteEndElement();
				}
			}
			
			xw.WriteEndElement();
		}

		xw.Close();
	}
	
	/// <summary>
	/// Streams the XML node by node and appends sectors to listBeat, so callers clear the list
	/// first. End elements also reach the switch, but GetAttribute returns null on them and every
	/// case is guarded, so they change nothing.
	/// </summary>
	private void ReadXML(byte[] data, ref List<BeatSector> listBeat)
	{
		MemoryStream reader = new MemoryStream(data);
		XmlTextReader textReader = new XmlTextReader(reader);
		textReader.XmlResolver = null;
		
		// nIndex is the position of the last sector added. nPatternIndex is the slot for the next
		// note and restarts at -1 for each sector.
		int nIndex = -1;
		int nPatternIndex = -1;
		nPerfectTotalPatternCount = 0;
		nAccumulatedTouchPatternCount = 0;
		bMissionCombo = true;
		
		while(textReader.Read()){
			switch (textReader.Name){
			case "NoteInfo":
				if(textReader.GetAttribute("BPM") != null){
					// Parsed with the invariant culture to match how WriteXML formats BPM.
					IntegrateClass.fBPM = (float)Convert.ToDouble(textReader.GetAttribute("BPM"), CultureInfo.InvariantCulture);
                    IntegrateClass.nUnitBeatSector = 1;
				}
				
				if(textReader.GetAttribute("MusicOffeset") != null){
					IntegrateClass.fMusicOffset = (float)Convert.ToDouble(textReader.GetAttribute("MusicOffeset"), CultureInfo.InvariantCulture);
				}
				break;
			case "BeatSector":
				BeatSector beatSector = new BeatSector();
				
				if(textReader.GetAttribute("Index") != null){
					beatSector.nSector = Convert.ToInt32(textReader.GetAttribute("Index"));
				}

				if(textReader.GetAttribute("MoveType") != null){
					beatSector.nMoveType = Convert.ToInt32(textReader.GetAttribute("MoveType"));
				}
				
				if(textReader.GetAttribute("Pattern") != null){
					beatSector.bPattern = Convert.ToBoolean(textReader.GetAttribute("Pattern"));
				}
				
				// A sector is added and becomes the target for following notes only when it
				// carries a Content attribute.
				if(textReader.GetAttribute("Content") != null){
					beatSector.szSectorContent = textReader.GetAttribute("Content");
					
					listBeat.Add(beatSector);
					nIndex++;
					nPatternIndex = -1;
				}
				break;
			case "Note":
				if(textReader.GetAttribute("Index") != null){
					nPatternIndex++;
					// Notes fill aNoteInfo slots in file order. A sector with more notes than
					// slots makes the assignment throw IndexOutOfRangeException.
					listBeat[nIndex].aNoteInfo[nPatternIndex] = new ScriptNoteInfo();
					
					listBeat[nIndex].aNoteInfo[nPatternIndex].nIndex = Convert.ToInt32(textReader.GetAttribute("Index"));
					// nTotalPatternCount counts each note read, and each type 1 note adds one
					// more. For example, three notes with one of type 1 give 4.
					listBeat[nIndex].nTotalPatternCount++;
				}
				break;
			case "NoteType":
				if(textReader.GetAttribute("Index") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].nNoteType = Convert.ToInt32(textReader.GetAttribute("Index"));
					// A drag-line note adds a second count to its sector's pattern total.
					if(listBeat[nIndex].aNoteInfo[nPatternIndex].nNoteType == (int)QualaNex.ENoteType.DRAG_LINE){
						listBeat[nIndex].nTotalPatternCount++;
					}
				}
				
				if(textReader.GetAttribute("GuideBeatIndex") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].nGuideBeatIndex = Convert.ToInt32(textReader.GetAttribute("GuideBeatIndex"));
				}
				
				if(textReader.GetAttribute("LinkNoteIndex") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].nLinkNoteIndex = Convert.ToInt32(textReader.GetAttribute("LinkNoteIndex"));
				}
				break;
			case "StartPosition":
				if(textReader.GetAttribute("x") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].fStartPosX = (float)Convert.ToDouble(textReader.GetAttribute("x"), CultureInfo.InvariantCulture);
				}
				
				if(textReader.GetAttribute("y") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].fStartPosY = (float)Convert.ToDouble(textReader.GetAttribute("y"), CultureInfo.InvariantCulture);
				}
				
				if(textReader.GetAttribute("StartLineIndex") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].nStartLineIndex = Convert.ToInt32(textReader.GetAttribute("StartLineIndex"));
				}
				break;
			case "EndPosition":
				if(textReader.GetAttribute("x") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].fEndPosX = (float)Convert.ToDouble(textReader.GetAttribute("x"), CultureInfo.InvariantCulture);
				}
				
				if(textReader.GetAttribute("y") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].fEndPosY = (float)Convert.ToDouble(textReader.GetAttribute("y"), CultureInfo.InvariantCulture);
				}
				
				if(textReader.GetAttribute("EndLineIndex") != null){
					listBeat[nIndex].aNoteInfo[nPatternIndex].nEndLineIndex = Convert.ToInt32(textReader.GetAttribute("EndLineIndex"));
				}
				break;
			default:
				break;
			}
		}

		// Only pattern sectors count toward the perfect total. Pattern sectors with totals of 3
		// and 4 give 7.
		for (int i = 0; i < listBeat.Count; i++) {
			if(listBeat[i].bPattern){
				nPerfectTotalPatternCount += listBeat[i].nTotalPatternCount;
			}
		}

		textReader.Close();
	}

	/// <summary>
	/// Maps 0, 1 and 2 to Easy, Normal and Hard, and ignores any other value. Unlike the Read*XML
	/// methods, it neither builds listNoteInfo nor repoints listBeatSector.
	/// </summary>
	public void ReadWWWXML(byte[] data, int nType)
	{
		if(nType == 0)
			ReadXML(data, ref listBeatSectorEasy);
		else if(nType == 1)
			ReadXML(data, ref listBeatSectorNormal);
		else if(nType == 2)
			ReadXML(data, ref listBeatSectorHard);
	}

	/// <summary>
	/// Copies sector nSource's metadata and notes into nTarget, creating the target when it is
	/// missing. A missing source does nothing. Target slots whose source slot is null keep their
	/// old contents but are not added to listNoteInfo.
	/// </summary>
	public void CopySector(int nSource, int nTarget)
	{
		BeatSector sourceSector = GetBeatSector(nSource);
		BeatSector targetSector = GetBeatSector(nTarget);

		if(null == sourceSector)
			return;

		if(null == targetSector)
		{
			targetSector = new BeatSector();
			listBeatSector.Add(targetSector);
		}

		targetSector.listNoteInfo.Clear();
		targetSector.nSector = nTarget;
		targetSector.szSectorContent = sourceSector.szSectorContent;
		targetSector.nMoveType = sourceSector.nMoveType;
		targetSector.bPattern = sourceSector.bPattern;

		for (int nPatternIndex = 0; nPatternIndex < sourceSector.aNoteInfo.Length; nPatternIndex++) 
		{
			if(null == sourceSector.aNoteInfo[nPatternIndex])
				continue;

			if(null != targetSector.aNoteInfo[nPatternIndex])
				targetSector.aNoteInfo[nPatternIndex].Clear();

			if(null == targetSector.aNoteInfo[nPatternIndex])
				targetSector.aNoteInfo[nPatternIndex] = new ScriptNoteInfo();

			targetSector.aNoteInfo[nPatternIndex].Copy(sourceSector.aNoteInfo[nPatternIndex]);
			targetSector.listNoteInfo.Add(targetSector.aNoteInfo[nPatternIndex]);
		}
	}
#endregion
	
}
