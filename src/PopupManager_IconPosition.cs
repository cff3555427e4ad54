/*
 * Keeps an icon just left of a centered label: x = -(printed width × label x scale) / 2 - 30, so
 * text 200 units wide puts the icon at -130.
 */
using UnityEngine;

public class PopupManager_IconPosition : MonoBehaviour 
{
    public UILabel _UILabel;

    void OnEnable()
    {
        Calc_Position();
    }

    public void Calc_Position()
    {
        
        float nLength = _UILabel.font.CalculatePrintedSize(_UILabel.text, false, UIFont.SymbolStyle.Colored).x * _UILabel.transform.localScale.x;
        transform.localPosition = new Vector3((nLength / 2) * -1 - 30, transform.localPosition.y, transform.localPosition.z);
    }
}
