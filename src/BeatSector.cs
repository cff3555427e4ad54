/*
 * Defines the XML-serializable chart records: a note record with type, indices and start/end
 * positions, and a sector that groups up to a fixed number of notes under a sector index. It also
 * defines comparers that sort sectors by sector index and notes by guide index, start line or
 * index. Unset indices are -1, and unset positions hold the reset coordinate, which IsCoord tests
 * for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using QualaNex;

[System.Serializable]
public class ScriptNoteInfo
{
    public ScriptNoteInfo() { 
        
    }

    /// <summary>
    /// Serialized data is matched on these attribute names, not on the field names, so renaming a
    /// field is harmless but changing a name string is not.
    /// </summary>
    [XmlAttributeAttribute("Type")]
    public int nNoteType = 0;
    [XmlAttributeAttribute("Index")]
    public int nIndex = -1;
    [XmlAttributeAttribute("StartLineIndex")]
    public int nStartLineIndex = -1;
    [XmlAttributeAttribute("EndLineIndex")]
    public int nEndLineIndex = -1;
    [XmlAttributeAttribute("GuideLineIndex")]
    public int nGuideBeatIndex = -1;
    [XmlAttributeAttribute("LinkeNoteIndex")]
    public int nLinkNoteIndex = -1;
    [XmlAttributeAttribute("StartPositionX")]
    public float fStartPosX = GlobalVariable.vResetCoord.x;
    [XmlAttributeAttribute("StartPositionY")]
    public float fStartPosY = GlobalVariable.vResetCoord.y;
    [XmlAttributeAttribute("EndPositionX")]
    public float fEndPosX = GlobalVariable.vResetCoord.x;
    [XmlAttributeAttribute("EndPositionY")]
    public float fEndPosY = GlobalVariable.vResetCoord.y;

    public Vector2 GetStartPos() { return new Vector2(fStartPosX, fStartPosY); }
    public Vector2 GetEndPos() { return new Vector2(fEndPosX, fEndPosY); }
    /// <summary>
    /// Only the start position is tested: a note whose start still equals the reset coordinate
    /// counts as having no coordinate, even if its end position is set.
    /// </summary>
    public bool IsCoord()
    {
        if (fStartPosX == GlobalVariable.vResetCoord.x && fStartPosY == GlobalVariable.vResetCoord.y)
            return false;

        return true;
    }

    /// <summary>
    /// Restores every field to the value its initializer gives, so a cleared note matches a newly
    /// constructed one.
    /// </summary>
    public void Clear()
    {
        nNoteType = 0;
        fStartPosX = GlobalVariable.vResetCoord.x;
        fStartPosY = GlobalVariable.vResetCoord.y;
        fEndPosX = GlobalVariable.vResetCoord.x;
        fEndPosY = GlobalVariable.vResetCoord.y;
        nIndex = -1;
        nStartLineIndex = -1;
        nEndLineIndex = -1;
        nGuideBeatIndex = -1;
        nLinkNoteIndex = -1;
    }

    /// <summary>
    /// Copies all ten serialized fields one by one; copyInfo must not be null.
    /// </summary>
    public void Copy(ScriptNoteInfo copyInfo)
    {
        nNoteType = copyInfo.nNoteType;
        fStartPosX = copyInfo.fStartPosX;
        fStartPosY = copyInfo.fStartPosY;
        fEndPosX = copyInfo.fEndPosX;
        fEndPosY = copyInfo.fEndPosY;
        nIndex = copyInfo.nIndex;
        nStartLineIndex = copyInfo.nStartLineIndex;
        nEndLineIndex = copyInfo.nEndLineIndex;
        nGuideBeatIndex = copyInfo.nGuideBeatIndex;
        nLinkNoteIndex = copyInfo.nLinkNoteIndex;
    }
}

[System.Serializable]
public class BeatSector
{
    [XmlElement("SectorIndex")]
    public int nSector = -1;

    [XmlElement("MoveLineType")]
    public int nMoveType = 0;

    [XmlElement("SectorContent")]
    public string szSectorContent = string.Empty;

    [XmlArray("SectorNotes")]
    [XmlArrayItem("NoteInfo")]
    public ScriptNoteInfo[] aNoteInfo = new ScriptNoteInfo[GlobalVariable.nMaxNoteCount];

    /// <summary>
    /// Kept out of the XML, so it holds only what code fills in at run time.
    /// </summary>
    [XmlIgnore] public List<ScriptNoteInfo> listNoteInfo = new List<ScriptNoteInfo>();

    /// <summary>
    /// These three fields have no XML attribute, so XmlSerializer writes them as elements named
    /// after the fields.
    /// </summary>
    public bool bPattern = false;

    public int nTotalPatternCount = 0;

    public int nTouchPattern = 0;
}


public class GuideNoteInfo
{
    public int nGuideIndex;
    public Vector3 vPos;
    public NoteAttribute attr;
}

public class BeatSectorComparer : IComparer<BeatSector>
{
    /// <summary>
    /// Orders sectors by ascending nSector, returning 1, 0 or -1 as List.Sort expects.
    /// </summary>
    public int Compare(BeatSector _x, BeatSector _y)
    {
        if (_x.nSector > _y.nSector)
        {
            return 1;
        }
        else if (_x.nSector == _y.nSector)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
}

public class GuideNoteComparer : IComparer<ScriptNoteInfo>
{
    public int Compare(ScriptNoteInfo _x, ScriptNoteInfo _y)
    {
        // Ascending guide index; notes with no guide index (-1) sort ahead of all others.
        if (_x.nGuideBeatIndex > _y.nGuideBeatIndex)
        {
            return 1;
        }
        else if (_x.nGuideBeatIndex == _y.nGuideBeatIndex)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
}

public class NoteComparer : IComparer<NoteAttribute>
{
    public int Compare(NoteAttribute _x, NoteAttribute _y)
    {
        if (_x.eMoveLineType == EMoveLineType.BtoT || _x.eMoveLineType == EMoveLineType.TtoB)
        {
            if (_x.noteInfo.nStartLineIndex > _y.noteInfo.nStartLineIndex)
            {
                return 1;
            }
            else if (_x.noteInfo.nStartLineIndex == _y.noteInfo.nStartLineIndex)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (_x.noteInfo.nStartLineIndex < _y.noteInfo.nStartLineIndex)
            {
                return 1;
            }
            else if (_x.noteInfo.nStartLineIndex == _y.noteInfo.nStartLineIndex)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}

public class ScriptNoteComp : IComparer<ScriptNoteInfo>
{
    /// <summary>
    /// Ascending nIndex, so notes still at -1 sort to the front.
    /// </summary>
    public int Compare(ScriptNoteInfo _x, ScriptNoteInfo _y)
    {
        if (_x.nIndex > _y.nIndex)
        {
            return 1;
        }
        else if (_x.nIndex == _y.nIndex)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
}
