/*
 * Keeps one lazily created, shared pool of paired sprite and text effect objects. Init builds the
 * pool from two prefabs and parents every object under one group. Each Create method takes the
 * first idle sprite or text from the pool through GetDeActiveSprite or GetDeActiveSpriteText, then
 * places and sizes it, plays a named animation and starts EZAnimation tweens on it. When no slot
 * is idle, the request is dropped without notice. Init must run before any Create call, Update
 * must be driven by the owner each frame, and OnDestroy removes the group together with its
 * children. MoveLine is a separate helper that moves one sprite linearly from vStart to vEnd while
 * its nState is 1.
 */
using QualaNex;
using UnityEngine;

public class EffectManager  
{
	/// <summary>
	/// Created on the first read of GetInstance and never cleared afterwards.
	/// </summary>
	private static EffectManager instance = null;
	/// <summary>
	/// Lock object, so that concurrent first reads of GetInstance create only one instance.
	/// </summary>
	private static readonly object padlock = new object();
	
	public static EffectManager GetInstance {
        get {
            // The lock is taken on every read of GetInstance, not only on the first one.
            lock (padlock)
			{
				if( instance == null)
				{
					instance	= new EffectManager();
				}
                return instance;
            }
        }
    }

    /// <summary>
    /// Fixed at 32 slots. Init fills indexes 0 to GlobalVariable.nMaxEffectCount - 1. Update and
    /// both finders skip any slot that is still null.
    /// </summary>
    public EffectInfo[] aEffect = new EffectInfo[32];
	
	/// <summary>
	/// Parent of every pooled object. Init creates it and OnDestroy destroys it.
	/// </summary>
	private GameObject	objectGroup;
	
	/// <summary>
	/// Start scale for the Grade, Number, Combo and ScoreBonus effects, which are tweened toward
	/// vMinScale.
	/// </summary>
	private Vector3 vMaxScale = new Vector3(4f,4f,-1f);
	/// <summary>
	/// End scale for those same tweens.
	/// </summary>
	private Vector3 vMinScale = new Vector3(1f,1f,-1f);

	public void Init()
	{
		// The group is reused if Init runs again, but the loop below still instantiates a new
		// prefab pair for every slot on each call.
		if( null == objectGroup)
		{
			objectGroup = new GameObject();
			objectGroup.name = "EffectGroup";
		}
		
		for(int i = 0 ; i < GlobalVariable.nMaxEffectCount; i ++ )
		{
			// Resources.Load reads from a Resources folder. The "as" cast gives null when the
			// loaded object is not a GameObject.
			GameObject	effectGrade	= Object.Instantiate(Resources.Load("EffectPrefabs/GradeSprite")) as GameObject;
			PackedSprite pSprite	= effectGrade.GetComponent(typeof(PackedSprite)) as PackedSprite;
			
			GameObject	spriteText	= Object.Instantiate(Resources.Load("EffectPrefabs/TextEffect")) as GameObject;
			SpriteText	pSpriteText	= spriteText.GetComponent<SpriteText>();
			
			// A slot is filled only when both components were found. Otherwise it keeps its
			// previous value, which is null on the first run.
			if(null != pSprite && null != pSpriteText)
			{
				GetInstance.aEffect[i] = new EffectInfo();
				
				GetInstance.aEffect[i].spriteEffect = pSprite;
                // Starts hidden so that the slot counts as idle.
                GetInstance.aEffect[i].spriteEffect.gameObject.active = false;
                GetInstance.aEffect[i].spriteEffect.gameObject.transform.parent = objectGroup.transform;

                // Scales from a 480x320 design resolution. For example, a vResolution of 960x640
                // doubles both the width and the height.
                GetInstance.aEffect[i].spriteEffect.width *= IntegrateClass.vResolution.x / 480f;
                GetInstance.aEffect[i].spriteEffect.height *= IntegrateClass.vResolution.y / 320f;

                GetInstance.aEffect[i].textEffect = pSpriteText;
                // Text size follows the height ratio only, just like the sprite height above.
                GetInstance.aEffect[i].textEffect.characterSize *= IntegrateClass.vResolution.y / 320f;
                GetInstance.aEffect[i].textEffect.gameObject.active = false;
                GetInstance.aEffect[i].textEffect.gameObject.transform.parent = objectGroup.transform;
			}
		}
		
	}
	
