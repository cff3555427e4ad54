/*
 * Sets the UIRoot's manualHeight from the screen's aspect ratio, in Awake and again in Start.
 * Screens narrower than BaseSizeX:BaseSizeY get a proportionally taller height; others keep
 * BaseSizeY.
 */
using UnityEngine;

public class UIRoot_AutoResize : MonoBehaviour
{
    public float	BaseSizeX = 960.0f;
    public float	BaseSizeY = 640.0f;

    private float	fSize;
    private UIRoot	_UIRoot;

    private void Awake()
    {
        _UIRoot = GetComponent<UIRoot>();
        ResizeScale();
    }

    private void Start()
    {
        ResizeScale();
    }

    public void ResizeScale()
    {
        float fMyScaleRatio;

        fMyScaleRatio = (float)Screen.width / (float)Screen.height;

        if (fMyScaleRatio < (BaseSizeX / BaseSizeY))
        {
            // Example: a 1024x768 screen gives 640 * 0.75 / 0.6667 = 720; the int cast drops any
            // fraction.
            _UIRoot.manualHeight = (int)(BaseSizeY * (Screen.height*1f/(Screen.width*1f)) / (BaseSizeY/BaseSizeX));
        }
        else
        {
            _UIRoot.manualHeight = (int)BaseSizeY;
        }
    }
}
