/*
 * Times out one pooled sprite effect and one text effect. Update adds elapsed time to each
 * element's own counter. Once an active element reaches its lifetime, Update restores white color
 * and unit scale, parks it at (-1000, -1000) and deactivates it. Update never resets fAccumTime or
 * fAccumTimeText.
 */
using UnityEngine;

public class EffectInfo
{
	public float     fLifeTime = 1.0f;
	public float     fAccumTime;
	public PackedSprite spriteEffect;
	public SpriteText	textEffect;

	public bool		bActive;

	public float     fLifeTimeText = 1.0f;
	public float     fAccumTimeText;

	public void Update(float fDeltaTime)
	{
		if(null != spriteEffect)
		{
			fAccumTime += fDeltaTime;

			if(spriteEffect.gameObject.active && fAccumTime >= fLifeTime)
			{
				spriteEffect.SetColor(Color.white);
				spriteEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				spriteEffect.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
				spriteEffect.transform.Rotate(0.0f, 0.0f, 0.0f); 
				spriteEffect.gameObject.SetActiveRecursively(false);
			}
		}

		if(null != textEffect)
		{
			fAccumTimeText += fDeltaTime;

			if(textEffect.gameObject.active && fAccumTimeText >= fLifeTimeText)
			{
				textEffect.SetColor(Color.white);
				textEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				textEffect.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
				textEffect.transform.Rotate(0.0f, 0.0f, 0.0f); 
				textEffect.gameObject.active = false;
			}
		}
	}

	public bool IsActive()
	{
		// Only the sprite counts; an active text effect alone still returns false.
		if(null != spriteEffect) 
			if(spriteEffect.gameObject.active)
				return true;

		return false;
	}
}
