using UnityEngine;

/// <summary>
/// 곡 번들의 메인 오브젝트 : 카메라/안무 테이블, 음악, 난이도별 노트와 레벨(1 ~ 5), 특수 안무.
/// </summary>
public class Bundle_Script : MonoBehaviour
{
	public TextAsset	g_CamTable;
	public TextAsset	g_AniTable;
	public AudioClip	g_pAudio;

	public TextAsset	g_NoteTableEasy;
	public TextAsset	g_NoteTableNormal;
	public TextAsset	g_NoteTableHard;
	public int			g_DifficultyEasy;
	public int			g_DifficultyNormal;
	public int			g_DifficultyHard;

	// 특수 안무 (Animation 의 clip)
	public GameObject	g_Dance1_15021_male;
	public GameObject	g_Dance2_15022_male;
	public GameObject	g_Dance1_15041_male;
	public GameObject	g_Dance2_15042_male;
	public GameObject	g_Dance1_25021_female;
	public GameObject	g_Dance2_25022_female;
	public GameObject	g_Dance1_25041_female;
	public GameObject	g_Dance2_25042_female;
}
