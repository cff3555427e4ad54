using UnityEngine;

/// <summary>
/// 같은 오브젝트의 UILabel 에 글을 초당 charsPerSecond 글자씩 찍는다. 다 찍으면 스스로 지운다.
/// </summary>
public class NGUI_TypewriterEffect : MonoBehaviour
{
	public int		charsPerSecond	= 30;

	private UILabel	_uiLabel;
	private string	_strText		= string.Empty;
	private int		_nOffset		= 0;
	private float	_fNextTime		= 0f;

	public void Init(string p_strText)
	{
		// 이전 줄을 찍던 것은 지운다.
		foreach (NGUI_TypewriterEffect other in GetComponents<NGUI_TypewriterEffect>())
		{
			if (other != this)
			{
				Destroy(other);
			}
		}
		_uiLabel = GetComponent<UILabel>();
		_strText = (p_strText == null) ? string.Empty : p_strText;
		_nOffset = 0;
		_fNextTime = Time.time;
		if (_uiLabel)
		{
			_uiLabel.text = string.Empty;
		}
	}

	void Update()
	{
		if (_uiLabel == null)
		{
			return;
		}
		while (_nOffset < _strText.Length && _fNextTime <= Time.time)
		{
			_nOffset++;
			_fNextTime += 1f / Mathf.Max(1, charsPerSecond);
		}
		_uiLabel.text = _strText.Substring(0, _nOffset);
		if (_nOffset >= _strText.Length)
		{
			Destroy(this);
		}
	}
}
