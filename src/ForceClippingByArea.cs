/*
 * Hides a list item once it leaves a distance range around clipBounds, and restores it when it
 * comes back. Update acts only when the in-range result changes, which isViewFlag (true at start)
 * tracks. Hiding disables the BoxCollider and deactivates children; showing reactivates the
 * children recorded in childList. The scroll callbacks set the same collider, so whichever runs
 * last wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceClippingByArea : MonoBehaviour 
{
	public Bounds clipBounds;
	
	List<GameObject> childList = new List<GameObject>();
	
	bool isViewFlag = true;
	
	void Awake()
	{
		GetComponent<BoxCollider>().enabled = false;
	}
	
	void OnListScrollEnable()
	{
		GetComponent<BoxCollider>().enabled = true;
	}
	
	void OnListScrollDisable()
	{
		GetComponent<BoxCollider>().enabled = false;
	}
	
	// Use this for initialization
	void Start() 
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		// SqrDistance is 0 inside the box. With extents.x at 4, a point 1.5 outside gives 2.25 and
		// stays shown; a point 2.5 outside gives 6.25 and is hidden. If extents.x is 0 or less,
		// the item is always hidden.
		if (clipBounds.SqrDistance(transform.position) < clipBounds.extents.x)
		{
			if (!isViewFlag)
			{
				GetComponent<BoxCollider>().enabled = true;
				
				foreach (GameObject temp in childList)
				{
					// A destroyed child compares equal to null in Unity, so it is skipped.
					if (temp != null)
					{
						temp.SetActive(true);
					}
				}
				childList.Clear();
				
				isViewFlag = true;
			}
		}
		else
		{
			if (isViewFlag)
			{
				GetComponent<BoxCollider>().enabled = false;
				
				// Starting at 1 leaves the first child active. Only children active now are
				// recorded, so any that were already off stay off after restore.
				for (int i = 1; i < transform.childCount; i++)
				{
					if (transform.GetChild(i).gameObject.activeSelf)
					{
						childList.Add(transform.GetChild(i).gameObject);
						
						transform.GetChild(i).gameObject.SetActive(false);
					}
				}				
				isViewFlag = false;
			}
		}
	}
}
