/*
 * Loads the level, experience and title table once from the TextTable/InfoTitleExp resource into a
 * lazily created singleton. Each CSV line "level,exp,title" becomes an STitleExp in g_arrData and
 * also fills parallel arrays in ClassGameBalance, indexed by line position. The gift points needed
 * for a title are set equal to the experience value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfoTitleExpTable
{
	public bool g_bDidInit = false;
	public List<STitleExp> g_arrData = new List<STitleExp>();
	
	public class  STitleExp
	{
		public int		iLevel;
		public int		iExp;
		public string	sTitle;
		
		public int		iNeedGiftPoint;
	}
	
	InfoTitleExpTable ()
	{
	}
	
	private static InfoTitleExpTable instance = null;
	// 락 처리
	private static readonly object padlock = new object ();
	/// <summary>
	/// The instance is created under a lock, so concurrent first calls get the same instance.
	/// </summary>
	public static InfoTitleExpTable GetInstance {
		get {
			lock (padlock) {
				if (instance == null) {
					instance = new InfoTitleExpTable ();
				}
				return instance;
			}
		}
	}
	
	public void Init ()
	{
		if (g_bDidInit)
			return;
		
		STitleExp _data = new STitleExp ();
		
		TextAsset _tableText = Resources.Load ("TextTable/InfoTitleExp") as TextAsset;
		string strParse = string.Empty;
		
		// 각 줄을 분리한다.
		string[] arrTmpLine = InfoTableHelper.CSVSplitInfo (_tableText.text.Trim ());
		string[] info = new string[arrTmpLine.Length];

		// These arrays are sized by line count and written at line index i. A skipped blank line
		// or empty level leaves a 0 or null slot there, while g_arrData gets no entry, so from
		// that point its indexes run behind these arrays.
		ClassGameBalance.iTableExp			= new int[arrTmpLine.Length];
		ClassGameBalance.iTableNeedGiftPoint= new int[arrTmpLine.Length];
		ClassGameBalance.sTableTitle		= new string[arrTmpLine.Length];

		for (int i = 0; i < arrTmpLine.Length; ++i) {
			strParse = arrTmpLine [i];
			if (strParse == string.Empty)
				continue;

			info = strParse.Split (',');
			strParse = info [0];
			if (strParse == string.Empty)
				continue;

			_data = new STitleExp ();
			_data.iLevel			= Convert.ToInt32 (strParse);

			strParse = info [1];
			_data.iExp				= Convert.ToInt32 (strParse);
			
			// 현재는 2010-10-29 에 합의된 경험치=타이틀교환점수 기준.
			_data.iNeedGiftPoint	= _data.iExp;
			
			strParse = info [2];
			_data.sTitle = strParse;


			ClassGameBalance.iTableExp[i]			= _data.iExp;
			ClassGameBalance.iTableNeedGiftPoint[i]	= _data.iNeedGiftPoint;
			ClassGameBalance.sTableTitle[i]			= _data.sTitle;

			g_arrData.Add (_data);
		}
		
		g_bDidInit = true;
	}
	
	/// <summary>
	/// Levels start at 1, so level 1 reads g_arrData[0]. A level above the entry count
	/// returns null, and a level below 1 throws.
	/// </summary>
	private STitleExp GetData_Level (int iLevel)
	{
		if (iLevel > g_arrData.Count)
			return null;
		
		return g_arrData [iLevel - 1];
	}
}
