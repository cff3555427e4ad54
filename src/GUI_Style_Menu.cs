/*
 * Holds texture, GUIStyle and GUISkin references for other scripts to read. The references are
 * assigned on the component in the Unity inspector; the class has no methods and changes nothing
 * by itself.
 */
using UnityEngine;

public class GUI_Style_Menu : MonoBehaviour
{
	/// <summary>
	/// Every public field here is serialized by Unity, so renaming one loses the value assigned in
	/// the inspector unless the serialized data is carried over.
	/// </summary>
	public Texture tex_MainTitle;
	public Texture tex_MainMenu;
	public Texture tex_MainBG;
	public Texture tex_DefaultMusic;
	public Texture tex_DefaultProfile;
	public Texture tex_Free;
	public Texture tex_New;
	public Texture tex_Premium;
	public Texture tex_LineRed;
	public Texture tex_Tutorial;
	public Texture tex_CompleteStamp;
	public Texture tex_CompleteStamp_Silver;
	/// <summary>
	/// Array contents and length come from the inspector. An index at or past the assigned length
	/// throws IndexOutOfRangeException.
	/// </summary>
	public Texture[] tex_Rank;
	public Texture tex_Black;
	public Texture tex_BlackAlpha;
	public Texture tex_Green;
	public Texture[] tex_RankTop3;
	public Texture[] tex_Tutorial_Game;

	public Texture tex_IconForward;
	public Texture tex_IconBack;
	public Texture tex_Menu2;
	public Texture tex_Menu2_Left;
	public Texture tex_Menu2_Right;
	public Texture tex_Menu3;
	public Texture tex_Menu3_Left;
	public Texture tex_Menu3_Right;
	public Texture tex_Menu4;
	public Texture tex_Menu5;
	public Texture tex_MusicPointSmall;
	public Texture tex_IconRecommend;
	public Texture tex_IconRecommend_active;
	public Texture tex_IconPopular;
	public Texture tex_IconPopular_active;
	public Texture tex_IconMyCart;
	public Texture tex_IconMyCart_active;
	public Texture tex_IconFreePass;
	public Texture tex_IconFreePass_active;
	public Texture tex_IconFolder;
	public Texture tex_IconFolder_active;
	public Texture tex_IconShadow;
	public Texture tex_IconFolderSearch;
	public Texture tex_IconPlay;
	public Texture tex_IconCheckOn;
	public Texture tex_IconCheckOff;
	public Texture tex_IconMusicPointWhite;
	public Texture tex_IconSetting;
	public Texture tex_PMusicPurchased;

	public Texture tex_GameStart_Easy;
	public Texture tex_GameStart_Normal;
	public Texture tex_GameStart_Hard;

	// Gnote Desk 그리드, 스크롤 컴포넌트
	public Texture tex_Refresh = null;
	/// <summary>
	/// An = null initializer only matches the default, because Unity overwrites serialized fields
	/// with the values stored from the inspector.
	/// </summary>
	public Texture tex_ShadowUpDown = null;
	public Texture tex_ShadowDownUp = null;

	// Gnote Desk 보유 포인트
	public Texture tex_MusicPointIcon = null;

	// Gnote Desk loading image
 	public Texture tex_Loading = null;
	/// <summary>
	/// Elements are kept in the order set in the inspector; an empty array has no frame to index.
	/// </summary>
	public Texture[] tex_ArrayLoadingCircle;
	
	// 폭탄 노트
	public Texture tex_Bomb1 = null;
	public Texture tex_Bomb2 = null;

	// 마이페이지
	public Texture tex_MypageTempImage = null;

	// 결과화면
	public Texture tex_IconTwitter = null;
	public Texture tex_IconFacebook = null;

	/// <summary>
	/// Three marks named like the three DifficultyMode members, next to the three tex_GameStart_
	/// fields above.
	/// </summary>
	public Texture tex_Mark_Easy;
	public Texture tex_Mark_Normal;
	public Texture tex_Mark_Hard;
	
	// GUIStyle
	public GUIStyle gs_ButtonNormal;
	public GUIStyle gs_ButtonTrans;
	public GUIStyle gs_ButtonStrong;
	public GUIStyle gs_ButtonToMain;
	public GUIStyle gs_ButtonBack;
  public GUIStyle gs_ButtonPlay;
	public GUIStyle gs_ButtonSetting;
 	public GUIStyle gs_ButtonSortDim;
 	public GUIStyle gs_ButtonSortActive;
	public GUIStyle gs_Back;
	public GUIStyle gs_ButtonDummy;
	// Gnote Desk GUI Object Style
	public GUIStyle gs_ButtonMainMenu = null;
	public GUIStyle gs_ButtonCart = null;
	public GUIStyle gs_ButtonFreePassCart = null;
	public GUIStyle gs_ButtonHoriz = null;
	public GUIStyle gs_ButtonHorizOrange = null;
	
	/// <summary>
	/// GUIStyle is serialized with all of its settings, so each field keeps its own fonts,
	/// backgrounds and padding as edited in the inspector.
	/// </summary>
	public GUIStyle gs_PanelNormalDark;
	public GUIStyle gs_PanelNormal;
	public GUIStyle gs_PanelOrange;
	public GUIStyle gs_PanelStrong;
	public GUIStyle gs_PanelBevelDown;
	
	public GUIStyle gs_PanelSmallNormal;
	public GUIStyle gs_PanelSmallOrange;
	
	public GUIStyle gs_MessageBoxNormal;
	public GUIStyle gs_MessageBoxBtnPanel;
	public GUIStyle gs_TipOrange;

	// font
	public GUIStyle gs_font_SizeNaver12;
	public GUIStyle gs_font_SizeNaver16;
	
	// GUISkin
	public GUISkin gs_GUISkin;
}
