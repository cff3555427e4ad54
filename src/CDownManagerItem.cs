using UnityEngine;

/// <summary>
/// DownManager 큐의 한 항목 : 요청과 받은 결과(objDownloaded : string, Texture2D, AssetBundle).
/// </summary>
public class CDownManagerItem
{
	public EDownManagerType		eType;
	public EDownManagerStatus	eStatus			= EDownManagerStatus.NONE;
	public string				ResourcePath	= string.Empty;	// 요청 URL
	public string				FileName		= string.Empty;	// URL 의 마지막 이름 (캐쉬 파일 이름)
	public WWWForm				form;							// null 이면 GET
	public int					nFileSize;						// 번들 크기, 0 이면 모름
	public GameObject			goTarget;
	public string				strCallback		= string.Empty;
	public int					nRetry;
	public bool					IsLoadFromFile;					// 캐쉬 파일에서 읽음
	public object				objDownloaded;
	public WWW					www;							// 받는 중에만

	private GameObject			_goLoadingCircle;

	public CDownManagerItem(EDownManagerType p_eType, string p_strURL, WWWForm p_form, int p_nFileSize, GameObject p_goTarget, string p_strCallback)
	{
		eType = p_eType;
		ResourcePath = (p_strURL == null) ? string.Empty : p_strURL;
		FileName = ResourcePath.Substring(ResourcePath.LastIndexOf('/') + 1);
		form = p_form;
		nFileSize = p_nFileSize;
		goTarget = p_goTarget;
		strCallback = p_strCallback;
	}

	public bool IsDone
	{
		get { return eStatus == EDownManagerStatus.SUCCESS || eStatus == EDownManagerStatus.FAIL || eStatus == EDownManagerStatus.UNLOADED; }
	}

	/// <summary>
	/// 0 ~ 1, 끝나면 1.
	/// </summary>
	public float Progress
	{
		get
		{
			if (IsDone)
			{
				return 1.0f;
			}
			return (www != null) ? www.progress : 0.0f;
		}
	}

	/// <summary>
	/// 받은 AssetBundle 을 내린다 (AssetBundle.Unload 와 같음).
	/// </summary>
	public void Unload(bool p_bUnloadAllLoadedObjects)
	{
		AssetBundle bundle = objDownloaded as AssetBundle;
		if (bundle)
		{
			bundle.Unload(p_bUnloadAllLoadedObjects);
		}
		objDownloaded = null;
		eStatus = EDownManagerStatus.UNLOADED;
	}

	/// <summary>
	/// 매 프레임 불러도 된다 : 받는 동안 p_goParent 아래에 로딩 원을 한 번만 만든다.
	/// </summary>
	public void Show_LoadingCircle(GameObject p_goParent, float p_fSize)
	{
		if (IsDone || _goLoadingCircle != null || p_goParent == null)
		{
			return;
		}
		_goLoadingCircle = new GameObject("LoadingCircle");
		_goLoadingCircle.transform.parent = p_goParent.transform;
		_goLoadingCircle.transform.localPosition = Vector3.zero;
		_goLoadingCircle.transform.localScale = new Vector3(p_fSize, p_fSize, 1.0f);
		Effect_Rotate rotate = _goLoadingCircle.AddComponent<Effect_Rotate>();
		rotate.Axis = Vector3.back;
		rotate.speed = 36.0f;
	}

	/// <summary>
	/// 끝나면 DownManager 가 로딩 원을 지운다.
	/// </summary>
	public void Hide_LoadingCircle()
	{
		if (_goLoadingCircle != null)
		{
			Object.Destroy(_goLoadingCircle);
			_goLoadingCircle = null;
		}
	}
}
