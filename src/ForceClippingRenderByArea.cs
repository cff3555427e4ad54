/*
 * Uses the same distance test and isViewFlag change detection as ForceClippingByArea, but leaves
 * the direct children active. Instead it disables every MonoBehaviour on each direct child and
 * later re-enables only the ones recorded in _listHidden. Grandchildren are not touched, and the
 * component on this object is not a child's, so it keeps running Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceClippingRenderByArea : MonoBehaviour 
{
	public Bounds clipBounds;
	
	bool isViewFlag = true;
	List<MonoBehaviour> _listHidden = new List<MonoBehaviour>();	// the ones this script turned off
	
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
		if (clipBounds.SqrDistance(transform.position) < clipBounds.extents.x)
		{
			if (!isViewFlag)
			{				
				GetComponent<BoxCollider>().enabled = true;
				
				// Re-enables only the MonoBehaviours that hiding turned off; ones disabled before stay off.
				for (int i = 0; i < transform.childCount; i++)
				{
					MonoBehaviour [] temp = transform.GetChild(i).GetComponents<MonoBehaviour>();
					
					foreach (MonoBehaviour monoTemp in temp)
					{
						// List.Contains is a linear scan, so restoring costs roughly the child
						// components times the hidden count.
						if (_listHidden.Contains(monoTemp))
							monoTemp.enabled = true;
					}
				}
				_listHidden.Clear();
				
				isViewFlag = true;
			}
		}
		else
		{
			if (isViewFlag)
			{
				GetComponent<BoxCollider>().enabled = false;
				
				// This loop includes child 0. Components that are already disabled are set false
				// again but not recorded, so the restore loop leaves them off.
				for (int i = 0; i < transform.childCount; i++)
				{
					MonoBehaviour [] temp = transform.GetChild(i).GetComponents<MonoBehaviour>();
					
					foreach (MonoBehaviour monoTemp in temp)
					{
						if (monoTemp.enabled)
							_listHidden.Add(monoTemp);
						monoTemp.enabled = false;
					}
				}

				isViewFlag = false;
			}
		}
	}
}
