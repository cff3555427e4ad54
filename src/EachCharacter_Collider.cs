/*
 * Builds the character's physics pieces: a CharacterController on the character object for
 * movement, and a trigger capsule of the same size on a child object on CharPartsLayer for click
 * detection. Init must run first, because it fills the fields the two setters use and hands both
 * pieces back to EachCharacter.
 */
using UnityEngine;

public class EachCharacter_Collider : MonoBehaviour
{
	EachCharacter _comp;

	GameObject _goCollider;
	CharacterController _compCharacterController;
	
	public void Init()
	{
		_comp = GetComponent<EachCharacter>();

		_goCollider = new GameObject("Click_Collider");
		_goCollider.transform.parent = _comp.gameObject.transform;
		_goCollider.layer = LayerMask.NameToLayer("CharPartsLayer");

		_compCharacterController = _comp.gameObject.AddComponent<CharacterController>();
		_compCharacterController.height = 1.8f;
		_compCharacterController.radius = 0.23f;
		_compCharacterController.center = new Vector3(0f, 1.01f + _comp.fGroundHeight, 0f);
        Set_CharacterController(true);

		
		CapsuleCollider comp = _goCollider.AddComponent<CapsuleCollider>();
        comp.height = 1.8f;
		comp.radius = 0.23f;
		comp.center = new Vector3(0f, 1.01f + _comp.fGroundHeight, 0f);
		comp.isTrigger = true;

		_comp.compCharacterController = _compCharacterController;
		_comp.goCollider = _goCollider;
	}

	/// <summary>
	/// Passing true applies EachCharacter's bCharacterController flag rather than forcing the
	/// controller on; passing false always disables it.
	/// </summary>
	public void Set_CharacterController(bool p_nOnOff)
	{
        if (p_nOnOff)
        {
            _compCharacterController.enabled = _comp.bCharacterController;
        }
        else
        {
            _compCharacterController.enabled = false;
        }
	}

	public void Set_CharacterColliderPosition(float p_v3X, float p_v3Y, float p_v3Z)
	{
		_goCollider.transform.position = new Vector3(p_v3X, p_v3Y, p_v3Z);
	}
}
