/*
 * Moves a transform's local position so an element pinned to a screen corner stays in place when
 * the screen's aspect ratio differs from BaseSizeX:BaseSizeY. Awake records the starting local x
 * and y and applies the offset once. After that, Update applies it again each frame only while
 * bAlwaysUpdate is set. On narrower screens only y moves: up for the top corners and down for the
 * bottom ones. On wider or equal screens only x moves: outward by half the extra width.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour
{
	/// <summary>
	/// Every offset is added to this captured start, never to the current position, so calling
	/// ResizeScale repeatedly does not pile up the shift.
	/// </summary>
	private Vector2			originalPosition;
	
	public float			BaseSizeX = 960.0f;
	public float			BaseSizeY = 640.0f;
	
	public EAutoResizeFitPosition 	eType;
	
	public bool				bAlwaysUpdate;
	
	private void Awake()
	{
		originalPosition = new Vector2(transform.localPosition.x,
		                               transform.localPosition.y);
		
		ResizeScale();
	}
	
	private void ResizeScale()
	{
		float fMyScaleRatio;
		
		fMyScaleRatio = (float)Screen.width / (float)Screen.height;
		
		// Example with the defaults: a 4:3 screen gives a ratio of 1.333, below 1.5, so the top
		// corners get y + (960/1.333 - 640)/2 = y + 40. A 16:9 screen gives a ratio of 1.778, so
		// the left corners get x + (960 - 640*1.778)/2 = x - 88.9.
		if(fMyScaleRatio < (BaseSizeX / BaseSizeY))
		{
			// An eType other than these four corner values leaves the position unchanged.
			switch(eType)
			{
				case EAutoResizeFitPosition.TOP_LEFT:
				case EAutoResizeFitPosition.TOP_RIGHT:
					// y 값만 변경하면 된다.
					transform.localPosition = new Vector3(originalPosition.x,
					                                      ((BaseSizeX / fMyScaleRatio) - BaseSizeY) / 2.0f + originalPosition.y,
					                                      transform.localPosition.z);
					break;
					
				case EAutoResizeFitPosition.BOTTOM_LEFT:
				case EAutoResizeFitPosition.BOTTOM_RIGHT:
					// y 값만 변경하면 된다.
					transform.localPosition = new Vector3(originalPosition.x,
					                                      (BaseSizeY - (BaseSizeX / fMyScaleRatio)) / 2.0f + originalPosition.y,
					                                      transform.localPosition.z);
					break;
			}
		}
		else
		{
			switch(eType)
			{
				case EAutoResizeFitPosition.TOP_LEFT:
				case EAutoResizeFitPosition.BOTTOM_LEFT:
					// x 값만 변경
					transform.localPosition = new Vector3(
					                                      (BaseSizeX - (BaseSizeY * fMyScaleRatio)) / 2.0f + originalPosition.x,
					                                      originalPosition.y,
					                                      transform.localPosition.z);
					break;
					
				case EAutoResizeFitPosition.TOP_RIGHT:
				case EAutoResizeFitPosition.BOTTOM_RIGHT:
					// x 값만 변경
					transform.localPosition = new Vector3(
					                                      ((BaseSizeY * fMyScaleRatio) - BaseSizeX) / 2.0f + originalPosition.x,
					                                      originalPosition.y,
					                                      transform.localPosition.z);
					break;
			}
		}
	}
	
	void Update()
	{
		if(bAlwaysUpdate == false) return;
		ResizeScale();
	}
}
