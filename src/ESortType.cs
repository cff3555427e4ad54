/*
 * Explicit values 0 to 11, with NONE 0 as the default; the MYSONG_ members take 6 to 9, right
 * after MYSONG 5.
 */
using UnityEngine;

public enum ESortType : int
{
	NONE = 0,
	FREEPASS = 1,
	NEWSONG = 2,	//최근곡
	RECOMMEND = 3,	//추천곡
	POPULARITY = 4,	//인기곡
	MYSONG = 5,
	MYSONG_DIFFICULTY = 6,
	MYSONG_MUSICTITLE = 7,
	MYSONG_RECENTLY = 8,
	MYSONG_ARTIST = 9,
	SEARCH_BROWSER = 10,
	BUYSONG = 11,
}
