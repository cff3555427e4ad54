/*
 * On awake, creates the "BribevelPlus" object carrying the plugin wrapper and its async handler,
 * and keeps the wrapper in a static field.
 */
using UnityEngine;

public class BribevelPlusManager : MonoBehaviour
{
	public static bool g_bDidResult = false;
	public static BribevelPlus g_BribevelPlus = null;
	
	void Awake ()
	{
		// This name matches the object name that BribevelPlus passes to initializeBribevelPlus.
		GameObject _targetGameObject = new GameObject("BribevelPlus");
		if(_targetGameObject){
			g_BribevelPlus = _targetGameObject.AddComponent<BribevelPlus>();
			
			_targetGameObject.AddComponent<PPAsyncHandler>();
		}
	}
	
}
