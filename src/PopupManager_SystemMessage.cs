/*
 * A timed system message. Init sets the text, makes the background as wide as the text plus 70,
 * and schedules a reverse TweenColor fade 0.5 s before the end and self-destruction at the end; a
 * lifetime of 2 fades at 1.5 s and ends at 2 s.
 */
using UnityEngine;

public class PopupManager_SystemMessage : MonoBehaviour
{
    public UILabel _UILabel;
	public Transform _trLabelBase;
    
    public void Init(string p_strMessage, float p_fLifeTime)
    {
        _UILabel.text = p_strMessage;
 
        Invoke("DestroyAfter", p_fLifeTime);
		Invoke("DestroyTweenColor", p_fLifeTime - 0.5f);
		
		float nLength = _UILabel.font.CalculatePrintedSize(_UILabel.text, false, UIFont.SymbolStyle.Colored).x * _UILabel.transform.localScale.x;
		_trLabelBase.localScale = new Vector3(nLength + 70, _trLabelBase.localScale.y, _trLabelBase.localScale.z);
    }
	
	void DestroyTweenColor()
	{
		TweenColor Temp = _UILabel.gameObject.GetComponent<TweenColor>();
        Temp.Play(false);
		
		Temp = _trLabelBase.gameObject.GetComponent<TweenColor>();
        Temp.Play(false);
	}
	
    void DestroyAfter()
    {
        // Tells the manager before destroying itself, so the manager can clear its current-message
        // state and turn the camera off when nothing else is showing.
        PopupManager.cPopupManager.Callback_SystemMessage();
        Destroy(gameObject);
    }
}
