/*
 * Sets up one test character. CCharacter holds static references to a CharacterManager and a
 * CharacterView. Test's Start adds a CharacterManager to its own GameObject, initializes it, and
 * adds a random female character. It then sets that character's ground height and position to
 * zero.
 */
using UnityEngine;

public class CCharacter
{
    public static CharacterManager _CharacterManager;
    public static CharacterView _CharacterView;
}

public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        CCharacter._CharacterManager = gameObject.AddComponent<CharacterManager>();
        if (CCharacter._CharacterManager)
        {
            CCharacter._CharacterManager.Init();
            CCharacter._CharacterManager.Add_Character_RandomProduct(ECharGender.FEMALE);
            CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(0.0f);
            CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0.0f, 0.0f);
        }
    }
}
