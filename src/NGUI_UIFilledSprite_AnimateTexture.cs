/*
 * Cycles the sprite name of a UIFilledSprite through TextureArray, advancing one entry every
 * Interval seconds and wrapping to the start.
 */
using UnityEngine;

public class NGUI_UIFilledSprite_AnimateTexture : MonoBehaviour
{
    public  UIFilledSprite  UI;
    public  string[]        TextureArray;
    public  float           Interval = 0.3f;

    private int             _index;
    private float           _lastTime;

	void Start ()
    {
	}
	
	void Update ()
    {
        if (Time.time<_lastTime+Interval)
            return;

        _lastTime = Time.time;

        // The index advances before it is used, so the first change shows entry 1, not entry 0.
        _index ++;
        if (_index>=TextureArray.Length)
            _index = 0;

        UI.spriteName = TextureArray[_index];
    }
}
