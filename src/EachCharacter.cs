/*
 * Builds one character and drives it in a Unity scene. Init takes the character's data and places
 * each equipped inventory item into one slot per part. It then adds the Creator, Face, Collider,
 * Animation and Effect components in that order and sets the character on the ground. Most public
 * methods pass straight through to one of those components, so they are only usable after Init has
 * run. Part changes go through Change_Parts or Delete_Parts. Both end in Rearrange_Character,
 * which refills essential parts, looks the bones up again from slot 0 and rebuilds the face,
 * outline and animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class EachCharacter : MonoBehaviour {
    #region Fields
    public bool nLookAtScreenClickPoint = true;
    public ECharState eCharState;
    /// <summary>
    /// Backing field for CharLookAtState.
    /// </summary>
    private ECharLookAtState _eCharLookAtState;
    public ECharGender eGender;
    public bool bCharacterController;
    public GameObject goShadow;
    public GameObject goCollider;
    /// <summary>
    /// Character data given to Init. It is read again later for the rotation and the shoe offset
    /// used in the Y position.
    /// </summary>
    private CEachCharacter _cEachCharacter;
    private EachCharacter_Creator _compEachCharacter_Creator;
    private EachCharacter_Face _compEachCharacter_Face;
    private EachCharacter_Animation _compEachCharacter_Animation;
    private EachCharacter_Collider _compEachCharacter_Collider;
    private EachCharacter_Effect _compEachCharacter_Effect;
    public CharacterController compCharacterController;
    /// <summary>
    /// Holds one entry per ECharItemParts slot below SIZE, indexed by the slot's enum value, and
    /// starts empty until Init adds a null for each slot. The item in slot 0 supplies the
    /// GameObject used for bone lookups and for the Face component.
    /// </summary>
    private List<CCharItem> _listCCharItem = new List<CCharItem>();
    private Transform _trBone_head;
    private Transform _trBone_fst;
    /// <summary>
    /// Added to CCharINI.ZERO_Y and the shoe offset to give the character's Y position in Init and
    /// Set_CharPosition.
    /// </summary>
    public float fGroundHeight;

    #endregion Fields

    #region Properties
    /// <summary>
    /// The Face component is told only when the value actually changes, but the new value is stored
    /// either way. Because the Face component is used here, the setter needs Init to have run
    /// first.
    /// </summary>
    public ECharLookAtState CharLookAtState {
        set {
            if (value != _eCharLookAtState)
                _compEachCharacter_Face.Set_LookAt(value);

            _eCharLookAtState = value;
        }
        get {
            return _eCharLookAtState;
        }
    }
    public CEachCharacter GetCEachCharacter {
        get {
            return _cEachCharacter;
        }
    }
    public List<CCharItem> ListCCharItem {
        get {
            return _listCCharItem;
        }
    }
    public Transform Bone_head {
        get {
            return _trBone_head;
        }
    }
    public Transform Bone_fst {
        get {
            return _trBone_fst;
        }
    }
    #endregion Properties

    // Awake MonoBehaviour
    private void Awake() {
        // Keeps this character alive when a new scene loads, so its parts and components persist
        // with it.
        DontDestroyOnLoad(this);
    }

    public void Set_ExternalCharItem(CCharItem p_CCharItem) {
        // Overwrites the EXTERNAL slot without rebuilding the character. Before Init fills the
        // list, the index is out of range.
        _listCCharItem[(int)ECharItemParts.EXTERNAL] = p_CCharItem;
    }

    /// <summary>
    /// Init
    /// </summary>
    /// <param name="p_classEachCharacter"></param>
    public void Init(CEachCharacter p_classEachCharacter) {
        _cEachCharacter = p_classEachCharacter;

        eGender = p_classEachCharacter.eGender;

        // Only equipped inventory entries are turned into CCharItem objects. Each gets its info
        // from the table keyed by product.nInfoId, and the dictionary lookup throws if that id is
        // missing.
        List<CCharItem> list_my_item_info = new List<CCharItem>();
        foreach (CMyCharItem charItem in _cEachCharacter.listInvenCMyCharItem) {
            if (charItem.Equiped == true) {
                CCharItem item = new CCharItem();
                item.info = CCharTables.dicCInfoTableCharItem[charItem.product.nInfoId];
                list_my_item_info.Add(item);
            }
        }

        // Adds a null for every slot, so the list length ends at SIZE, then looks for an equipped
        // item to fill the slot. An item can cover several slots, listed in CHARITEM_MULTIPARTS
        // for its type.
        for (int int_parts_count = 0; int_parts_count <(int)ECharItemParts.SIZE; int_parts_count++) {
            _listCCharItem.Add(null);

            // Items are tried in inventory order, and the first item that lists this slot keeps
            // it. Example: A covers {2} and B covers {2,3}. At slot 2, A is placed and B is
            // skipped with a warning. At slot 3, A does not list 3, so B fills it, leaving B in
            // slot 3 only.
            foreach (CCharItem item in list_my_item_info) {
                bool bSkip = false;

                int[] temp_array = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)item.info.eType];

                for (int temp_array_count = 0; temp_array_count < temp_array.Length; temp_array_count++) {
                    // A slot is in conflict only when this item lists it and an earlier item has
                    // already filled it.
                    if (int_parts_count == temp_array[temp_array_count] && _listCCharItem[int_parts_count] != null) {
                        bSkip = true;
                        Debug.LogWarning("---=## 파츠 중복착용 ##=--- " + _listCCharItem[int_parts_count].info.strName + "<" + item.info.strName);
                        break;
                    }
                }
                if (bSkip == false) {
                    // Writes the item only into the current slot. The other slots it covers are
                    // handled in their own passes of the outer loop.
                    for (int temp_array_count = 0; temp_array_count < temp_array.Length; temp_array_count++) {
                        if (int_parts_count == temp_array[temp_array_count])
                            _listCCharItem[int_parts_count] = item;
                    }
                }
            }
        }

        // creater component
        AddComponent_EachCharacter_Creator();

        // These lookups run after the Creator component is added and read slot 0's GameObject, so
        // slot 0 must hold an item with a GameObject by now. Transform.Find returns null if the
        // bone path is absent.
        _trBone_head = _listCCharItem[0].go.transform.Find("fst_root/fst/fst_pelvis/fst_spine/fst_spine1/fst_spine2/fst_spine3/fst_neck/fst_neck1/fst_head");
        _trBone_fst = _listCCharItem[0].go.transform.Find("fst_root/fst");

        // The Face component comes before Collider, Animation and Effect. CharLookAtState, Blink
        // and the emotion calls all depend on it.
        AddComponent_EachCharacter_Face();

        AddComponent_EachCharacter_Collider();

        AddComponent_EachCharacter_Animation();

        AddComponent_EachCharacter_Effect();

        // The stored position's Y is ignored. Example: ZERO_Y 0, fGroundHeight 1.5 and
        // fShoesOffset 0.05 place the character at Y 1.55. Set_GroundHeight must be called before
        // Init to change this first placement.
        transform.position = new Vector3(GetCEachCharacter.v3Position.x, CCharINI.ZERO_Y + fGroundHeight + _cEachCharacter.fShoesOffset, GetCEachCharacter.v3Position.z);
        transform.rotation = GetCEachCharacter.qRotation;
        // The state becomes NORMAL only once every component has been added and initialised.
        eCharState = ECharState.NORMAL;
    }
    

    /// <summary>
    /// Create Component - EachCharacter_Effect
    /// </summary>
    private void AddComponent_EachCharacter_Effect() {
        // Init is called right after AddComponent, before any Create_Effect or Destroy_Effect call
        // reaches the component.
        _compEachCharacter_Effect = gameObject.AddComponent<EachCharacter_Effect>();
        _compEachCharacter_Effect.Init();
    }

    /// <summary>
    /// Create Component - EachCharacter_Creator   
    /// </summary>
    private void AddComponent_EachCharacter_Creator() {
        // Creator is added first because part creation, the random choice of parts and all part
        // changes go through it.
        _compEachCharacter_Creator = gameObject.AddComponent<EachCharacter_Creator>();
        _compEachCharacter_Creator.Init();
    }

    /// <summary>
    /// Create Component - EachCharacter_Face
    /// </summary>
    public void AddComponent_EachCharacter_Face() {
        // Face lives on slot 0's GameObject, not on this one. If it is already there it is reused,
        // so the call from Rearrange_Character adds no second copy, and its Init runs only when
        // the component was just added.
        _compEachCharacter_Face = _listCCharItem[0].go.GetComponent<EachCharacter_Face>();

        if (_compEachCharacter_Face == null) {
            _compEachCharacter_Face = _listCCharItem[0].go.AddComponent<EachCharacter_Face>();
            _compEachCharacter_Face.Init();

        }
    }

    /// <summary>
    /// Create Component - EachCharacter_Collider
    /// </summary>
    private void AddComponent_EachCharacter_Collider() {
        // Set_CharacterController and Set_CharacterColliderPosition forward to this component.
        _compEachCharacter_Collider = gameObject.AddComponent<EachCharacter_Collider>();
        _compEachCharacter_Collider.Init();
    }

    /// <summary>
    /// Create Component - EachCharacter_Animation
    /// </summary>
    public void AddComponent_EachCharacter_Animation() {
        // Every animation, look-at and sign call below forwards to this component.
        _compEachCharacter_Animation = gameObject.AddComponent<EachCharacter_Animation>();
        _compEachCharacter_Animation.Init();
    }

    /// <summary>
    /// Create_Effect
    /// </summary>
    /// <param name="p_CA"></param>
    public void Create_Effect(CInfoTableCharAni p_CA) {
        _compEachCharacter_Effect.Create_Effect(p_CA);
    }

    /// <summary>
    /// Destroy_Effect
    /// </summary>
    public void Destroy_Effect() {
        _compEachCharacter_Effect.Destroy_Effect();
    }

    /// <summary>
    /// Add_AllAni_OneGameObject
    /// </summary>
    /// <param name="p_eCharItemParts"></param>
    public void Add_AllAni_OneGameObject(ECharItemParts p_eCharItemParts) {
        _compEachCharacter_Animation.Add_AllAni_OneGameObject(p_eCharItemParts);
    }

    /// <summary>
    /// Set CharacterController(bool)
    /// </summary>
    /// <param name="p_nOnOff"></param>
    public void Set_CharacterController(bool p_nOnOff) {
        // Passes the on/off flag to the Collider component. The public bCharacterController field
        // is not changed here.
        _compEachCharacter_Collider.Set_CharacterController(p_nOnOff);
    }

    /// <summary>
    /// IDLE -> SIGN
    /// </summary>
    public void Sign_Yes(bool p_bOnOff) {
        _compEachCharacter_Animation.Sign_Yes(p_bOnOff);
    }

    /// <summary>
    /// IDLE -> SIGN
    /// </summary>
    public void Sign_No(bool p_bOnOff) {
        _compEachCharacter_Animation.Sign_No(p_bOnOff);
    }

    /// <summary>
    /// AniPlay ANIMATION FSM
    /// </summary>
    /// <param name="p_eAniState"></param>
    public void Play_AniState(ECharAniState p_eAniState, float p_fFadeLength, bool p_bStopBeforePlay) {
        _compEachCharacter_Animation.Play_AniState(p_eAniState, p_fFadeLength, p_bStopBeforePlay);
    }

    /// <summary>
    /// Set_Collider Position
    /// </summary>
    /// <param name="p_v3X"></param>
    /// <param name="p_v3Y"></param>
    /// <param name="p_v3Z"></param>
    public void Set_CharacterColliderPosition(float p_v3X, float p_v3Y, float p_v3Z) {
        _compEachCharacter_Collider.Set_CharacterColliderPosition(p_v3X, p_v3Y, p_v3Z);
    }

    /// <summary>
    /// Blink(On/Off)
    /// </summary>
    /// <param name="p_bOnOff"></param>
    public void Blink(bool p_bOnOff) {
        // Sets a property on the Face component rather than calling a method, so the effect
        // depends on that component's setter.
        _compEachCharacter_Face.BlinkMode = p_bOnOff;
    }

    /// <summary>
    /// Change_OriginalEmotionMode (보존형)
    /// </summary>
    /// <param name="p_eFaceEmotion"></param>
    public void Change_OriginalEmotionMode(EFaceEmotion p_eFaceEmotion) {
        _compEachCharacter_Face.Change_OriginalEmotionMode(p_eFaceEmotion);
    }

    /// <summary>
    /// Change_InstantEmotionMode (보존안함)
    /// </summary>
    /// <param name="p_eFaceEmotion"></param>
    public void Change_InstantEmotionMode(EFaceEmotion p_eFaceEmotion) {
        _compEachCharacter_Face.Change_InstantEmotionMode(p_eFaceEmotion);
    }

    /// <summary>
    /// Revert FaceMaterialtexture 
    /// </summary>
    public void RevertEmotionMode() {
        _compEachCharacter_Face.RevertEmotionMode();
    }

    /// <summary>
    /// Change Face State
    /// </summary>
    /// <param name="p_eFaceState"></param>
    public void Change_FaceState(EFaceState p_eFaceState) {
        _compEachCharacter_Face.Change_FaceState(p_eFaceState);
    }

    /// <summary>
    /// A.I functions (Character Looking at a GameObject)
    /// </summary>
    /// <param name="p_goTarget"></param>
    public void LookAtTarget(GameObject p_goTarget, float p_fTrackingTime) {
        _compEachCharacter_Animation.LookAtTarget(p_goTarget, p_fTrackingTime);
    }

    /// <summary>
    /// Change_Parts (Random)
    /// </summary>
    /// <param name="p_eParts"></param>
    public void ChangePartsRandom(ECharItemParts p_eParts) {
        // The random choice is applied only when its resource path is not empty. Otherwise the
        // current part stays as it is.
        CInfoTableCharItem random_parts_info = _compEachCharacter_Creator.RandomChoiceParts(p_eParts);

        if (random_parts_info.strResourcePath != string.Empty)
            Change_Parts(random_parts_info);
    }

    /// <summary>
    /// Change_Parts
    /// </summary>
    /// <param name="p_CInfoTableCharItem"></param>
    /// <returns>replaced CInfoTableCharItems</returns>
    public List<CInfoTableCharItem> Change_Parts(CInfoTableCharItem p_CInfoTableCharItem) {
        // Collects the items that were removed to make room. The list is empty for null input, for
        // a gender mismatch, or when none of the covered slots held an item.
        List<CInfoTableCharItem> list_changed_item = new List<CInfoTableCharItem>();

        if (p_CInfoTableCharItem == null) {
            Debug.LogWarning("Null Error!");
            return list_changed_item;
        }
        // The item's gender must equal the eGender copied from the character data in Init.
        if (p_CInfoTableCharItem.eGender != eGender) {
            Debug.LogWarning("Gender is not matched!");
            return new List<CInfoTableCharItem>();
        }

        // For each slot the new item covers, the current part is deleted and recorded, then the
        // new info is inserted and created in that slot.
        int[] itemInfoPartsArray = CCharPartsInfo.CHARITEM_MULTIPARTS[(int)p_CInfoTableCharItem.eType];

        for (int int_array_count = 0; int_array_count < itemInfoPartsArray.Length; int_array_count++) {
            CInfoTableCharItem Exchange_item = _compEachCharacter_Creator.Delete_Parts((ECharItemParts)itemInfoPartsArray[int_array_count]);
            if (Exchange_item != null)
                list_changed_item.Add(Exchange_item);

            _compEachCharacter_Creator.InsertPartsInfo((ECharItemParts)itemInfoPartsArray[int_array_count], p_CInfoTableCharItem);
            _compEachCharacter_Creator.CreateParts((ECharItemParts)itemInfoPartsArray[int_array_count]);
        }

        // Rearranges once, after every covered slot has been replaced.
        Rearrange_Character();

        return list_changed_item;
    }

    /// <summary>
    /// Rearrange_Character
    /// </summary>
    public void Rearrange_Character() {
        // Essential parts are filled before the bone lookups that read slot 0. Then parts are
        // refined, underwear and hair colour are set, Face is fetched or added, the outline and
        // animations are rebuilt, look-at is cleared, the current animation is replayed, and heel
        // height is applied last.
        _compEachCharacter_Creator.Fill_EssentialParts();

        _trBone_head = _listCCharItem[0].go.transform.Find("fst_root/fst/fst_pelvis/fst_spine/fst_spine1/fst_spine2/fst_spine3/fst_neck/fst_neck1/fst_head");
        _trBone_fst = _listCCharItem[0].go.transform.Find("fst_root/fst");
        _compEachCharacter_Creator.RefineParts();
        _compEachCharacter_Creator.SetUnderwear_SetHaircolor();
        AddComponent_EachCharacter_Face();
        _compEachCharacter_Creator.SetCharacterOutline();
        _compEachCharacter_Animation.Add_AllAni();
        // A null target with zero tracking time clears any look-at target left over from before
        // the rebuild.
        _compEachCharacter_Animation.LookAtTarget(null, 0);
        _compEachCharacter_Animation.Replay_CurrentAni();
        _compEachCharacter_Creator.HeelHeight();
    }

    /// <summary>
    /// Delete_Parts
    /// </summary>
    /// <param name="p_eParts"></param>
    /// <returns></returns>
    public CInfoTableCharItem Delete_Parts(ECharItemParts p_eParts) {
        // Deleting a single part also triggers a full rearrange. The returned info comes straight
        // from the Creator.
        CInfoTableCharItem deleted_parts = _compEachCharacter_Creator.Delete_Parts(p_eParts);
        Rearrange_Character();

        return deleted_parts;
    }

    /// <summary>
    /// Play TopLayerAnimation
    /// </summary>
    /// <param name="p_strName"></param>
    /// <param name="p_Length"></param>
    /// <param name="p_FadeLength"></param>
    public void Play_TopLayerAni(string p_strName, float p_Length, float p_FadeLength) {
        _compEachCharacter_Animation.Play_TopLayerAni(p_strName, p_Length, p_FadeLength);
    }

    /// <summary>
    /// Play_SpecialAniState
    /// </summary>
    /// <param name="p_strName"></param>
    /// <param name="p_fFadeLength"></param>
    /// <param name="p_bStopBeforePlay"></param>
    public void Play_SpecialAni(string p_strName, float p_fFadeLength, bool p_bStopBeforePlay, bool p_bAutoStop) {
        // Three Play_SpecialAni overloads exist: by name with an auto-stop flag, by table entry,
        // and by name without auto-stop. All three forward to the Animation component.
        _compEachCharacter_Animation.Play_SpecialAni(p_strName, p_fFadeLength, p_bStopBeforePlay, p_bAutoStop);
    }

    /// <summary>
    /// Play_SpecialAniState
    /// </summary>
    /// <param name="p_CInfoTableCharAni"></param>
    /// <param name="p_fFadeLength"></param>
    /// <param name="p_bStopBeforePlay"></param>
    public void Play_SpecialAni(CInfoTableCharAni p_CInfoTableCharAni, float p_fFadeLength, bool p_bStopBeforePlay) {
        _compEachCharacter_Animation.Play_SpecialAni(p_CInfoTableCharAni, p_fFadeLength, p_bStopBeforePlay);
    }

    /// <summary>
    /// Add_SpecialAni
    /// </summary>
    /// <param name="p_CInfoTableCharAni"></param>
    public void Add_SpecialAni(CInfoTableCharAni p_CInfoTableCharAni)
    {
        // Passes the table entry to the Animation component, separate from playing it.
        _compEachCharacter_Animation.Add_SpecialAni(p_CInfoTableCharAni);
    }

    /// <summary>
    /// Play_SpecialAniState
    /// </summary>
    /// <param name="p_strName"></param>
    /// <param name="p_fFadeLength"></param>
    /// <param name="p_bStopBeforePlay"></param>
    public void Play_SpecialAni(string p_strName, float p_fFadeLength, bool p_bStopBeforePlay) {
        _compEachCharacter_Animation.Play_SpecialAni(p_strName, p_fFadeLength, p_bStopBeforePlay);
    }

    /// <summary>
    /// Set_AniSpeed
    /// </summary>
    /// <param name="p_strName"></param>
    /// <param name="p_fSpeed"></param>
    public void Set_AniSpeed(string p_strName, float p_fSpeed) {
        _compEachCharacter_Animation.Set_AniSpeed(p_strName, p_fSpeed);
    }

    /// <summary>
    /// Pause_SpecialAniState
    /// </summary>
    public float Pause_SpecialAni() {
        // Returns the speed the special animation was playing at so the caller can hand it back to
        // Resume_SpecialAni. The face is paused together with the animation.
        float playingSpecialAni_Speed = 0;
        playingSpecialAni_Speed = _compEachCharacter_Animation.Pause_SpecialAni();
        _compEachCharacter_Face.Pause_Face(true);

        return playingSpecialAni_Speed;
    }
    /// <summary>
    /// Resume_SpecialAniState
    /// </summary>
    /// <param name="p_fAniSpeed"></param>
    public void Resume_SpecialAni(float p_fAniSpeed) {
        // Counterpart of Pause_SpecialAni: restores the given speed and unpauses the face.
        _compEachCharacter_Animation.Resume_SpecialAni(p_fAniSpeed);
        _compEachCharacter_Face.Pause_Face(false);
    }
    /// <summary>
    /// Remove_Ani
    /// </summary>
    /// <param name="p_AniName"></param>
    public void Remove_Ani(string p_AniName) {
        _compEachCharacter_Animation.Remove_Ani(p_AniName);
    }

    /// <summary>
    /// Only stores the value and does not move the character. It takes effect on the next Init or
    /// Set_CharPosition.
    /// </summary>
    public void  Set_GroundHeight(float p_fGroundHeight)
    {
        fGroundHeight = p_fGroundHeight;
    }

    public void Set_CharPosition(float p_PosX, float p_PosZ) {
        // The height comes from this instance's fGroundHeight and shoe offset. It is offset by
        // the same 0.01 as in Init.
        transform.position = new Vector3(p_PosX, CCharINI.ZERO_Y + fGroundHeight + _cEachCharacter.fShoesOffset, p_PosZ);
    }

    public void Set_CharRotation(float p_RotY) {
        // Keeps the current X and Z Euler angles and replaces only the yaw.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, p_RotY, transform.eulerAngles.z);
    }

    public void Set_Shader(Shader p_Source, Shader p_Target) {
        // Both shaders are passed to the Creator component unchanged.
        _compEachCharacter_Creator.Set_Shader(p_Source, p_Target);
    }

    public void Set_Quality(eCharacterQuality p_Quality) {
        // Any value other than HIGH selects the light shader. The call goes to CCharacter._CharacterManager
        // and not to this character's Creator.
        if (p_Quality == eCharacterQuality.HIGH) {
            CCharacter._CharacterManager.Set_ShaderHeavy();
        } else {
            CCharacter._CharacterManager.Set_ShaderLight();
        }
    }

    /// <summary>
    /// Set_Quality checks only HIGH, so every other value, including LOW, selects the light shader.
    /// </summary>
    public enum eCharacterQuality {
        HIGH,
        LOW
    }
} // public class EachCharacter : MonoBehaviour {