	/// <summary>
	/// Destroying the group also destroys every pooled child object in Unity.
	/// </summary>
	public void OnDestroy()
	{
		if (null != objectGroup)
		{
			GameObject.DestroyObject(objectGroup);
			// Clearing the field lets a later Init build a new group.
			objectGroup = null;
		}
	}
	
	/// <summary>
	/// EffectManager is not a MonoBehaviour, so Unity does not call this method. The owner must
	/// pass in the frame time, which is forwarded to each filled slot.
	/// </summary>
	public void Update(float fDeltaTime)
	{
		for(int i = 0 ; i < aEffect.Length ; i ++ )
		{
			if(null != aEffect[i])
			{
				aEffect[i].Update(fDeltaTime);
			}
		}
	}
	
    public void CreateEffectGrade(ENoteGrade eType, Vector3 vPos)
	{
        // Null means every slot is busy, and the grade effect is then skipped.
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            // Raises the effect by 32 design units scaled by the vertical ratio. For example, a
            // ratio of 2 lifts it by 64.
            vPos.y += (32f * IntegrateClass.GetRatio().y);
            // Fixed depth of -3, compared with -1 and -5 used by other effects.
            vPos.z = -3f;

            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            // Set to vMaxScale so the first frame matches the tween's starting vector.
            currSprite.transform.localScale = vMaxScale;

            // Hard mode draws the grade at 75 percent. With a ratio of (2,2) this gives 96x24
            // instead of 128x32.
            if (IntegrateClass.difficultyMode == DifficultyMode.Hard)
                currSprite.SetSize(64f * IntegrateClass.GetRatio().x * 0.75f, 16f * IntegrateClass.GetRatio().y * 0.75f);
            else
                currSprite.SetSize(64f * IntegrateClass.GetRatio().x, 16f * IntegrateClass.GetRatio().y);

            // The animation name is built from the enum name, so each ENoteGrade value needs a
            // matching "Grade" animation on the prefab.
            currSprite.PlayAnim("Grade" + eType.ToString());

            // Tweens the scale between vMaxScale and vMinScale over 1 second with no delay, and
            // calls AnimateEndDelegate when it finishes.
            AnimateScale.Do(currSprite.gameObject, 
                                    EZAnimation.ANIM_MODE.To, 
                                    vMaxScale, 
                                    vMinScale, 
                                    EZAnimation.cubicOutIn, 
                                    1.0f, 
                                    0.0f, 
                                    null, 
                                    new EZAnimation.CompletionDelegate(AnimateEndDelegate));
        }
	}
		
	/// <summary>
	/// Sets no size, scale or tween, so the sprite keeps the identity rotation and unit scale left
	/// by GetDeActiveSprite.
	/// </summary>
	public void CreateEffectPerfect(Vector3 vPos)
	{
		PackedSprite currSprite = GetDeActiveSprite();
		if(null != currSprite)
		{
			currSprite.gameObject.active = true;
			vPos.z = -1f;
            currSprite.transform.position = vPos;

			currSprite.PlayAnim("LinePerfect");
		}
	}

    public void CreateEffectBoom(bool bSlid, Vector3 vPos, Vector3 vTarget)
    {
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            // Both sides use the vertical ratio, so the boom stays square even when the horizontal
            // and vertical ratios differ.
            currSprite.SetSize(64f * IntegrateClass.GetRatio().y, 64f * IntegrateClass.GetRatio().y);
            vPos.z = -1f;

            currSprite.PlayAnim("EffectBoom");

            // The scale tween passes 8 and 0.1 as its two scale vectors and lasts 0.5 s.
            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To, 
                                new Vector3(8f, 8f, 8f), 
                                new Vector3(0.1f,0.1f,0.1f), 
                                EZAnimation.circOut, 
                                0.5f, 
                                0.0f, 
                                null, 
                                new EZAnimation.CompletionDelegate(AnimateEndDelegate));

            // Fades to clear over 0.3 s after a 0.2 s delay, so the fade ends at 0.5 s, together
            // with the scale tween.
            FadeSprite.Do(currSprite, 
                            EZAnimation.ANIM_MODE.To, 
                            currSprite.color, 
                            Color.clear, 
                            EZAnimation.cubicOutIn, 
                            0.3f, 
                            0.2f, 
                            null, 
                            null);

            // The sprite also travels to vTarget over the same 0.5 s, but only when bSlid is true.
            if (bSlid)
                AnimatePosition.Do(currSprite.gameObject, 
                                    EZAnimation.ANIM_MODE.To, 
                                    vTarget, 
                                    EZAnimation.circOut, 
                                    0.5f, 
                                    0.0f, 
                                    null, 
                                    null);
        }
    }

    /// <summary>
    /// Same as CreateEffectBoom, except for the animation name and the absence of a completion
    /// delegate on the scale tween.
    /// </summary>
    public void CreateEffectBoom2(bool bSlid, Vector3 vPos, Vector3 vTarget)
    {
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            currSprite.SetSize(64f * IntegrateClass.GetRatio().y, 64f * IntegrateClass.GetRatio().y);
            vPos.z = -1f;

            currSprite.PlayAnim("EffectBoom2");

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                new Vector3(8f, 8f, 8f),
                                new Vector3(0.1f, 0.1f, 0.1f),
                                EZAnimation.circOut,
                                0.5f,
                                0.0f,
                                null,
                                null);

            FadeSprite.Do(currSprite,
                            EZAnimation.ANIM_MODE.To,
                            currSprite.color,
                            Color.clear,
                            EZAnimation.cubicOutIn,
                            0.3f,
                            0.2f,
                            null,
                            null);

            if (bSlid)
                AnimatePosition.Do(currSprite.gameObject,
                                    EZAnimation.ANIM_MODE.To,
                                    vTarget,
                                    EZAnimation.circOut,
                                    0.5f,
                                    0.0f,
                                    null,
                                    null);
        }
    }

    /// <summary>
    /// Shorter variant that reuses the EffectBoom2 animation, with a 4x scale vector, 0.3 s tweens,
    /// no fade delay and no movement.
    /// </summary>
    public void CreateEffectBoom3(Vector3 vPos, Vector3 vTarget)
    {
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            currSprite.SetSize(64f * IntegrateClass.GetRatio().y, 64f * IntegrateClass.GetRatio().y);
            vPos.z = -1f;

            currSprite.PlayAnim("EffectBoom2");

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                new Vector3(4f, 4f, 4f),
                                new Vector3(0.1f, 0.1f, 0.1f),
                                EZAnimation.circOut,
                                0.3f,
                                0.0f,
                                null,
                                null);

            FadeSprite.Do(currSprite,
                            EZAnimation.ANIM_MODE.To,
                            currSprite.color,
                            Color.clear,
                            EZAnimation.cubicOutIn,
                            0.3f,
                            0.0f,
                            null,
                            null);
        }
    }
	
	public void CreateEffectSlide(Vector3 vStart, Vector3 vTarget, float fAngle)
	{
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
		{
			currSprite.gameObject.active = true;
            // Here the depth is set before the position is assigned, so the sprite sits at z -1.
            vStart.z = -1f;
			currSprite.transform.position = vStart;
            currSprite.SetSize(64f * IntegrateClass.GetRatio().y, 32f * IntegrateClass.GetRatio().y);
            // Rotates by fAngle degrees about z, starting from the identity rotation that
            // GetDeActiveSprite restored. Without that reset, angles would add up across reuses.
            currSprite.transform.Rotate(0, 0, fAngle);

            currSprite.PlayAnim("EffectSlide");

            // A linear move to vTarget in 0.05 s, matched by an equally short scale tween.
            AnimatePosition.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To, 
                                vTarget,
                                EZAnimation.linear, 
                                0.05f, 
                                0.0f, 
                                null, 
                                null );

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                new Vector3(3f, 3f, 1f),
                                EZAnimation.linear,
                                0.05f,
                                0.0f,
                                null,
                                null);
		}
		
	}
	
	/// <summary>
	/// The number selects the animation. For example, 3 plays "EffectNumber3", so the prefab needs
	/// an animation for every value passed in.
	/// </summary>
	public void CreateEffectNumber(int nNumber, Vector3 vPos)
	{
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            // Depth -5 is the deepest value used in this class.
            vPos.z = -5f;

            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            currSprite.transform.localScale = vMaxScale;

            // Size in design units of 45x64, scaled by the vertical ratio.
            currSprite.SetSize(45f * IntegrateClass.GetRatio().y, 64f * IntegrateClass.GetRatio().y);
            currSprite.PlayAnim("EffectNumber" + nNumber.ToString());

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                vMaxScale,
                                vMinScale,
                                EZAnimation.cubicOutIn,
                                1.0f,
                                0.0f,
                                null,
                                new EZAnimation.CompletionDelegate(AnimateEndDelegate));
        }
	}

    /// <summary>
    /// A value of nType other than 0, 1 or 2 leaves the size and animation unchanged, but the
    /// sprite is still shown and tweened.
    /// </summary>
    public void CreateEffectLevel(int nType, Vector3 vPos) //0 : down, //1 : up //2 : hard
	{
        PackedSprite currSprite = GetDeActiveSprite();
        if (null != currSprite)
        {
            vPos.z = -5f;

            currSprite.gameObject.active = true;
            currSprite.transform.position = vPos;
            currSprite.transform.localScale = vMaxScale;

            if (nType == 0)
            {
                currSprite.SetSize(256f * IntegrateClass.GetRatio().y, 48f * IntegrateClass.GetRatio().y);
                currSprite.PlayAnim("LevelDown");
            }
            else if (nType == 1)
            {
                currSprite.SetSize(256f * IntegrateClass.GetRatio().y, 48f * IntegrateClass.GetRatio().y);
                currSprite.PlayAnim("LevelUpNormal");
            }
            else if (nType == 2)
            {
                currSprite.SetSize(256f * IntegrateClass.GetRatio().y, 48f * IntegrateClass.GetRatio().y);
                currSprite.PlayAnim("LevelUpHard");
            }


            // Uses a 2x start vector with z 1 instead of vMaxScale, and eases toward vMinScale
            // over 1 second.
            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                new Vector3(2f, 2f, 1f),
                                vMinScale,
                                EZAnimation.cubicOutIn,
                                1.0f,
                                0.0f,
                                null,
                                new EZAnimation.CompletionDelegate(AnimateEndDelegate));
        }
	}

    public void CreateEffectCombo(string szText, float fSize, Vector3 vPos)
	{
        SpriteText currSprite = GetDeActiveSpriteText();
        if (null != currSprite)
        {
            // The caller's size is in design units. For example, 20 at a vertical ratio of 2 gives
            // 40.
            currSprite.SetCharacterSize(fSize * IntegrateClass.GetRatio().y);
            currSprite.Text = szText;

            currSprite.gameObject.active = true;
            vPos.z = -3f;
            currSprite.transform.position = vPos;
            currSprite.transform.localScale = vMaxScale;

            // Exact float comparison, so only callers that pass exactly 20 get the rising motion.
            if (fSize == 20f)
            {
                // Reads the position assigned just above, so the target ends up 40 world units
                // above vPos. That offset is not scaled by the ratio.
                Vector3 v3ModifiedPos = currSprite.gameObject.transform.position;
                v3ModifiedPos.y += 40f;

                AnimatePosition.Do(currSprite.gameObject,
                                    EZAnimation.ANIM_MODE.To,
                                    vPos,
                                    v3ModifiedPos,
                                    EZAnimation.linear,
                                    1.0f,
                                    0.0f,
                                    null,
                                    null);
            }          

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                vMaxScale,
                                vMinScale,
                                EZAnimation.cubicOutIn,
                                1.0f,
                                0.0f,
                                null,
                                new EZAnimation.CompletionDelegate(AnimateEndDelegate));
        }
	}
	
	public void CreateEffectScoreBonus(int nBonus, Vector3 vPos)
	{
        SpriteText currSprite = GetDeActiveSpriteText();
        if (null != currSprite)
        {
            // Fixed size of 16 design units. The text is the bonus number followed by a fixed
            // suffix.
            currSprite.SetCharacterSize(16f * IntegrateClass.GetRatio().y);
            currSprite.Text = nBonus.ToString() + " BounsScore";

            currSprite.gameObject.active = true;
            // Unlike the combo text, the depth is not overridden here, so the caller's z is kept.
            currSprite.transform.position = vPos;
            currSprite.transform.localScale = vMaxScale;

            AnimateScale.Do(currSprite.gameObject,
                                EZAnimation.ANIM_MODE.To,
                                vMaxScale,
                                vMinScale,
                                EZAnimation.cubicOutIn,
                                1.0f,
                                0.0f,
                                null,
                                new EZAnimation.CompletionDelegate(AnimateEndDelegate));
        }
	}
	
	/// <summary>
	/// Returns the first slot, in index order, that EffectInfo.IsActive reports as idle. It resets
	/// that slot's timer and transform and parks the sprite at local (-1000,-1000,0) until the
	/// caller places it. It does not activate the sprite.
	/// </summary>
	private PackedSprite GetDeActiveSprite()
	{
		for(int i = 0 ; i < aEffect.Length ; i ++ )
		{
			if(null != aEffect[i])
			{
				if(false == aEffect[i].IsActive() )
				{
					aEffect[i].fAccumTime = 0.0f;
					aEffect[i].spriteEffect.transform.localRotation = Quaternion.identity;
					aEffect[i].spriteEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					aEffect[i].spriteEffect.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
					aEffect[i].spriteEffect.transform.Rotate(Vector3.zero);
					return aEffect[i].spriteEffect;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Judges idleness by the text object's own active flag, unlike the sprite finder. So a slot's
	/// text and sprite are borrowed independently of each other.
	/// </summary>
	private SpriteText GetDeActiveSpriteText()
	{
		for(int i = 0 ; i < aEffect.Length ; i ++ )
		{
			if(null != aEffect[i])
			{
                if (null != aEffect[i].textEffect && false == aEffect[i].textEffect.gameObject.active)
				{
					// Resets the text timer kept by the slot, separate from the sprite timer
					// fAccumTime.
					aEffect[i].fAccumTimeText = 0.0f;
					aEffect[i].textEffect.transform.localRotation = Quaternion.identity;
					aEffect[i].textEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					aEffect[i].textEffect.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
					aEffect[i].textEffect.transform.Rotate(Vector3.zero);
					return aEffect[i].textEffect;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Completion callback for the tweens that pass it. It calls _cancel on the animation that just
	/// finished.
	/// </summary>
	private void AnimateEndDelegate( EZAnimation anim  ) 
	{
		anim._cancel();
	}
}

/// <summary>
/// Moves one sprite from vStart to vEnd over fMoveTime seconds after a caller sets nState to 1. It
/// is driven through Update and stopped through Reset.
/// </summary>
public class MoveLine 
{
	public EMoveLineType	eMoveType = EMoveLineType.None;
	public PackedSprite	 	btnMoveLine = null;
	/// <summary>
	/// -1 means idle and 1 means moving. Update sets it back to -1 when the move ends.
	/// </summary>
	public int				nState = -1;
	/// <summary>
	/// Fraction of the move done so far, from 0 up to at least 1.
	/// </summary>
	public float			fAccumTime = 0.0f;
	public Vector3			vStart = Vector3.zero;
	public Vector3			vEnd = Vector3.zero;
	/// <summary>
	/// Duration of the move in seconds.
	/// </summary>
	public float			fMoveTime = 2.5f;
	
	public MoveLine()
	{
		
	}
	
	public void Update(float fDeltaTime)
	{
		// While the game is paused, the move makes no progress.
		if(CGame.g_bGamePause == true)
		{
			return;
		}
		
		if(null == btnMoveLine )
		{
			return;
		}
		
		if(false == btnMoveLine.gameObject.active)
		{
			return;
		}

		
		if(nState == 1)
		{
			// Converts frame time into a fraction of the move. For example, with fMoveTime 2.5 and
			// 0.5 s frames, each frame adds 0.2, so the end is reached after five frames.
			fAccumTime += (fDeltaTime / fMoveTime);
	
			// Vector3.Lerp clamps its factor to 0..1, so a final step past 1 lands exactly on
			// vEnd.
			btnMoveLine.transform.position = Vector3.Lerp(vStart, vEnd, fAccumTime);
			
			if(fAccumTime >= 1.0f)
			{
				nState = -1;
			}
		}
	}

	/// <summary>
	/// Hides the sprite, parks it at GlobalVariable.vResetCoord and stops any move.
	/// </summary>
	public void Reset()
	{
		fAccumTime = 0.0f;
		nState = -1;
		
		if(null != btnMoveLine )
		{
			btnMoveLine.gameObject.active = false;
		}
		
		// fMoveTime is left at zero, so a caller must assign a duration before setting nState to 1
		// again.
		fMoveTime = 0.0f;
		if(null != btnMoveLine )
		{
			btnMoveLine.transform.position = GlobalVariable.vResetCoord;
		}
	}

	/// <summary>
	/// Passes destruction on to the sprite's own OnDestroy when a sprite is assigned.
	/// </summary>
	public void OnDestroy()
	{
		if ( null != btnMoveLine )
		{
			btnMoveLine.OnDestroy();
		}
	}
}
