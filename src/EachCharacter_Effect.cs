/*
 * Holds the visual effects tied to the character's current animation. Create_Effect replaces them
 * with up to two effects described by an animation table row, Update advances each one every
 * frame, and Destroy_Effect ends them all and clears the list. Init must run before Create_Effect
 * so each effect is built with the owning EachCharacter.
 */
using UnityEngine;
using System.Collections.Generic;

public class EachCharacter_Effect : MonoBehaviour {
    private EachCharacter _comp = null;
    public List<ClassCharEffect> listClassCharEffect = new List<ClassCharEffect> { };

	public void Init ()
    {
        _comp = GetComponent<EachCharacter>();
    }

    void Update()
    {
        foreach (ClassCharEffect effect in listClassCharEffect)
        {
            effect.Update();
        }
    }

    public void Destroy_Effect()
    {
        foreach (ClassCharEffect effect in listClassCharEffect)
        {
            effect.Destroy_Effect();
        }
        listClassCharEffect.Clear();
    }

    /// <summary>
    /// Existing effects are destroyed first, so only the new row's effects remain. An effect slot
    /// with an empty resource name is skipped. The second argument to Init is the friend
    /// character's EachCharacter when the character manager has one, and this character's own
    /// otherwise.
    /// </summary>
    public void Create_Effect(CInfoTableCharAni p_CA)
    {
        Destroy_Effect();
        // 들고 있는 이펙트1 세팅
        if (p_CA.strEffect1ResourceName != string.Empty)
        {
            ClassCharEffect effect = new ClassCharEffect();
            effect.strResourceName = p_CA.strEffect1ResourceName;
            effect.fSpawnDelay = p_CA.fEffect1SpawnDelay;
            effect.ePositionType = p_CA.eEffect1PositionType;
            effect.fPositionY = p_CA.fEffect1PositionY;
            effect.fDepth = p_CA.fEffect1DepthZ;
            effect.Init(_comp, CCharacter._CharacterManager.friendCharacter != null ? CCharacter._CharacterManager.friendCharacter.comp : _comp);

            listClassCharEffect.Add(effect);
        }
        // 들고 있는 이펙트2 세팅
        if (p_CA.strEffect2ResourceName != string.Empty)
        {
            ClassCharEffect effect = new ClassCharEffect();
            effect.strResourceName = p_CA.strEffect2ResourceName;
            effect.fSpawnDelay = p_CA.fEffect2SpawnDelay;
            effect.ePositionType = p_CA.eEffect2PositionType;
            effect.fPositionY = p_CA.fEffect2PositionY;
            effect.fDepth = p_CA.fEffect2DepthZ;
            effect.Init(_comp, CCharacter._CharacterManager.friendCharacter != null ? CCharacter._CharacterManager.friendCharacter.comp : _comp);

            listClassCharEffect.Add(effect);
        }
    }
}
