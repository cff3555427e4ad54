/*
 * Stretches one axis of the local scale to match the screen's aspect ratio. Awake saves the
 * original x and y scale and applies this once. On screens narrower than BaseSizeX:BaseSizeY, y
 * becomes the original x divided by the ratio; otherwise x becomes the original y times the ratio.
 */
using UnityEngine;

public class AutoResizeFit : MonoBehaviour
{
	private float	fOriginalSizeX;
	private float	fOriginalSizeY;

	public float	BaseSizeX = 960.0f;
	public float	BaseSizeY = 640.0f;
	
	private void Awake()
	{
		fOriginalSizeX = transform.localScale.x;
		fOriginalSizeY = transform.localScale.y;
		
		ResizeScale();	
	}
	
	private void ResizeScale()
	{
		float fMyScaleRatio;
		fMyScaleRatio = (float)Screen.width / (float)Screen.height;
		
		if(fMyScaleRatio < (BaseSizeX / BaseSizeY))
		{
			// Example: an original x of 1 on a 4:3 screen (ratio 1.333) gives a y scale of 0.75.
			transform.localScale = new Vector3(fOriginalSizeX, (fOriginalSizeX / fMyScaleRatio), transform.localScale.z);
		}
		else
		{
			transform.localScale = new Vector3((fOriginalSizeY * fMyScaleRatio), fOriginalSizeY, transform.localScale.z);
		}
	}
}
