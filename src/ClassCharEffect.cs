/*
 * Manages one effect prefab attached to one or two characters. Init loads the prefab from
 * Resources by strResourceName and makes one or two instances depending on ePositionType. It tags
 * them "Effect", hides them while fSpawnDelay is positive, and sets bActive. The owner calls
 * Update each frame: it counts down the delay, shows the instances when the delay runs out, and
 * from then on calls Update_Position. Update_Position places instances at a character's Bone_fst x
 * and z, shifted by fDepth, at height CCharINI.ZERO_Y + fPositionY. Types without FOLLOW are
 * placed only while their recorded position is still zero; FOLLOW types are placed on every call.
 * Destroy_Effect removes the instances.
 */
using UnityEngine;

public class ClassCharEffect
{	
    // 이펙트 실행 여부
	public bool				bActive;
	
    public string			strResourceName = string.Empty;
	public float			fSpawnDelay;
	public EEffectPositionType ePositionType;
    public float			fPositionY;
    public float            fDepth;

    public GameObject		goEffectMe;
    public GameObject		goEffectYou;

	public EachCharacter	compMe;
	public EachCharacter	compYou;
	
	/// <summary>
	/// These hold where a non-following instance was placed; while they are zero, Update_Position
	/// still places that instance.
	/// </summary>
	private Vector3			v3MeOldPosition = Vector3.zero;
	private Vector3			v3YouOldPosition = Vector3.zero;
	
	public void Init(EachCharacter p_compMe, EachCharacter p_compYou)
	{
		// If no GameObject resource is found, only a warning is logged and bActive stays false, so
		// Update does nothing.
		GameObject goCharMadeObject = (GameObject)Resources.Load(strResourceName, typeof(GameObject));
		
		if(goCharMadeObject)
		{
			switch(ePositionType)
			{
				case EEffectPositionType.ME:
				case EEffectPositionType.ME_FOLLOW:
					goEffectMe = (GameObject)Object.Instantiate(goCharMadeObject);
					
					compMe = p_compMe;
					
					Update_Position();
					
					break;
					
				case EEffectPositionType.YOU:
				case EEffectPositionType.YOU_FOLLOW:
					goEffectYou = (GameObject)Object.Instantiate(goCharMadeObject);
					
					// Without a second character, the "you" target falls back to p_compMe, so YOU
					// effects appear on the first character.
					if(p_compYou != null)
					{
						compYou = p_compYou;
					}
					else
					{
						compYou = p_compMe;
					}
					
					Update_Position();
					
					break;
					
				case EEffectPositionType.CENTER:
				case EEffectPositionType.CENTER_FOLLOW:
					goEffectMe = (GameObject)Object.Instantiate(goCharMadeObject);

					compMe = p_compMe;
					
					if(p_compYou != null)
					{
						compYou = p_compYou;
					}
					else
					{
						compYou = p_compMe;
					}
					
					Update_Position();
					
					break;
					
				case EEffectPositionType.BOTH:
				case EEffectPositionType.BOTH_FOLLOW:
					goEffectMe = (GameObject)Object.Instantiate(goCharMadeObject);

					compMe = p_compMe;
					
					// BOTH makes a second instance only when a second character is given;
					// otherwise there is just the "me" instance.
					if(p_compYou != null)
					{
						compYou = p_compYou;
						goEffectYou = (GameObject)Object.Instantiate(goCharMadeObject);
					}
					else
					{
						compYou = p_compMe;
					}
					
					Update_Position();
					
					break;
					
				default:
					// The instance is created on p_compMe, but Update_Position has no branch for
					// this type, so it is not moved.
					goEffectMe = (GameObject)Object.Instantiate(goCharMadeObject);
					
					compMe = p_compMe;
					
					Update_Position();

					Debug.LogWarning("No position type!");
					break;
			}
            if (goEffectMe)
            {
                goEffectMe.tag = "Effect";
            }
            if (goEffectYou)
            {
                goEffectYou.tag = "Effect";
            }
				
			
			// A positive delay hides the instances here; Update shows them again once the
			// countdown passes zero.
			if(fSpawnDelay > 0.0f)
			{
				// 켜지는 시간까지 대기
				if(goEffectMe)
				{
                    goEffectMe.SetActiveRecursively(false);
				}
				if(goEffectYou)
				{
                    goEffectYou.SetActiveRecursively(false);
				}
			}
			bActive = true;
		}
		else
		{
			Debug.LogWarning("No Effect! " + strResourceName);
		}
	}
	
	public void Update()
	{
		if(bActive == false)
		{
			return;
		}

		// With no delay left, the effect is positioned every call; this is the only path that
		// moves FOLLOW types.
		if(fSpawnDelay == 0.0f)
		{
			Update_Position();
		}
		else
		{
			fSpawnDelay -= Time.deltaTime;
			// The instances stay hidden until the delay has run out.
			if(fSpawnDelay > 0.0f)
				return;
			
			if(goEffectMe)
			{
                goEffectMe.SetActiveRecursively(true);
			}
			if(goEffectYou)
			{
                goEffectYou.SetActiveRecursively(true);
			}
			
			// Clearing the delay sends later calls to the positioning branch, so positioning
			// starts on the next call, not this one.
			fSpawnDelay = 0.0f;
		}
	}
	
