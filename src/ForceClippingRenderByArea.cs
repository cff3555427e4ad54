using UnityEngine;

/// <summary>
/// Disables every MonoBehaviour on direct children instead of deactivating the objects.
/// Grandchildren keep running.
/// </summary>
public class ForceClippingRenderByArea : MonoBehaviour 
{
	public Bounds clipBounds;
	
	bool isViewFlag = true;
	
	/// <summary>
	/// Needs a BoxCollider on this object, or these calls throw.
	/// </summary>
	void Awake()
	{
		(GetComponent<BoxCollider>() as Collider).enabled = false;
	}
	
	void OnListScrollEnable()
	{
		(GetComponent<BoxCollider>() as Collider).enabled = true;
	}
	
	void OnListScrollDisable()
	{
		(GetComponent<BoxCollider>() as Collider).enabled = false;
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
				(GetComponent<BoxCollider>() as Collider).enabled = true;
				
				// Re-enables every MonoBehaviour, including ones that were disabled before hiding.
				for (int i = 0; i < transform.childCount; i++)
				{
					MonoBehaviour [] temp = transform.GetChild(i).GetComponents<MonoBehaviour>();
					
					foreach (MonoBehaviour monoTemp in temp)
					{
						monoTemp.enabled = true;
					}
				}
				
				isViewFlag = true;
			}
		}
		else
		{
			if (isViewFlag)
			{
				(GetComponent<BoxCollider>() as Collider).enabled = false;
				
				for (int i = 0; i < transform.childCount; i++)
				{
					MonoBehaviour [] temp = transform.GetChild(i).GetComponents<MonoBehaviour>();
					
					foreach (MonoBehaviour monoTemp in temp)
					{
						monoTemp.enabled = false;
					}
				}

				isViewFlag = false;
			}
		}
	}
}
