/// <summary>
/// 등급 = 글자(F 0, C 1, B 2, A 3, S 4) + 난이도 * 5. 10 (RETURN_eFINISH) 은 없다.
/// </summary>
public enum EGrade : int
{
	F = 0,
	C = 1,
	B = 2,
	A = 3,
	S = 4,

	NOT_eFINISH = 5,
	NOT_C_FINISH = 6,
	NOT_B_FINISH = 7,
	NOT_A_FINISH = 8,
	NOT_S_FINISH = 9,

	RETURN_C_FINISH = 11,
	RETURN_B_FINISH = 12,
	RETURN_A_FINISH = 13,
	RETURN_S_FINISH = 14,

	LEFT_eFINISH = 15,
	LEFT_C_FINISH = 16,
	LEFT_B_FINISH = 17,
	LEFT_A_FINISH = 18,
	LEFT_S_FINISH = 19,

	REASON_eFINISH = 20,
	REASON_C_FINISH = 21,
	REASON_B_FINISH = 22,
	REASON_A_FINISH = 23,
	REASON_S_FINISH = 24,
}
