using UnityEngine;

/// <summary>
/// Static balance tables read during play and on the results screen. NoteScore is indexed [judgment
/// row, event column], with five rows and four columns. The first column is all zero, so that event
/// type never adds score from this table.
/// </summary>
public class ClassGameBalance
{
	/*
	 * Play => Result
	 * */
	public static int[ , ] NoteScore = new int[ , ]
	 {
		// EventNone(지속시간 노트),	EventScore(일반 노트),	   EventMission(빌런 노트),	  	EventDouble(히든 노트)
		{0,							10,						40,			 			70	},		// MissNone: Get score when you randly touch
		{0,							20,						50, 					80	},		// Miss: Get score when you touch wrong
		{0,							30,						70, 					100	},		// Good: Get score when you touch nicely
		{0,							60,						90, 					120	},		// Perfect: Get score when you touch exactly
		{0,							70,						100, 					130	},		// PerfectBest: Get score when you touch exactly all of Perfects
	 };
	
	public static Vector3 vBonusScoreRate = new Vector3(1.0f, 1.1f, 1.2f);
	public static Vector3[] v3Perfect = new Vector3[]{Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero};
	/// <summary>
	/// Allocated as 5x5 and all zero here. Nothing in this class fills it.
	/// </summary>
	public static int [,]	Grade = new int[5,5];
	
	public static int[]		Exp = new int[]{30, 60, 100, 130, 150};


	/*
	 * Common Balance
	 * */

	// Dummy Result - addition
	public static int[]	iTableExp;
	public static int[]	iTableNeedGiftPoint;
	public static string[]	sTableTitle;

	// Result - addition
	public static int nMaxStarEnergyPerCount = 192; // 1노트 * 6Count * 32노트
	public static int nMaxLevelCount = 9;
	/// <summary>
	/// The order is MISS, Good, Perfect, Perfect MAX, matching the Normal and Hard rows. On Easy,
	/// one miss (-24) cancels six Goods (6 * 4).
	/// </summary>
	public static int[] AddStarEnergyEasy = new int[]{-24, 4, 8, 16}; // MISS, Good, Perfect, Perfect MAX
	public static int[] AddStarEnergyNormal = new int[]{-48, 3, 6,  12}; // MISS, Good, Perfect, Perfect MAX
	public static int[] AddStarEnergyHard = new int[]{-48, 2,  4,   8}; // MISS, Good, Perfect, Perfect MAX
	/// <summary>
	/// Example: 150 counts give 3 points at 50 counts per point.
	/// </summary>
	public static int StarPointPerStarEnergyCount = 50; // 1Count = 0.02%, 50Count = 1%
	public static int StarPointPerFeverCount = 50; // 1Count = 0.02%, 50Count = 1%
	public static int nDefaultFeverCoolTime = 20;

	public static float fDefaultAutoPerfectTime = 10;
	public static int nScorePerOneMissionCombo = 500;
}
