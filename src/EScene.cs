/*
 * Explicit values 0 to 14. eStart is an alias for eDefaultScene at 0, so the default value carries
 * both names.
 */
using UnityEngine;

public enum EScene : int
{
  eDefaultScene = 0,
	eMainMenuScene = 1,
  eLobbyScene = 2,
  eGameWaitScene = 3,
  eGameScene = 4,
  eResultScene = 5,
	eDummyResultScene = 6,
	eMyPageScene = 7,
	eShopScene = 8,
	eTutorialScene = 9,
	eGenderSelectScene = 10,
	eOptionScene = 11,
	eGameOverScene = 12,
	eFriendsScene = 13,
	eNewsScene = 14,
	eStart = eDefaultScene,
}
