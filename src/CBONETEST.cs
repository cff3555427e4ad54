using UnityEngine;

public class CBONETEST : MonoBehaviour {
	public GameObject	go1;
	public GameObject	go2;
	/// <summary>
	/// Gives go2's skinned mesh go1's bone transforms, so it deforms with go1's skeleton. Both
	/// objects need a SkinnedMeshRenderer below them.
	/// </summary>
	void Awake()
	{
		SkinnedMeshRenderer	smr1 = go1.GetComponentInChildren<SkinnedMeshRenderer>();
		SkinnedMeshRenderer smr2 = go2.GetComponentInChildren<SkinnedMeshRenderer>();
		smr2.bones = smr1.bones;
	}
	// Use this for initialization
	void Start () {
	}
	
	
	// Update is called once per frame
	void Update () {
	}
}
