/*
 * Removes its own GameObject DestroyAfter seconds after Start runs.
 */
using UnityEngine;

public class GradeMark_Destroy : MonoBehaviour
{
	public float DestroyAfter = 4f;
	
	void Start ()
	{
		Invoke ("Destroy", DestroyAfter);
	}

	/// <summary>
	/// Invoke finds this method by its name string.
	/// </summary>
	void Destroy ()
	{
		Destroy (gameObject);
	}
}
