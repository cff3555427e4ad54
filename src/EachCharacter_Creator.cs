/*
 * Assembles a character's look from its per-slot item list and offers helpers to change that list.
 * Init runs a fixed sequence: fill empty essential slots with gender defaults, load every slot,
 * bind the prefab parts to the face part's skeleton, apply hair colour and underwear materials,
 * set outline thickness, attach a shadow, then lift the character by any heel height. Prefab slots
 * keep their instance in the slot's go. The hair colour, upper underwear and lower underwear slots
 * only fill private fields that later steps read, so those steps depend on CreateParts having run
 * first.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


public class EachCharacter_Creator : MonoBehaviour
{
	EachCharacter _comp;
	/// <summary>
	/// One entry per ECharItemParts slot up to MultiMAX, indexed by the enum value; a null entry is
	/// an empty slot.
	/// </summary>
	List<CCharItem> _listCCharItem;

	/// <summary>
	/// Underwear materials loaded by CreateParts for the UPUN and LOUN slots and copied into
	/// clothing renderers by SetUnderwear_SetHaircolor.
	/// </summary>
	Material _matUpun;
	Material _matLoun;
	/// <summary>
	/// Comma-separated hair colour values from the HAIRCOLOR text asset; the first three entries
	/// are read as the red, green and blue of the tint.
	/// </summary>
	string[] _strArrHaircolorData = new string[3];


	public void Init()
	{
		_comp = GetComponent<EachCharacter>();
		_listCCharItem = _comp.ListCCharItem;

		Fill_EssentialParts();

		// 장착된 파츠들을 하나하나 호출해 프리팹을 불러와 조립한다.
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
		{
            // Slots already built by Fill_EssentialParts keep their instance because CreateParts
            // skips any prefab slot whose go is set, so this pass only loads what is still
            // missing.
            CreateParts((ECharItemParts)i);
		}


		// RefineParts activates the prefab parts first; the later steps look up components in
		// children, which skips inactive objects by default, so they only see each part's
		// renderers after this.
		RefineParts();
		SetUnderwear_SetHaircolor();
        SetCharacterOutline();

        GameObject go = (GameObject)Resources.Load("System/Shadow/Shadow_A/Shadow_A_Prefab");
        GameObject goShadow = (GameObject)Instantiate(go);
        goShadow.layer = LayerMask.NameToLayer("CharPartsLayer");
        goShadow.transform.parent = this.gameObject.transform;
        _comp.goShadow = goShadow;

        // Runs last because it reads components on the instantiated parts and then sets the root's
        // final height.
        HeelHeight();
  	}

    /// <summary>
    /// Draws random entries from the whole item table until one matches the character's gender and
    /// lists p_eParts among the slots its item type occupies in CHARITEM_MULTIPARTS. The result is
    /// only returned and nothing is equipped; the fallback is a new, empty CInfoTableCharItem.
    /// </summary>
    public CInfoTableCharItem RandomChoiceParts(ECharItemParts p_eParts)
    {
        CInfoTableCharItem cItem = new CInfoTableCharItem();

        bool bIsRePick = true;
        int nRePickCnt = 0;
        while (bIsRePick)
        {
            // ElementAt walks the key collection up to the drawn index, so each draw costs time
            // linear in the table size.
            int nRandomIndex = UnityEngine.Random.Range(0, CCharTables.dicCInfoTableCharItem.Count);
            cItem = CCharTables.dicCInfoTableCharItem[CCharTables.dicCInfoTableCharItem.Keys.ElementAt(nRandomIndex)];

            if (cItem.eGender == _comp.eGender)
            {
                int[] nArrEquipParts = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)cItem.eType];
                int i = 0;
                for (i = 0; i < nArrEquipParts.Length; i++)
                {
                    if (nArrEquipParts[i] == (int)p_eParts)
                    {
                        bIsRePick = false;
                    }
                }

                // The for loop above never breaks, so i always equals the array length here. Every
                // gender-matching draw increments the counter, whether it matched the slot or not,
                // and a draw that brings the count to 501 returns the empty item. Draws of the
                // other gender skip this block and are not counted.
                if (i == nArrEquipParts.Length)
                {
                    nRePickCnt++;
                    if (nRePickCnt > 500)
                    {
                        Debug.LogWarning("Loop 500 한계! 랜덤찾기 실패! 파츠번호: " + p_eParts);
                        cItem = new CInfoTableCharItem();
                        bIsRePick = false;
                        break;
                    }
                    else
                    {
                        // For any counted draw up to 500 this re-tests the while condition: a
                        // matching draw has cleared bIsRePick and ends the loop with that item,
                        // and any other draw leads to a new pick.
                        continue;
                    }
                }
            }
        }

        return cItem;
    }


    /// <summary>
    /// Unequips the item in p_eParts from every slot it occupies. An item spanning several slots is
    /// stored under the same nId in each, so every slot with that id is cleared and its instance
    /// destroyed. Returns the item's table info, or null when the slot was already empty.
    /// </summary>
    public CInfoTableCharItem Delete_Parts(ECharItemParts p_eParts)
    {
        bool bEquiped = false;
        CInfoTableCharItem delTable = null;

        if (_listCCharItem[(int)p_eParts] != null)
        {
            int nId = _listCCharItem[(int)p_eParts].info.nId;

            for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
            {
                if (_listCCharItem[i] != null && _listCCharItem[i].info.nId == nId)
                {
                    // CreateParts instantiates only in the first slot of a multi-slot item, so the
                    // other slots may have no GameObject to destroy.
                    if (_listCCharItem[i].go) Destroy(_listCCharItem[i].go);

                    delTable = _listCCharItem[i].info;
                    _listCCharItem[i] = null;
                    bEquiped = true;
                }
            }
        }
        
        if (bEquiped) return delTable;
        else return null;
    }

    /// <summary>
    /// Overwrites the slot with a new CCharItem holding p_CharItem; it neither destroys an earlier
    /// instance nor builds a new one, which CreateParts does.
    /// </summary>
    public void InsertPartsInfo(ECharItemParts p_eParts, CInfoTableCharItem p_CharItem)
    {
        _listCCharItem[(int)p_eParts] = new CCharItem();
        _listCCharItem[(int)p_eParts].info = p_CharItem;
    }

    // 파츠가 비었을때 기본파츠를 채워준다.
    public void Fill_EssentialParts()
    {
        // For each essential slot left null, a gender-specific default item from the table is
        // inserted and built at once. The switch is keyed on the loop position i cast to
        // ECharItemParts, and a position matching none of the listed cases only logs a warning.
        for(int i=0;i<CCharPartsInfo.ESSENTIAL_PARTS.Length; i++)
        {
            if (_listCCharItem[CCharPartsInfo.ESSENTIAL_PARTS[i]] == null)
            {
                // The placeholder makes the slot non-null before InsertPartsInfo overwrites it
                // with the chosen item; if the gender is neither MALE nor FEMALE, the placeholder
                // stays with no item info.
                _listCCharItem[CCharPartsInfo.ESSENTIAL_PARTS[i]] = new CCharItem();

                if (_comp.eGender == ECharGender.MALE)
                {
                    switch ((ECharItemParts)i)
                    {
                        case ECharItemParts.FACE:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[133003]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.HAIRCOLOR:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[134001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.UPUN:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[135001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.LOUN:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[136001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.HAIR:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[107003]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.UPPER:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[128017]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.LOWER:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[125007]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.GLOVES:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[106001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.SHOES:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[130021]);
                            CreateParts((ECharItemParts)i);
                            break;

                        default:
                            Debug.LogWarning("엣센셜 파츠가 아님!");
                            break;
                    }
                }


                // The ids in both switches are fixed default items and must exist as keys in
                // dicCInfoTableCharItem.
                if (_comp.eGender == ECharGender.FEMALE)
                {
                    switch ((ECharItemParts)i)
                    {
                        case ECharItemParts.FACE:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[233001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.HAIRCOLOR:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[234001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.UPUN:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[235001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.LOUN:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[236001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.HAIR:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[207009]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.UPPER:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[228019]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.LOWER:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[224003]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.GLOVES:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[206001]);
                            CreateParts((ECharItemParts)i);
                            break;
                        case ECharItemParts.SHOES:
                            InsertPartsInfo((ECharItemParts)i, CCharTables.dicCInfoTableCharItem[230014]);
                            CreateParts((ECharItemParts)i);
                            break;

                        default:
                            Debug.LogWarning("엣센셜 파츠가 아님!");
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the shoe offset from any part carrying EachParts_Heel and raises the character root by
    /// it. The scan covers slot indices 0 up to the number of essential parts; if several parts
    /// have the component, the last one scanned wins.
    /// </summary>
    public void HeelHeight()
    {
        bool bIsHeeledShoes = false;
        for (int i = 0; i < CCharPartsInfo.ESSENTIAL_PARTS.Length; i++)
        {
            if (_listCCharItem[i].go && _listCCharItem[i].go.GetComponent<EachParts_Heel>() )
            {
                EachParts_Heel compHeel = _listCCharItem[i].go.GetComponent<EachParts_Heel>();
                _comp.GetCEachCharacter.fShoesOffset = compHeel.HeelHeight;
                bIsHeeledShoes = true;
            }
        }

        // Resetting to 0 matters because the offset lives on CEachCharacter and would otherwise
        // keep an earlier heel after the shoes change. Example: fGroundHeight 0.1 with a heel of
        // 0.05 puts the root at ZERO_Y + 0.15, and without heels at ZERO_Y + 0.1.
        if ( ! bIsHeeledShoes)
        {
            _comp.GetCEachCharacter.fShoesOffset = 0f;
        }

        // 땅에서 1센치 위에 배치
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, 
                                                    CCharINI.ZERO_Y + _comp.fGroundHeight + _comp.GetCEachCharacter.fShoesOffset,
                                                    gameObject.transform.position.z);  
    }


	// 장착된 파츠들을 인스턴스화 해서 셋
    public void CreateParts(ECharItemParts p_eParts)
    {
        // Builds what one slot needs: prefab slots get an instance parented to the character at
        // zero local position and rotation, while HAIRCOLOR, UPUN and LOUN only load data into
        // fields. An empty slot does nothing, and a prefab slot whose go is already set is not
        // loaded again, which keeps the repeated calls from Fill_EssentialParts and Init from
        // duplicating instances.
        if (_listCCharItem[(int)p_eParts] != null)
        {
            switch (p_eParts)
            {
                case ECharItemParts.FACE:
                case ECharItemParts.HAIR:
                case ECharItemParts.UPPER:
                case ECharItemParts.LOWER:
                case ECharItemParts.GLOVES:
                case ECharItemParts.SHOES:
                case ECharItemParts.OUTER:
                case ECharItemParts.HAT:
                case ECharItemParts.HANDITEM:
                case ECharItemParts.BACK:
                case ECharItemParts.FACEACC:
                case ECharItemParts.HAIRACC:
                case ECharItemParts.NECKLACE:
                case ECharItemParts.BRACELET:
                case ECharItemParts.RING:
                case ECharItemParts.EARRING:

                    // CHARITEM_MULTIPARTS lists the slots an item type occupies. When it lists
                    // more than one, only the first listed slot instantiates the prefab: with an
                    // array of {3, 4}, slot 3 builds the instance and slot 4 returns, leaving its
                    // go unset.
                    int[] nArr = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)_listCCharItem[(int)p_eParts].info.eType];

                    if (nArr.Length > 1)
                    {
                        if ((int)p_eParts != nArr[0])
                        {
                            return;
                        }
                    }
                    if (!_listCCharItem[(int)p_eParts].go)
                    {
                        // The path is strResourcePath + strResourceName + "_Prefab" inside a
                        // Resources folder. A failed load only logs an error and leaves go unset,
                        // so the later passes, which test go, skip the slot.
                        UnityEngine.Object go = Resources.Load(_listCCharItem[(int)p_eParts].info.strResourcePath + _listCCharItem[(int)p_eParts].info.strResourceName + "_Prefab");
                        if (go)
                        {
                            GameObject goParts = (GameObject)Instantiate(go);
                            goParts.transform.parent = this.gameObject.transform;
                            goParts.transform.localPosition = new Vector3(0, 0, 0);
                            goParts.transform.localRotation = Quaternion.Euler(0, 0, 0);
                            _listCCharItem[(int)p_eParts].go = goParts;
                            SkinnedMeshRenderer[] arr = goParts.GetComponentsInChildren<SkinnedMeshRenderer>();
                            foreach (SkinnedMeshRenderer s in arr)
                            {
                                s.gameObject.layer = LayerMask.NameToLayer("CharPartsLayer");
                                // updateWhenOffscreen recomputes the skinned bounds every frame,
                                // so a part is not culled by stale bounds when animation moves it
                                // outside them.
                                s.updateWhenOffscreen = true;
                            }

                            foreach (MeshRenderer m in goParts.GetComponentsInChildren<MeshRenderer>())
                            {
                                // Plain MeshRenderers in the prefab are hidden; RefineParts later
                                // destroys one of them in every part except the face.
                                m.enabled = false;
                            }

                            // The prefab root must carry a legacy Animation component;
                            // AlwaysAnimate keeps it animating while offscreen, matching the
                            // skinned renderers above.
                            _listCCharItem[(int)p_eParts].go.animation.cullingType = AnimationCullingType.AlwaysAnimate;
                        }
                        else
                        {
                            Debug.LogError("오브젝트 못가져옴 :" + _listCCharItem[(int)p_eParts].info.strResourceName);
                        }
                    }
                    break;

                case ECharItemParts.HAIRCOLOR:
                    // The text asset holds the hair colour as comma-separated numbers; for example
                    // "0.5,0.3,0.2" gives entries 0.5, 0.3 and 0.2, read as red, green and blue in
                    // SetUnderwear_SetHaircolor.
                    UnityEngine.Object gotext = Resources.Load(_listCCharItem[(int)p_eParts].info.strResourcePath + _listCCharItem[(int)p_eParts].info.strResourceName + "_Text");
                    TextAsset textAsset = (TextAsset)gotext;
                    _strArrHaircolorData = textAsset.text.Split(',');
                    break;

                case ECharItemParts.UPUN:
                    _matUpun = (Material)Resources.Load(_listCCharItem[(int)p_eParts].info.strResourcePath + _listCCharItem[(int)p_eParts].info.strResourceName + "_Mat");
                    break;

                case ECharItemParts.LOUN:
                    _matLoun = (Material)Resources.Load(_listCCharItem[(int)p_eParts].info.strResourcePath + _listCCharItem[(int)p_eParts].info.strResourceName + "_Mat");
                    break;

                default:
                    Debug.LogError("정해지지 않은 캐릭터 파츠!!" + _listCCharItem[(int)p_eParts].info.strResourceName);
                    break;
            }
        }
    }


    // 언더웨어 재질 넣어주기!
    public void SetUnderwear_SetHaircolor()
    {
        // For the clothing and hair slots, EachParts gives material indices on the part's first
        // Renderer. haircolorMatID is tinted with the parsed hair colour, and upunMatID and
        // lounMatID are replaced by the loaded underwear materials; -1 means the part has no such
        // material.
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if (i == (int)ECharItemParts.UPPER || i == (int)ECharItemParts.LOWER || i == (int)ECharItemParts.GLOVES || i == (int)ECharItemParts.SHOES || i == (int)ECharItemParts.HAIR)
            {
                if (_listCCharItem[i].go)
                {
                    if (_listCCharItem[i].go.GetComponent<EachParts>())
                    {
                        EachParts compParts = _listCCharItem[i].go.GetComponent<EachParts>();

                        int nHaircolor = compParts.haircolorMatID;
                        int nUpun = compParts.upunMatID;
                        int nLoun = compParts.lounMatID;

						if (nHaircolor > -1)
						{
							// Renderer.materials returns a new array, so edits to its entries only
							// take effect once the array is assigned back; each block reads, edits
							// and writes it again, so the edits of earlier blocks are kept.
							Material[] mat = _listCCharItem[i].go.GetComponentInChildren<Renderer>().materials;
							// Entries 0 to 2 must exist, so the hair colour text needs at least
							// three values.
							mat[nHaircolor].color = new Color(System.Convert.ToSingle(_strArrHaircolorData[0]), System.Convert.ToSingle(_strArrHaircolorData[1]), System.Convert.ToSingle(_strArrHaircolorData[2]));
							_listCCharItem[i].go.GetComponentInChildren<Renderer>().materials = mat;
						}

						if (nUpun > -1)
						{
							Material[] mat = _listCCharItem[i].go.GetComponentInChildren<Renderer>().materials;
							mat[nUpun] = _matUpun;
							_listCCharItem[i].go.GetComponentInChildren<Renderer>().materials = mat;
						}

						if (nLoun > -1)
						{
							Material[] mat = _listCCharItem[i].go.GetComponentInChildren<Renderer>().materials;
							mat[nLoun] = _matLoun;
							_listCCharItem[i].go.GetComponentInChildren<Renderer>().materials = mat;
						}
                    }
                    else
                    {
                        Debug.LogWarning(_listCCharItem[i].info.strName + " 파츠안에 언더웨어 스크립트가 없음");
                    }
                }
            }
        }
    }

    // 파츠 조립
    public void RefineParts()
    {
        // Makes the instantiated parts act as one character: it activates them, shares the face
        // part's skeleton, removes extra static meshes, then picks which of a part's two skinned
        // meshes is shown. Slot 0 must hold an instantiated part with a SkinnedMeshRenderer, since
        // its bones are taken without a check.
        Transform[] arrBoneObj;
        
        // 헤어컬러, 언더웨어 제외한 모든 파츠 액티브 On
        for(int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if(i == (int)ECharItemParts.HAIRCOLOR || i == (int)ECharItemParts.UPUN || i == (int)ECharItemParts.LOUN)
                continue;
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;
            
            _listCCharItem[i].go.SetActiveRecursively(true);
        }

        // 얼굴(0) bone얻어오기
        SkinnedMeshRenderer skinnedMeshRendererOrigin = _listCCharItem[0].go.GetComponentInChildren<SkinnedMeshRenderer>();
        // Every part's SkinnedMeshRenderer gets this same bones array, so all parts deform with
        // the face part's skeleton; each part's mesh must be weighted to bones in the same order
        // as the face mesh.
        arrBoneObj = skinnedMeshRendererOrigin.bones;

        // 헤어컬러, 언더웨어 제외한 모든 파츠 얼굴(0)뼈에 종속시키기
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if(i == (int)ECharItemParts.HAIRCOLOR || i == (int)ECharItemParts.UPUN || i == (int)ECharItemParts.LOUN)
                continue;
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;
            SkinnedMeshRenderer[] arrSkinnedMeshRenderer = _listCCharItem[i].go.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer skinnedMeshRenderer in arrSkinnedMeshRenderer)
            {
                skinnedMeshRenderer.bones = arrBoneObj;
            }

            // Mesh 랜더러 파츠아닌거 다 지워주기
            if ((int)ECharItemParts.FACE != i)
            {
                // Only the first MeshRenderer found in each non-face part is removed, along with
                // its GameObject and that object's children.
                MeshRenderer meshRenderer = _listCCharItem[i].go.GetComponentInChildren<MeshRenderer>();
                if (meshRenderer != null)
                    Destroy(meshRenderer.gameObject);
            }
        }



        // 학교 & 인간미궁 파츠 조립
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if(i == (int)ECharItemParts.HAIRCOLOR || i == (int)ECharItemParts.UPUN || i == (int)ECharItemParts.LOUN)
                continue;
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;
            // EachParts_Compress lists other slots, in compressPartsID, whose parts carry a second
            // skinned mesh variant. For each listed part with more than one active
            // SkinnedMeshRenderer, the first is hidden and the second shown. Each listed slot must
            // hold an instantiated part.
            if (_listCCharItem[i].go.GetComponent<EachParts_Compress>())
            {
                EachParts_Compress compCompress = _listCCharItem[i].go.GetComponent<EachParts_Compress>();

                int[] nArrCompress = compCompress.compressPartsID;

                // 조립될 파츠 처리
                if (nArrCompress.Length > 0)
                {
                    foreach (int index in nArrCompress)
                    {
                        Component[] comp = _listCCharItem[index].go.GetComponentsInChildren<SkinnedMeshRenderer>();
                        if (comp.Length != 1)
                        {
                            comp[0].gameObject.active = false;
                            comp[1].gameObject.active = true;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }


        // Parts with two active skinned meshes default to showing the first.
        // GetComponentsInChildren skips inactive objects, so a part switched by the compress pass
        // keeps its second variant: with [0] hidden and [1] shown, the array here has length 1 and
        // the loop continues.
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if(i == (int)ECharItemParts.HAIRCOLOR || i == (int)ECharItemParts.UPUN || i == (int)ECharItemParts.LOUN)
                continue;
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;

            SkinnedMeshRenderer[] arrSMR = _listCCharItem[i].go.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (arrSMR.Length > 1 && i != (int)ECharItemParts.FACE)
            {
                arrSMR[0].gameObject.active = true;
                arrSMR[1].gameObject.active = false;
            }
            else
            {
                continue;
            }
        }
    }



    /// <summary>
    /// Applies outline thickness 0.005 to every instantiated part; the face gets the thinner face
    /// value, and HAIRCOLOR, UPUN and LOUN are skipped.
    /// </summary>
    public void SetCharacterOutline()
    {
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;

			if (i == (int)ECharItemParts.FACE)
			{
				Set_Outline_OneGameObject(_listCCharItem[i].go, true, 0.005f);
			}
			else
			{
				if (i == (int)ECharItemParts.HAIRCOLOR ||
					i == (int)ECharItemParts.UPUN ||
					i == (int)ECharItemParts.LOUN)
				{
					continue;
				}
				else
				{
					Set_Outline_OneGameObject(_listCCharItem[i].go, false, 0.005f);
				}
			}
        }
    }

    void Set_Outline_OneGameObject(GameObject p_goParts, bool p_bIsFace, float fOutlineThickness)
    {
        // Face and underwear materials use 70% of the given thickness: 0.005 × 0.7 = 0.0035.
        float fFaceOutlineThickness = fOutlineThickness * 0.7f;

        Component[] skinmeshComp = p_goParts.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer comp in skinmeshComp)
        {
            // With several materials, the thickness is set on each one, then the materials at the
            // EachParts underwear indices are lowered to the face value.
            if(comp.renderer.materials.Length > 1)
            {
                for (int i = 0; i < comp.renderer.materials.Length; i++)
                {
					if (p_bIsFace)
					{
						comp.renderer.materials[i].SetFloat("_Outline", fFaceOutlineThickness);
					}
					else
					{
						comp.renderer.materials[i].SetFloat("_Outline", fOutlineThickness);
					}
                }

                if (p_goParts.GetComponent<EachParts>() != null)
                {
                    int nUpun = p_goParts.GetComponent<EachParts>().upunMatID;
                    if (nUpun != -1)
                    {
                        comp.renderer.materials[nUpun].SetFloat("_Outline", fFaceOutlineThickness);
                    }

                    int nLoun = p_goParts.GetComponent<EachParts>().lounMatID;
                    if (nLoun != -1)
                    {
                        comp.renderer.materials[nLoun].SetFloat("_Outline", fFaceOutlineThickness);
                    }
                }
            }
            else
            {
                // With a single material, a part whose EachParts has any underwear index set gets
                // the face thickness on that one material, overriding the value just written.
                if (p_bIsFace)
                {
                    comp.renderer.material.SetFloat("_Outline", fFaceOutlineThickness);
                }
                else
                {
                    comp.renderer.material.SetFloat("_Outline", fOutlineThickness);
                }

                if (p_goParts.GetComponent<EachParts>() != null)
                {
                    int nUpun = p_goParts.GetComponent<EachParts>().upunMatID;
                    if (nUpun != -1)
                    {
                        comp.renderer.material.SetFloat("_Outline", fFaceOutlineThickness);
                    }

                    int nLoun = p_goParts.GetComponent<EachParts>().lounMatID;
                    if (nLoun != -1)
                    {
                        comp.renderer.material.SetFloat("_Outline", fFaceOutlineThickness);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Swaps shaders on every instantiated part: each material of each SkinnedMeshRenderer that
    /// uses p_Source gets p_Target, and the other materials are left as they are.
    /// </summary>
    public void Set_Shader(Shader p_Source, Shader p_Target)
    {
        for (int i = 0; i < (int)ECharItemParts.MultiMAX; i++)
        {
            if (_listCCharItem[i] == null)
                continue;
            if (!_listCCharItem[i].go)
                continue;

            Change_Shader_OneGameObject(_listCCharItem[i].go, p_Source, p_Target);
        }
    }

    void Change_Shader_OneGameObject(GameObject p_goParts, Shader p_Source, Shader p_Target)
    {
        Component[] skinmeshComp = p_goParts.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer comp in skinmeshComp)
        {
            // Renderer.materials gives the renderer's own material instances, so the change
            // affects this character only, not the shared material asset.
            foreach (Material mat in comp.renderer.materials)
            {
                if(mat.shader.Equals(p_Source))
                {
                    mat.shader = p_Target;
                }
            }
        }
    }
}
