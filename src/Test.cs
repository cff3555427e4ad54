using UnityEngine;

/// <summary>
/// Static references; Test assigns _CharacterManager only.
/// </summary>
public class c
{
    public static CharacterManager _CharacterManager;
    public static CharacterView _CharacterView;
}

public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Init runs before a character is added. Ground height is set before the character is
        // positioned.
        c._CharacterManager = gameObject.AddComponent<CharacterManager>();
        if (c._CharacterManager)
        {
            c._CharacterManager.Init();
            c._CharacterManager.Add_Character_RandomProduct(ECharGender.FEMALE);
            c._CharacterManager.myCharacter.comp.Set_GroundHeight(0.0f);
            c._CharacterManager.myCharacter.comp.Set_CharPosition(0.0f, 0.0f);
        }
    }
}