    // 캐릭터에 이펙트 위치 갱신
	public void Update_Position()
	{
		switch(ePositionType)
		{
			case EEffectPositionType.ME:
				// Example: Bone_fst at (2, y, 5) with fDepth 0.5 and fPositionY 1 places the
				// effect at (1.5, ZERO_Y + 1, 5.5).
				if(v3MeOldPosition == Vector3.zero && compMe && goEffectMe)
				{
					goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
					                                            CCharINI.ZERO_Y + fPositionY,
					                                            compMe.Bone_fst.position.z + fDepth);
					                                            
					v3MeOldPosition = goEffectMe.transform.position;
				}
				break;
				
			case EEffectPositionType.YOU:
				if(v3YouOldPosition == Vector3.zero && compYou && goEffectYou)
				{
					goEffectYou.transform.position = new Vector3(compYou.Bone_fst.position.x - fDepth,
					                                              CCharINI.ZERO_Y + fPositionY,
					                                              compYou.Bone_fst.position.z + fDepth);
					                                              
					v3YouOldPosition = goEffectYou.transform.position;
				}
				break;
				
			case EEffectPositionType.BOTH:
				if(v3MeOldPosition == Vector3.zero && compMe && goEffectMe)
				{
					goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
					                                           CCharINI.ZERO_Y + fPositionY,
					                                           compMe.Bone_fst.position.z + fDepth);
					                                           
					v3MeOldPosition = goEffectMe.transform.position;
				}
				
				if(v3YouOldPosition == Vector3.zero && compYou && goEffectYou)
				{
					goEffectYou.transform.position = new Vector3(compYou.Bone_fst.position.x - fDepth,
					                                            CCharINI.ZERO_Y + fPositionY,
					                                            compYou.Bone_fst.position.z + fDepth);
                    v3YouOldPosition = goEffectYou.transform.position;
				}
				break;
				
			// The x and z are the midpoint of both characters' Bone_fst, with the same fDepth
			// shift; because Init fills compYou with compMe when no second character is given, the
			// midpoint is then that character's own position.
			case EEffectPositionType.CENTER:
				if(v3MeOldPosition == Vector3.zero)
				{
					if(compYou)
					{
						goEffectMe.transform.position = new Vector3((compMe.Bone_fst.position.x + compYou.Bone_fst.position.x) * 0.5f - fDepth,
						                                           CCharINI.ZERO_Y + fPositionY,
						                                           (compMe.Bone_fst.position.z + compYou.Bone_fst.position.z) * 0.5f + fDepth);
					}
					else
					{
						goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
						                                            CCharINI.ZERO_Y + fPositionY,
						                                            compMe.Bone_fst.position.z + fDepth);
					}
					
					v3MeOldPosition = goEffectMe.transform.position;
				}
				break;

			// FOLLOW types skip the recorded-position check and are moved to the character on
			// every call.
			case EEffectPositionType.ME_FOLLOW:
				if(compMe && goEffectMe)
				{
					goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
					                                           CCharINI.ZERO_Y + fPositionY,
					                                           compMe.Bone_fst.position.z + fDepth);
				}
				break;

			case EEffectPositionType.YOU_FOLLOW:
				if(compYou && goEffectYou)
				{
					goEffectYou.transform.position = new Vector3(compYou.Bone_fst.position.x - fDepth,
					                                            CCharINI.ZERO_Y + fPositionY,
					                                            compYou.Bone_fst.position.z + fDepth);
				}
				break;
				
			case EEffectPositionType.BOTH_FOLLOW:
				if(compMe && goEffectMe)
				{
					goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
					                                           CCharINI.ZERO_Y + fPositionY,
					                                           compMe.Bone_fst.position.z + fDepth);
				}

				if(compYou && goEffectYou)
				{
					goEffectYou.transform.position = new Vector3(compYou.Bone_fst.position.x - fDepth,
					                                            CCharINI.ZERO_Y + fPositionY,
					                                            compYou.Bone_fst.position.z + fDepth);
				}
				break;

			case EEffectPositionType.CENTER_FOLLOW:
				if(goEffectMe && compMe)
				{
					if(compYou)
					{
						goEffectMe.transform.position = new Vector3((compMe.Bone_fst.position.x + compYou.Bone_fst.position.x) * 0.5f - fDepth,
						                                            CCharINI.ZERO_Y + fPositionY,
						                                            (compMe.Bone_fst.position.z + compYou.Bone_fst.position.z) * 0.5f + fDepth);
					}
					else
					{
						goEffectMe.transform.position = new Vector3(compMe.Bone_fst.position.x - fDepth,
						                                            CCharINI.ZERO_Y + fPositionY,
						                                            compMe.Bone_fst.position.z + fDepth);
					}
				}
				break;
		}
	}
	
    // 이펙트 파괴
	public void Destroy_Effect()
	{
		// Only the instances are destroyed; the character references and recorded positions stay
		// in the fields.
		if(goEffectMe) Object.Destroy(goEffectMe);
		if(goEffectYou) Object.Destroy(goEffectYou);
	}
}
