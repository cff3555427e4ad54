/*
 * Creates, registers, selects and removes characters, and builds random outfits for them. Each
 * character is first stored as data under a numeric string id, then given a GameObject with an
 * EachCharacter component, and only then selected, because selection is refused without a
 * GameObject. Init must run first, since it loads the shaders and the item tables that the outfit
 * builder reads. While one of three menu scenes is active, Update turns the selected character
 * toward the point where the mouse is held.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class CharacterManagerINI
{
	public static bool bHeadUpCalibration = false;
}

//주어진 성별에 맞는 랜덤한 캐릭을 만들고 수거함.
public class CharacterManager : MonoBehaviour {
	public Dictionary<string, CEachCharacter> 	_dicCEachCharacter = new Dictionary<string, CEachCharacter>();
	
	public CEachCharacter	myCharacter;
	public CEachCharacter	friendCharacter;
	public GameObject		goMyCharacter;
	public GameObject		goFriendCharacter;
	public Shader			shaderToonOutline;
	public Shader			shaderToonBasic;
	
	public bool 			_bEnableMouseUp = true;
	// The next character's id; it only grows, so a killed character's id is never handed out again.
	private int				_nNextCharacterId = 0;

	public GameObject goScreenClickTarget;
	
	public void Init()
	{
		shaderToonOutline = Shader.Find("My Shaders/Basic Outline");
		shaderToonBasic = Shader.Find( "Toon/Basic" );
		
		CCharTables.Init_Tables();
	}
	/// <summary>
	/// Draws random products until every essential part is covered. A product is accepted only if
	/// it matches the gender and none of its slots is taken. Only slot conflicts count toward the
	/// limit: after 101 of them the list is returned as it stands, possibly short of essential
	/// parts. Gender mismatches are skipped without being counted.
	/// </summary>
	public List<CProductTable> Make_Random_listCProductTableCharItem(ECharGender p_Gender)
	{
		Dictionary<int,bool> checkEssentialParts = new Dictionary<int, bool>();
		{
			for(int i=0; i<CCharPartsInfo.ESSENTIAL_PARTS.Length; ++i )
			{
				checkEssentialParts.Add( CCharPartsInfo.ESSENTIAL_PARTS[i], false );
			}
		}
		
		// Indexed by ECharItemParts slot number; an entry becomes true once an accepted product
		// uses that slot.
		bool[] checkInvenInfoType = new bool[(int)ECharItemParts.SIZE]; 
		for(int i=0; i<checkInvenInfoType.Length; ++i ){
			checkInvenInfoType[i] = false;
		}
		List<CProductTable> 	listCProductTableCharItem = new List<CProductTable>();
		int tryCount = 0;
		do{
			int nLoopIndex = Random.Range(0, CCharTables.dicCProductTableCharItem.Count);
			CProductTable cprotblcharitem = CCharTables.dicCProductTableCharItem.ElementAt(nLoopIndex).Value;
			CInfoTableCharItem cinfotblcharitem = CCharTables.dicCInfoTableCharItem[cprotblcharitem.nInfoId];
			if(cinfotblcharitem.eGender != p_Gender )
				continue;
			
			int[] parts = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)cinfotblcharitem.eType];
			int i = 0;
			for( i=0;i<parts.Length;++i)
			{
				if(checkInvenInfoType[parts[i]])
					break;
			}
			// The inner loop stopped early, so one of the slots is taken. Example: after a
			// onepiece marks UPPER and LOWER, a drawn shirt hits UPPER here and is rejected.
			if( i != parts.Length ){
				tryCount++;
				if(tryCount>100){
					Debug.LogWarning("Loop!!! Not Enough EssentialParts!!!");
					break;
				}
				continue;
			}
			else{
				listCProductTableCharItem.Add( CCharTables.dicCProductTableCharItem.ElementAt(nLoopIndex).Value );
				for( i=0; i<parts.Length;++i) {
					if( checkEssentialParts.ContainsKey(parts[i]) ) {
						checkEssentialParts[parts[i]] = true;
					}
					checkInvenInfoType[parts[i]] = true;
				}
				// Stops at the first essential part not yet covered. If one remains the loop draws
				// again; otherwise it falls through to the final break.
				for(i=0; i<checkEssentialParts.Count; ++i ) {
					if( !checkEssentialParts[ checkEssentialParts.ElementAt(i).Key ] )
						break;
				}
				if( i != checkEssentialParts.Count ) 
					continue;
				
			}//fully valid
			break;
		}while( true );
		return listCProductTableCharItem;
	}
	
	//CEachCharacter에 해당하는 개체를 맵에 추가함. CEachCharacter<-CInfo + (CMyInven + Self GameObject)
	//AddCharacter만으로는 Model을 생성할수 없음.Create_CharacterGameObject 반드시 실행해줄것.
	public CEachCharacter CreateCharacterUserData( string p_strId, ECharGender p_eGender)
	{
		CEachCharacter cec = new CEachCharacter();
		cec.eGender = p_eGender;
		cec.strId = p_strId;
		_dicCEachCharacter.Add( p_strId, cec );
		return cec;
	}
	
	public void Select_Character(string p_strID)
	{
		Select_Character( _dicCEachCharacter[p_strID] );
	}
	
	/// <summary>
	/// Does nothing for a null character or for one without a GameObject, so
	/// Create_CharacterGameObject has to run first.
	/// </summary>
	public void Select_Character( CEachCharacter p_CEachCharacter ) 
	{
		if( p_CEachCharacter == null ) { return; }
		if( p_CEachCharacter.go == null ) { return; }
		
		goMyCharacter = p_CEachCharacter.go;
		myCharacter = p_CEachCharacter;
	}
	
	public bool Create_CharacterGameObject(string p_strID)
	{
		if( !Create_CharacterGameObject( _dicCEachCharacter[p_strID], p_strID )) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns false without changes if the character already has a GameObject. Otherwise it
	/// creates one named p_strName and initialises its EachCharacter with the data.
	/// </summary>
	public bool Create_CharacterGameObject( CEachCharacter p_CEachCharacter, string p_strName )
	{
		if( p_CEachCharacter.go != null ){
			return false;
		}
		p_CEachCharacter.go = new GameObject( p_strName );
		p_CEachCharacter.comp = p_CEachCharacter.go.AddComponent<EachCharacter>();
		p_CEachCharacter.comp.Init( p_CEachCharacter );
		return true;
	}
	
	/// <summary>
	/// First clears Equiped on every deleted item. The new item's UUItemID is the inventory count
	/// before adding, so ids run 0, 1, 2 in insertion order. Model parts change only when p_bEquip
	/// is true.
	/// </summary>
	private CMyCharItem Put_Product_To_listInvenCMyCharItem( CEachCharacter p_CEachCharacter, CProductTable p_CProductTableCharItem, bool p_bEquip )
	{										
		foreach( CMyCharItem ccmti in p_CEachCharacter.listDeletedCMyCharItem) 
		{
			ccmti.Equiped = false;
		}
		
		CMyCharItem cmti = new CMyCharItem( p_CProductTableCharItem );
		cmti.BuyDate = System.DateTime.Now;
		cmti.Equiped = p_bEquip;		
		cmti.UUItemID = p_CEachCharacter.listInvenCMyCharItem.Count;
		p_CEachCharacter.listInvenCMyCharItem.Add( cmti );
		if(p_bEquip)
			p_CEachCharacter.Change_Parts( cmti );
		return cmti;
	}
	public void Add_Character_Basic( ECharGender p_eGender )
	{
		string id = (_nNextCharacterId++).ToString();
		CEachCharacter ecc = CreateCharacterUserData(id,p_eGender);
		Create_CharacterGameObject(id);
		
		Select_Character( ecc );
	}
	public void Add_Character_RandomProduct(ECharGender p_eGender)
	{
		string id = (_nNextCharacterId++).ToString();
		CEachCharacter ecc = CreateCharacterUserData(id,p_eGender);
		{
			List<CProductTable> ctlpt = Make_Random_listCProductTableCharItem( p_eGender );
			foreach( CProductTable cit in ctlpt)
			{
				int[] arrPartIndex = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)CCharTables.dicCInfoTableCharItem[cit.nInfoId].eType];
				// Random.Range with ints excludes the upper bound, so Range(0, 3) > 0 skips the
				// item two times in three. Single-slot items from body_jacket_single to
				// acce_earring_single, masks and hats are each kept one time in three, and gloves
				// one time in five. A skipped item may be an essential part.
				if( arrPartIndex.Length == 1 && arrPartIndex[0] >= (int)EPartsType.body_jacket_single && arrPartIndex[0] <= (int)EPartsType.acce_earring_single && Random.Range( 0, 3 ) > 0 ) {
					continue;
				}
				
				if( arrPartIndex[0]==(int)EPartsType.arm_gloves_single && Random.Range( 0, 5 ) > 0 ) {
					continue;
				}
				
				if( arrPartIndex[0]==(int)EPartsType.head_mask_single && Random.Range( 0, 3 ) > 0 ) {
					continue;
				}
				
				if( arrPartIndex[0]==(int)EPartsType.head_hat_single && Random.Range( 0, 3 ) > 0 ) {
					continue;
				}
				Put_Product_To_listInvenCMyCharItem(ecc, cit, false);
			}
			// Items were added unequipped, so no model parts change before the GameObject exists.
			// All of them are marked equipped here, before the model is built.
			foreach(CMyCharItem cit in ecc.listInvenCMyCharItem)
			{
				cit.Equiped = true;
			}
		}
		Create_CharacterGameObject(id);
		Select_Character( ecc );
	}
	public void Create_Character_fromDBString( ECharGender p_eGender, string p_DBString )
	{
		string id = (_nNextCharacterId++).ToString();
		CEachCharacter ecc = CreateCharacterUserData(id,p_eGender);
		ecc.Add_DBString_listInvenCMyCharItem( p_DBString );
		
		Create_CharacterGameObject(id);
		Select_Character( ecc );
	}
	
	/// <summary>
	/// Removes the GameObject and the dictionary entry; myCharacter and goMyCharacter are not
	/// cleared here.
	/// </summary>
	public void Kill_Character( CEachCharacter p_CEachCharacter ) {
		if(p_CEachCharacter == null)
		{
			Debug.LogWarning("NULL Character");
			return;
		}
		GameObject.Destroy(p_CEachCharacter.go);
		_dicCEachCharacter.Remove(p_CEachCharacter.strId);
	}
	
	/// <summary>
	/// Both shader setters pass the same two shaders to Set_Shader in opposite order. They need
	/// Init to have run and a character to be selected.
	/// </summary>
	public void Set_ShaderHeavy()
	{
		myCharacter.comp.Set_Shader(shaderToonBasic, shaderToonOutline);
	}
	
	public void Set_ShaderLight()
	{
		myCharacter.comp.Set_Shader(shaderToonOutline, shaderToonBasic);
	}
	
	private void Update()
	{
		if( CMain.g_CurScene == EScene.eGameWaitScene ||
			CMain.g_CurScene == EScene.eMyPageScene ||
			CMain.g_CurScene == EScene.eResultScene )
		{
			Update_LookAtScreenClickPoint();
		}
	}
	
	private void Update_LookAtScreenClickPoint()
	{
		if( myCharacter == null ) { return; }
		if( myCharacter.go == null ) { return; }
		
		// Runs on every frame the left button is held, if the character allows look-at and a main
		// camera exists. The target prefab is loaded once and then reused. ScreenToWorldPoint
		// reads z as the distance from the camera, here this object's z minus 0.2: with the
		// manager at z 5, the target sits 4.8 units in front of the camera.
		if( myCharacter.comp.nLookAtScreenClickPoint && Camera.main && Input.GetMouseButton(0) ) {
			if( goScreenClickTarget == null ) {
				GameObject resObj = (GameObject) Resources.Load("System/LookAtTarget/LookAtScreenTarget_Prefab");
				goScreenClickTarget = (GameObject)Instantiate(resObj);
			}
			goScreenClickTarget.transform.position = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, gameObject.transform.position.z-0.2f ) );
			myCharacter.comp.LookAtTarget( goScreenClickTarget, 1.0f );
		}
	}
}
