using UnityEngine;

public class CCharINI 
{
	/// <summary>
	/// const, so each use gets the value baked in at compile time.
	/// </summary>
	public const float				fFadeLength = 0.3f;
	
	// Grid Y가 바닥이 아님!
	public const float				ZERO_Y = 0.01f;
}
