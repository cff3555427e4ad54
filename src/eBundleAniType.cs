/*
 * The eighteen DANCE_ members take 0 to 17, IDLE through FAIL take 18 to 23, and LENGTH is 24, the
 * count of every member before it.
 */
using UnityEngine;

public enum eBundleAniType : int
{
	//인게임
	DANCE_2021,
	DANCE_2022,
	DANCE_2023,

	DANCE_2041,
	DANCE_2042,
	DANCE_2043,

	DANCE_3021,
	DANCE_3022,
	DANCE_3023,
	
	DANCE_3041,
	DANCE_3042,
	DANCE_3043,
	
	DANCE_4021,
	DANCE_4022,
	DANCE_4023,
	
	DANCE_4041,
	DANCE_4042,
	DANCE_4043,

	//결과화면에서 사용하는 Dance
	IDLE,
	HELLO,
	IDLEDANCE,

	MISS,
	SUCCESS,
	FAIL,

	LENGTH,
}
