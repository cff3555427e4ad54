/*
 * Queues modal popup dialogs and shows them one at a time, and also shows short timed system
 * messages, all through a single PopupManager instance loaded from a Resources prefab on first
 * use. Static Add overloads build items and offset each item's priority by skin type. Play enables
 * the component, and its OnEnable turns off the other enabled UICameras so that only the popup
 * camera can take input. While the component is enabled, Update hands each queued item to
 * PickItem, which opens the item with the smallest priority value and plays its open tweens;
 * ButtonFunction records the chosen button and plays the close tweens, and OnCloseTweenFinished
 * removes the item and sends the button's message. When the queue is empty, the Play callback is
 * sent and the component disables itself, which turns the other cameras back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{

	
	
	/// <summary>
	/// One queued dialog: its skin, sort priority, content and up to two buttons. Each constructor
	/// picks eStyle from the number of buttons and whether the content has an image, and PickItem
	/// later uses eStyle as the index into the skin's panel array.
	/// </summary>
	private class CPopupManagerItem
	{
		public EPopupManagerSkinType eType;
		public int nPriority;
		public CPopupManagerContent Content;
		public CPopupManagerButton ButtonFirst;
		public CPopupManagerButton ButtonSecond;
		public EPopupManagerStyle eStyle;
		
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content)
		{
			this.eType = p_eType;
			this.nPriority = p_nPriority;
			this.Content = p_Content;
			
			// If the message is empty, neither branch matches, so eStyle keeps the enum's default
			// value whether or not there is an image.
			if( Content.strMessage != string.Empty &&Content.texImage == null )
			{
				this.eStyle = EPopupManagerStyle.STYLE1_TITLE_MESSAGE;
			}
			else if( Content.strMessage != string.Empty &&Content.texImage != null )
			{
				this.eStyle = EPopupManagerStyle.STYLE4_TITLE_MESSAGE_IMAGE;
			}
		}
		
		/// <summary>
		/// One-button form: STYLE2 without an image, STYLE5 with one.
		/// </summary>
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
		{
			this.eType = p_eType;
			this.nPriority = p_nPriority;
			this.Content = p_Content;
			this.ButtonFirst = p_Button;
			
			if( Content.strMessage != string.Empty &&Content.texImage == null )
			{
				this.eStyle = EPopupManagerStyle.STYLE2_TITLE_MESSAGE_BUTTON;
			}
			else if( Content.strMessage != string.Empty &&Content.texImage != null )
			{
				this.eStyle = EPopupManagerStyle.STYLE5_TITLE_MESSAGE_IMAGE_BUTTON;
			}
		}
		
		/// <summary>
		/// Two-button form: STYLE3 without an image, STYLE6 with one.
		/// </summary>
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
		{
			this.eType = p_eType;
			this.nPriority = p_nPriority;
			this.Content = p_Content;
			this.ButtonFirst = p_ButtonFirst;
			this.ButtonSecond = p_ButtonSecond;
			
			if( Content.strMessage != string.Empty &&Content.texImage == null )
			{
				this.eStyle = EPopupManagerStyle.STYLE3_TITLE_MESSAGE_BUTTON_BUTTON;
			}
			else if( Content.strMessage != string.Empty && Content.texImage != null )
			{
				this.eStyle = EPopupManagerStyle.STYLE6_TITLE_MESSAGE_IMAGE_BUTTON_BUTTON;
			}
		}
	}
	
	// 상수 정의
	public const string STR_OBJNAME_LABEL_TITLE = "Label_Title";
	/// <summary>
	/// Child object names looked up when a panel is filled. Title and message labels must match
	/// these names exactly, while buttons and textures only need to contain them, so a name such as
	/// Button_First_OK also matches.
	/// </summary>
	public const string STR_OBJNAME_LABEL_MESSAGE = "Label_Message";
	public const string STR_OBJNAME_BUTTON_FIRST = "Button_First";
	public const string STR_OBJNAME_BUTTON_SECOND = "Button_Second";
	public const string STR_OBJNAME_TEXTURE = "Texture";
	
	// 내부 변수
	public GameObject _goUICameraPopupManager;
	public GameObject _goBG;
	/// <summary>
	/// Panels for each skin, indexed by (int)eStyle, so each array needs an entry at every style
	/// position its items use. Each panel needs two TweenPosition, two TweenScale and two
	/// TweenRotation components: the first of each pair opens the panel and the second closes it.
	/// </summary>
	public GameObject[] _goArrUIPanel_NORMAL;
	public GameObject[] _goArrUIPanel_WARNING;
	public GameObject[] _goArrUIPanel_BEAUTIFUL;
	
	public Texture2D _DefaultTexture;	// 텍스처
	public Material _DefaultMaterial; // 목표가 될 머티리얼
	
    private static UICamera _UICameraPopupManager = null;	
	private static PopupManager _compPopupManager = null;	// 하나만 존재할 컴포넌트
	private GameObject _goUIPanel_Opened = null;
	/// <summary>
	/// Static queue shared by all calls. Add appends to it, PickItem sorts it and shows index 0,
	/// and only OnCloseTweenFinished removes an item.
	/// </summary>
	private static List<CPopupManagerItem> _listPopupItem = new List<CPopupManagerItem>();
	/// <summary>
	/// Tweens of the open panel: element 0 plays when the panel opens, element 1 when it closes.
	/// </summary>
	private TweenPosition[] _TweenPosition_Opened = new TweenPosition[2];
	private TweenScale[] _TweenScale_Opened = new TweenScale[2];
	private TweenRotation[] _TweenRotation_Opened = new TweenRotation[2];
	/// <summary>
	/// Set to true only by PickItem, and cleared by OnEnable, OnDisable and OnCloseTweenFinished;
	/// while it is true, Update picks no new item.
	/// </summary>
	private static bool _bShowNow = false; // 현재 팝업창이 열려있는지 상태를 체크	
	
	public static bool IsShowNow
	{
		get {return _bShowNow;}
	}


    /// <summary>
    /// Message to send after the current dialog's close animation. PickItem clears it, and
    /// ButtonFunction fills it from the pressed button.
    /// </summary>
    private static GameObject _goButtonTarget = null;
    private static string _strButtonFunction = string.Empty;
    private static object _objButtonParam = null;

    /// <summary>
    /// Message sent once the queue runs empty; the Play overload without arguments clears it.
    /// </summary>
    private static GameObject _goCallBack = null;
    private static string _strCallBack = null;

    /// <summary>
    /// UICameras that OnEnable turned off and that OnDisable turns back on.
    /// </summary>
    private List<UICamera> _listUICameraEnabled = new List<UICamera>();

	#region 싱글톤
	public static PopupManager cPopupManager
	{
		get
		{							
			return _compPopupManager;
		}
	}
	#endregion
	
    #region unity_method

    /// <summary>
    /// The setup checks run before _compPopupManager is set, so if the popup camera is missing the
    /// method returns early and this instance never becomes the singleton.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

		if( _goArrUIPanel_NORMAL.Length == 0)
		{
			Debug.LogError("PopupManager : There must be PopupManager's UIPanels");
		}
		
		if(!_goUICameraPopupManager)
		{
			Debug.LogError("PopupManager : There must be a PopupManager's UICamera");
			return;
		}
        _UICameraPopupManager = _goUICameraPopupManager.GetComponent<UICamera>();
        if (!_UICameraPopupManager)
		{
			Debug.LogError("PopupManager : There must be a PopupManager's UICamera");
			return;
		}
		
		_compPopupManager = this;
		
		// Awake runs inside Init's Instantiate call, before AddClass appends the item that caused
		// the load, so this clear does not drop that item.
		_listPopupItem.Clear();
		
		foreach(GameObject goUIPanel in _goArrUIPanel_NORMAL)
		{
			if( goUIPanel )
			{
				goUIPanel.SetActiveRecursively(false);
			}
		}
        // Everything popup-related starts hidden and without input; OnEnable shows the camera and
        // background when Play runs.
        _UICameraPopupManager.enabled = false;
        _goUICameraPopupManager.camera.enabled = false;
        _goUICameraPopupManager.active = false;
        _goBG.SetActiveRecursively(false);
		
        _goSysMsgMother.SetActiveRecursively(false);
    }


    /// <summary>
    /// Records and turns off the other enabled UICameras so that they take no input. The popup
    /// camera's own input stays off until PickItem has a dialog ready.
    /// </summary>
    void OnEnable()
    {
        _listUICameraEnabled.Clear();
        UICamera[] arrUICameras = FindObjectsOfType(typeof(UICamera)) as UICamera[];
        foreach (UICamera cUICamera in arrUICameras)
        {
            if (cUICamera.enabled && cUICamera != _UICameraPopupManager)
            {
                _listUICameraEnabled.Add(cUICamera);
                cUICamera.enabled = false;
            }
        }

        DisableMyEvent();
        _goUICameraPopupManager.camera.enabled = true;
        _goUICameraPopupManager.active = true;
        _goBG.SetActiveRecursively(true);


        // Clearing the flag lets the next Update pick an item.
        _bShowNow = false;
    }

	void OnDisable()
	{
		// A dialog that is still showing is hidden and its tweens are reset, but its queue entry
		// is kept.
		if(_bShowNow)
		{
			DisableMyEvent();
			
            if (_goUIPanel_Opened)
			{
				_goUIPanel_Opened.SetActiveRecursively(false);
			}

            if (_TweenPosition_Opened.Length == 2)
            {
                if (_TweenPosition_Opened[1] != null)
                    _TweenPosition_Opened[1].Reset();
                if (_TweenPosition_Opened[0] != null)
                    _TweenPosition_Opened[0].Reset();
            }
            if (_TweenScale_Opened.Length == 2)
            {
                if (_TweenScale_Opened[1] != null)
                    _TweenScale_Opened[1].Reset();
                if (_TweenScale_Opened[0] != null)
                    _TweenScale_Opened[0].Reset();
            }
            if (_TweenRotation_Opened.Length == 2)
            {
                if (_TweenRotation_Opened[1] != null)
                    _TweenRotation_Opened[1].Reset();
                if (_TweenRotation_Opened[0] != null)
                    _TweenRotation_Opened[0].Reset();
            }            
            // No dialog shows now; the next Play shows the one left at the head of the queue.
            _bShowNow = false;
		}

        foreach (UICamera cUICamera in _listUICameraEnabled)
        {
            if (cUICamera != null)
            {
                cUICamera.enabled = true;
            }
        }

        if (_goUICameraPopupManager != null)
        {
            // While a system message is visible, the popup camera stays on so the message keeps
            // rendering; Callback_SystemMessage turns the camera off later.
            if (_bShowSysMsgNow == false)
            {
                _goUICameraPopupManager.camera.enabled = false;
                _goUICameraPopupManager.active = false;
            }
            if (_goBG)
            {
                _goBG.SetActiveRecursively(false);
            }

            _listUICameraEnabled.Clear();
        }
	}

    #endregion unity_method

    #region method


    /// <summary>
    /// PopupManager 프리팹을 참조하고 자기 자신을 참조함
    /// </summary>
    private static void Init()
    {
        // Loads and instantiates the PopupManager prefab only when no instance exists; later calls
        // reuse _compPopupManager, which Awake also sets.
        if (_compPopupManager == null)
        {
            GameObject goPopupManager = Instantiate(Resources.Load("PopupManager", typeof(GameObject)), new Vector3(0, -20, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
            PopupManager cPopupManager = goPopupManager.GetComponent<PopupManager>();
            if (cPopupManager != null)
            {
                _compPopupManager = cPopupManager;
            }
            else
            {
                Debug.LogError("PopupManager : ERROR! ");
            }
        }
    }

    /// <summary>
    /// Clears any earlier callback. Enabling the component then runs OnEnable and lets Update start
    /// working through the queue.
    /// </summary>
    public static void Play()
	{
        Init();


        _goCallBack = null;
        _strCallBack = null;
        _compPopupManager.enabled = true;
	}

    /// <summary>
    /// Works like Play, but when the queue empties it sends p_strCallBack to p_objCallBack with
    /// SendMessage.
    /// </summary>
    public static void Play(GameObject p_objCallBack, string p_strCallBack)
    {
        Init();

        _goCallBack = p_objCallBack;
        _strCallBack = p_strCallBack;
        _compPopupManager.enabled = true;
    }
	
	/// <summary>
	/// Does not call Init, so an instance must already exist.
	/// </summary>
	public static void Stop()
	{
        _compPopupManager.StopThis();
	}
	
	/// <summary>
	/// Puts _DefaultTexture back on _DefaultMaterial, then disables the component, which runs
	/// OnDisable.
	/// </summary>
	private void StopThis()
	{
		_DefaultMaterial.mainTexture = _DefaultTexture;
        _compPopupManager.enabled = false;
	}

    /// <summary>
    /// Overloads without a priority use whole seconds since start, so items added earlier sort
    /// first within a skin. For example, Time.time 12.7 gives 12.
    /// </summary>
    public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content)
    {
        int nPriority = (int)Time.time;

        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, nPriority, p_Content);

        AddClass(Temp);
    }

    public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content)
    {
        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, p_Priority, p_Content);

        AddClass(Temp);
    }

    public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
    {
        int nPriority = (int)Time.time;

        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, nPriority, p_Content, p_Button);

        AddClass(Temp);
    }

    public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
    {
        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, p_Priority, p_Content, p_Button);

        AddClass(Temp);
    }

    public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
    {
        int nPriority = (int)Time.time;

        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, nPriority, p_Content, p_ButtonFirst, p_ButtonSecond);

        AddClass(Temp);
    }

    public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
    {
        CPopupManagerItem Temp = new CPopupManagerItem(p_eType, p_Priority, p_Content, p_ButtonFirst, p_ButtonSecond);

        AddClass(Temp);
    }


    /// <summary>
    /// Offsets the priority by skin so that, after the ascending sort in PickItem, WARNING items
    /// come before BEAUTIFUL items and BEAUTIFUL before NORMAL. For example, a NORMAL item added at
    /// 5 s becomes 2005 while a WARNING item added at 30 s stays 30, so the warning shows first.
    /// This skin order holds only while time-based priorities differ by less than the offsets.
    /// </summary>
    private static void AddClass(CPopupManagerItem p_ClassPopupManagerItem)
    {
        Init();
        switch (p_ClassPopupManagerItem.eType)
        {
            case EPopupManagerSkinType.NORMAL:
                    p_ClassPopupManagerItem.nPriority += 2000;
                    break;
            case EPopupManagerSkinType.WARNING:
                    p_ClassPopupManagerItem.nPriority = p_ClassPopupManagerItem.nPriority;
                    break;
            case EPopupManagerSkinType.BEAUTIFUL:
                    p_ClassPopupManagerItem.nPriority += 1000;
                    break;
        }
        _listPopupItem.Add(p_ClassPopupManagerItem);
    }
	
	/// <summary>
	/// Shows nothing new while a dialog is up. When the queue is empty, it sends the Play callback
	/// and disables the component; otherwise it shows the next item.
	/// </summary>
	void Update()
	{
		if(_bShowNow)
		{
			return;
		}
		
		if( _listPopupItem.Count == 0)
		{
			if(_goCallBack !=null)
			{
				_goCallBack.SendMessage(_strCallBack); 
			}
			StopThis();
			
			return;
		}
		
		PickItem();
	}

    /// <summary>
    /// Sorts the queue in ascending order so the smallest nPriority ends up at index 0. List.Sort
    /// is not stable, so items with equal priority, such as two items of the same skin added in the
    /// same second, can come out in either order.
    /// </summary>
    void PickItem()
    {
		// 우선순위로 정렬한다
		_listPopupItem.Sort(
				delegate(CPopupManagerItem p1, CPopupManagerItem p2) 
				{ 
						return p1.nPriority.CompareTo(p2.nPriority); 
				}
			);
		
		//가장 우선순위가 높은 놈을 처리한다
		CPopupManagerItem cPopupManagerItem = _listPopupItem[0];
        // The panel is taken from the skin's array at the style index.
        switch (cPopupManagerItem.eType)
        {
            case EPopupManagerSkinType.NORMAL:
                    _goUIPanel_Opened = _goArrUIPanel_NORMAL[(int)cPopupManagerItem.eStyle];
                    break;
            case EPopupManagerSkinType.WARNING:
                    _goUIPanel_Opened = _goArrUIPanel_WARNING[(int)cPopupManagerItem.eStyle];
                    break;
            case EPopupManagerSkinType.BEAUTIFUL:
                    _goUIPanel_Opened = _goArrUIPanel_BEAUTIFUL[(int)cPopupManagerItem.eStyle];
                    break;
        }

        // Clears any button message left over from the previous dialog, so a close without a
        // button sends nothing.
        _goButtonTarget = null;
        _strButtonFunction = string.Empty;
		_objButtonParam = null;
		
		
		// Element 0 is the open tween and element 1 the close tween, in the order GetComponents
		// returns them.
		TweenPosition[] arrTweenPosition = _goUIPanel_Opened.GetComponents<TweenPosition>();
		if(arrTweenPosition.Length == 2)
		{
			_TweenPosition_Opened[0] = arrTweenPosition[0];
			_TweenPosition_Opened[1] = arrTweenPosition[1];
		}
		else
		{
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenPosition이 각각 필요하다!");
		}
		
		TweenScale[] arrTweenScale = _goUIPanel_Opened.GetComponents<TweenScale>();
		if(arrTweenScale.Length == 2)
		{
			_TweenScale_Opened[0] = arrTweenScale[0];
			_TweenScale_Opened[1] = arrTweenScale[1];
		}
		else
		{
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenScale이 각각 필요하다!");
		}
		
		TweenRotation[] arrTweenRotation = _goUIPanel_Opened.GetComponents<TweenRotation>();
		if(arrTweenRotation.Length == 2)
		{
			_TweenRotation_Opened[0] = arrTweenRotation[0];
			_TweenRotation_Opened[1] = arrTweenRotation[1];
		}
		else
		{
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenRotation이 각각 필요하다!");
		}		
		
		// 팝업창을 켠다.
		_goUIPanel_Opened.SetActiveRecursively(true);

        // An empty title or message leaves the panel's own label text in place.
        UILabel[] arrUILabels = _goUIPanel_Opened.GetComponentsInChildren<UILabel>();
		foreach(UILabel UILabelTemp in arrUILabels)
		{
			if( _listPopupItem[0].Content.strTitle != string.Empty && UILabelTemp.gameObject.name == STR_OBJNAME_LABEL_TITLE)
			{
				UILabelTemp.text = _listPopupItem[0].Content.strTitle;
			}
			if( _listPopupItem[0].Content.strMessage != string.Empty && UILabelTemp.gameObject.name == STR_OBJNAME_LABEL_MESSAGE)
			{
				UILabelTemp.text = _listPopupItem[0].Content.strMessage;
			}
		}

        Transform[] arrTransforms = _goUIPanel_Opened.GetComponentsInChildren<Transform>();
        foreach (Transform trTemp in arrTransforms)
        {
            // A button's caption goes to the first UILabel under it, and the item image becomes
            // the main texture of the UITexture's material. Because of the else-if chain, an
            // object that matches a button name is never checked for a texture.
            if (_listPopupItem[0].ButtonFirst != null && _listPopupItem[0].ButtonFirst.bUse && trTemp.gameObject.name.Contains(STR_OBJNAME_BUTTON_FIRST))
            {
                UILabel UILabelTemp = trTemp.gameObject.GetComponentInChildren<UILabel>();
                UILabelTemp.text = _listPopupItem[0].ButtonFirst.strName;
            }
            else if (_listPopupItem[0].ButtonSecond != null && _listPopupItem[0].ButtonSecond.bUse && trTemp.gameObject.name.Contains(STR_OBJNAME_BUTTON_SECOND))
            {
                UILabel UILabelTemp = trTemp.gameObject.GetComponentInChildren<UILabel>();
                UILabelTemp.text = _listPopupItem[0].ButtonSecond.strName;
            }
            else if (_listPopupItem[0].Content.texImage != null && trTemp.gameObject.name.Contains(STR_OBJNAME_TEXTURE))
            {
                UITexture UITextureTemp = trTemp.gameObject.GetComponentInChildren<UITexture>();
                UITextureTemp.material.mainTexture = _listPopupItem[0].Content.texImage;
            }
            else
            {
            }
        }

        
        // Activating the panel has already run the icon's OnEnable with the old label text, so the
        // position is worked out again now that the text is set.
        PopupManager_IconPosition cIconPosition = _goUIPanel_Opened.GetComponentInChildren<PopupManager_IconPosition>();
        if (cIconPosition != null)
        {
            cIconPosition.Calc_Position();            
        }       
        
        // PlayForward TweenPosition
        _TweenPosition_Opened[1].enabled = false;
        _TweenPosition_Opened[0].enabled = true;
        _TweenPosition_Opened[0].Play(true);
		
		// PlayForward TweenScale
        _TweenScale_Opened[1].enabled = false;
        _TweenScale_Opened[0].enabled = true;
        _TweenScale_Opened[0].Play(true);
		
		// PlayForward TweenRotation
        _TweenRotation_Opened[1].enabled = false;
        _TweenRotation_Opened[0].enabled = true;
        _TweenRotation_Opened[0].Play(true);

        // Popup input comes on only after the dialog is set up; ButtonFunction turns it off again.
        _UICameraPopupManager.enabled = true;
		
        _bShowNow = true;
    }

    /// <summary>
    /// Closes the dialog without sending any button message.
    /// </summary>
    public static void ButtonFunction()
	{
		if(_bShowNow == false) {return;}
		
		ButtonFunction(EPopupManagerClosed.NO_BUTTON_PRESSED);
	}
	
	/// <summary>
	/// Ignored when no dialog is showing. _bShowNow stays true until the close animation ends, so
	/// turning input off first stops a second click from starting another close.
	/// </summary>
	public static void ButtonFunction(EPopupManagerClosed p_eButton)
	{
		if(_bShowNow == false) {return;}
		
		DisableMyEvent();
        // Records the request and plays the close tweens. The item stays queued, and the message
        // goes out in OnCloseTweenFinished after the close animation.
        switch (_listPopupItem[0].eType)
        {
            case EPopupManagerSkinType.NORMAL:
            case EPopupManagerSkinType.WARNING:
            case EPopupManagerSkinType.BEAUTIFUL:
                // NO_BUTTON_PRESSED keeps the target that PickItem cleared, so
                // OnCloseTweenFinished sends nothing.
                if (p_eButton == EPopupManagerClosed.NO_BUTTON_PRESSED)
                {
                }
                else if (p_eButton == EPopupManagerClosed.FIRST_BUTTON_PRESSED)
                {
                    _goButtonTarget = _listPopupItem[0].ButtonFirst.goSendMessageTarget;
                    _strButtonFunction = _listPopupItem[0].ButtonFirst.strSendMessageFunction;
                    _objButtonParam = _listPopupItem[0].ButtonFirst.objSendMessageParam;
                }
                else if (p_eButton == EPopupManagerClosed.SECOND_BUTTON_PRESSED)
                {
                    _goButtonTarget = _listPopupItem[0].ButtonSecond.goSendMessageTarget;
                    _strButtonFunction = _listPopupItem[0].ButtonSecond.strSendMessageFunction;
                    _objButtonParam = _listPopupItem[0].ButtonSecond.objSendMessageParam;
                }
                break;
        }
        // Starts the close tweens at once, without the delay that OnOpenTweenFinishedNoButton
        // uses.
        _compPopupManager.OnOpenTweenFinishedNoButton_Next();
    }
	
	public void OnOpenTweenFinished()
	{
		
	}
	
	/// <summary>
	/// Uses Invoke to start the close 1.2 s later, so the dialog can close by itself without any
	/// button message.
	/// </summary>
	public void OnOpenTweenFinishedNoButton()
	{
		Invoke("OnOpenTweenFinishedNoButton_Next", 1.2f);
	}
	
	/// <summary>
	/// Switches to the close tweens: turns off element 0 of each tween pair and plays element 1
	/// forward.
	/// </summary>
	public void OnOpenTweenFinishedNoButton_Next()
	{
		// Play TweenPosition
        _TweenPosition_Opened[0].enabled = false;
        _TweenPosition_Opened[1].enabled = true;
        _TweenPosition_Opened[1].Play(true);
		
		// Play TweenScale
        _TweenScale_Opened[0].enabled = false;
        _TweenScale_Opened[1].enabled = true;
        _TweenScale_Opened[1].Play(true);
		
		// PlayForward TweenRotation
        _TweenRotation_Opened[0].enabled = false;
        _TweenRotation_Opened[1].enabled = true;
        _TweenRotation_Opened[1].Play(true);
	}

    /// <summary>
    /// Ends a close: hides the panel, removes the shown item from the head of the queue and clears
    /// the tween slots. The pressed button's message, with its parameter when one was set, is sent
    /// before _bShowNow is cleared, so the next Update shows the following item.
    /// </summary>
    public void OnCloseTweenFinished()
    {
        _goUIPanel_Opened.SetActiveRecursively(false);
        _goUIPanel_Opened = null;

        _listPopupItem.RemoveAt(0);
		
        _TweenPosition_Opened[1].Reset();
        _TweenPosition_Opened[0].Reset();
		_TweenPosition_Opened[1] = null;
		_TweenPosition_Opened[0] = null;
        _TweenScale_Opened[1].Reset();
        _TweenScale_Opened[0].Reset();
        _TweenScale_Opened[1] = null;
        _TweenScale_Opened[0] = null;
        _TweenRotation_Opened[1].Reset();
        _TweenRotation_Opened[0].Reset();
        _TweenRotation_Opened[1] = null;
        _TweenRotation_Opened[0] = null;
		

        if (_goButtonTarget && !string.IsNullOrEmpty(_strButtonFunction))
        {
            if (_objButtonParam != null)
            {
                _goButtonTarget.SendMessage(_strButtonFunction, _objButtonParam);
            }
            else
            {
                _goButtonTarget.SendMessage(_strButtonFunction);
            }
        }

        _bShowNow = false;
    }

    /// <summary>
    /// Turns off input on the popup camera only; the camera keeps rendering.
    /// </summary>
    public static void DisableMyEvent()
    {
        if (_UICameraPopupManager)
        {
            _UICameraPopupManager.enabled = false;
        }
    }


    #endregion method


	#region SystemMessage
	
	/// <summary>
	/// Template for system messages. Awake hides it, and each message is an active clone placed
	/// under _goSysMsgAnchor.
	/// </summary>
	public GameObject _goSysMsgMother;
    public GameObject _goSysMsgAnchor;

    private GameObject _goCurrentSysMsg = null;
	private static bool _bShowSysMsgNow = false;
	
	public static bool IsShowSysMsgNow
	{
		get { return _bShowSysMsgNow;}
	}
	
	
    /// <summary>
    /// Creates the manager if needed and shows the message without needing Play.
    /// </summary>
    public static void SystemMessage(string p_strMessage, float p_fSeconds)
    {
        Init();
        _compPopupManager.Show_SystemMessage(p_strMessage, p_fSeconds);
    }

    private void Show_SystemMessage(string p_strMessage, float p_fSeconds)
    {
		GameObject goPopupMessage = Instantiate(_goSysMsgMother) as GameObject;
        goPopupMessage.SetActiveRecursively(true);
        // Setting the parent keeps the world position, so the template's local position and scale
        // are copied to place the clone where the template sits.
        goPopupMessage.transform.parent = _goSysMsgAnchor.transform;
        goPopupMessage.transform.localPosition = _goSysMsgMother.transform.localPosition;
        goPopupMessage.transform.localScale = _goSysMsgMother.transform.localScale;
        PopupManager_SystemMessage cSysMsg = goPopupMessage.GetComponent<PopupManager_SystemMessage>();
        cSysMsg.Init(p_strMessage, p_fSeconds);

        // Only one message shows at a time: the older one is destroyed when a new one arrives.
        if (_goCurrentSysMsg != null)
        {
            GameObject Temp = _goCurrentSysMsg;
            _goCurrentSysMsg = null;
            Destroy(Temp);
        }

        _goCurrentSysMsg = goPopupMessage;

        // The popup camera must be on for the message to show, even when no dialog is playing.
        // Popup input stays as it is while a dialog shows, so a closing one keeps its input off.
        if (_bShowNow == false)
            _UICameraPopupManager.enabled = true;
        _goUICameraPopupManager.active = true;
        _goUICameraPopupManager.camera.enabled = true;
        _bShowSysMsgNow = true;
    }
	
	/// <summary>
	/// Called by the message clone just before it destroys itself. The popup camera is turned off
	/// only when no dialog is showing.
	/// </summary>
	public void Callback_SystemMessage()
	{
		_goCurrentSysMsg = null;
		_bShowSysMsgNow = false;

        if (_bShowNow == false)
		{
            _UICameraPopupManager.enabled = false;
            _goUICameraPopupManager.active = false;
            _goUICameraPopupManager.camera.enabled = false;
		}
	}
	#endregion

}
