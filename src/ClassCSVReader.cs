/*
 * Parses tab-separated text into a two-dimensional string grid. The first line is a header whose
 * field count sets the column count, and the header is not stored. Each later line becomes a row
 * unless it is empty, only "\r", starts with an empty field, or has a field count that differs
 * from the header's. The getters return 0 or an empty string when no grid exists, as after the
 * parameterless constructor.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/*
 *	CSV File Reader
 */

public class ClassCSVReader
{
	private	string[,] _strArrGrid;
    
    
    public ClassCSVReader()
    {
    }
    
    public ClassCSVReader(string p_strText)
    {
        // Splitting on '\n' alone leaves a trailing '\r' on each line; the last field keeps it
        // until GetCell trims it.
        string[] strArrTemp = p_strText.Split(new char[] { '\n' });
        string[] strArrTitle = strArrTemp[0].Split(new char[] { '\t' });

        List<string> listRow = new List<string>();
        for (int i = 1; i < strArrTemp.Length; i++)
        {
			string[] strArrSplitedSliceTemp = strArrTemp[i].Split(new char[] { '\t' });
			
            if (strArrTemp[i] == string.Empty || // 비어있는 열
                strArrTemp[i] == "\r" || // 전부 주석처리
                strArrSplitedSliceTemp[0] == string.Empty)             // 첫번째 항목 주석처리
			{
                continue;
			}
            else if (strArrSplitedSliceTemp.Length != strArrTitle.Length)
            {
                Debug.LogWarning("Column count of row is mismatch with first row's!");
                continue;
            }
            else
            {
                listRow.Add(strArrTemp[i]);
            }
        }

        if (_strArrGrid != null)
        {
            _strArrGrid = null;
        }

        // Example: a 3-field header, two valid lines and one blank line give a 2x3 grid.
        _strArrGrid = new string[listRow.Count, strArrTitle.Length];
        for (int i = 0; i < listRow.Count; i++)
        {
            string[] strArrTemp2 = listRow[i].Split(new char[] { '\t' });
            for (int h = 0; h < strArrTemp2.Length; h++)
            {
                _strArrGrid[i, h] = strArrTemp2[h];
            }
        }
    }
    
    
    /// <summary>
    /// csv데이터 배열
    /// </summary>
    public string[,] Grid
	{
        get
        {
            return _strArrGrid;
        }
    }

    /// <summary>
    /// csv데이터 행 갯수
    /// </summary>
    /// <returns>
    /// 데이터가 없을 경우 0
    /// </returns>
	public int GetRowLength()
	{
		if(_strArrGrid == null)
        {
			return 0;
		}

		// The upper bound plus one is the row count; a grid with zero rows has an upper bound of
		// -1, so this returns 0.
		return _strArrGrid.GetUpperBound(0) + 1;
	}
	/// <summary>
    /// csv데이터 열 갯수
    /// </summary>
    /// <returns>
    /// 데이터가 없을 경우 0
    /// </returns>
    public int GetColumnLength()
	{
		if(_strArrGrid == null)
        {
			return 0;
		}

		return _strArrGrid.GetUpperBound(1) + 1;
	}
	
	/// <summary>
    /// csv데이터 해당 행, 열의 데이터
    /// </summary>
    /// <returns>
    /// 데이터가 없을 경우 string.Empty
    /// </returns>
    public string GetCell(int p_iRow, int p_iColumn)
	{
		if(_strArrGrid == null)
        {
			return string.Empty;
		}
        
        // An index above the last row or column logs a warning and returns an empty string instead
        // of reading the grid.
        if(p_iRow > _strArrGrid.GetUpperBound(0) ||
		   p_iColumn > _strArrGrid.GetUpperBound(1))
        {
            Debug.LogWarning("Out of Range!");
            return string.Empty;
        }
        
		// Trim strips the leftover '\r' and any surrounding whitespace from the cell.
		return _strArrGrid[p_iRow, p_iColumn].Trim();
	}
}
