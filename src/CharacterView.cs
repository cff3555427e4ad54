/*
 * Registers itself in CCharacter's static _CharacterView slot on Awake, places the player's
 * character once in Start when a character manager exists, and turns that character about its
 * vertical axis by horizontal drag deltas.
 */
using UnityEngine;
using CC = CCharacter;

public class CharacterView : MonoBehaviour 
{
	CharacterManager _CharacterManager; 

	Camera renderCam;
	public UITexture textureCharView;

	void Awake()
	{
		CC._CharacterView = this;
	}

	// Use this for initialization
	void Start () 
	{
		if ( CC._CharacterManager )
		{
			CC._CharacterManager.myCharacter.comp.Set_GroundHeight( -0.91f );
			CC._CharacterManager.myCharacter.comp.Set_CharPosition( -0.9f, 0.0f );

		}
	}

	void OnApplicationQuit()
	{
		textureCharView = null;
	}

	
	// Update is called once per frame
	void Update () 
	{
		if( null == renderCam || null == renderCam.targetTexture )
		{
			return;
		}

		if( true == renderCam.enabled )
		{
			renderCam.Render();
		}
		
	}

	public void RotateCharacter( Vector2 vDelta )
	{
		if ( CC._CharacterManager && CC._CharacterManager.goMyCharacter ) 
		{ 
			// Rotate turns in local space by default; the negated x delta, in degrees, sets the
			// turn direction.
			CC._CharacterManager.goMyCharacter.transform.Rotate( new Vector3( 0, 1, 0 ), -vDelta.x );
		}
	}

}
