/*
 * Makes short sound blips by raising the volume of the AudioSource on this GameObject and letting
 * Update fade it back to zero. The clip is never started or stopped here; only its volume changes.
 * Callers reach the scene's instance through GetInstance, which looks it up once and caches it.
 */
using UnityEngine;

public class NoteSoundManager : MonoBehaviour
{
	private AudioSource audioSource;
	
	private static NoteSoundManager s_instance = null;
    public static NoteSoundManager GetInstance
    {
        get
        {
            if( null == s_instance )
            {
                s_instance = FindObjectOfType( typeof( NoteSoundManager ) ) as NoteSoundManager;
            }
            return s_instance;
        }
    }

	public float fVolume = 0.8f;
	
	// Use this for initialization
	void Start ()
	{	
		audioSource = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;		
 		audioSource.volume = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( null != audioSource )
		{
			// Fades at 5 units per second, so the default 0.8 reaches 0 after 0.16 s. Max keeps
			// the volume from going below zero.
			audioSource.volume = Mathf.Max( 0.0f, audioSource.volume - Time.deltaTime * 5.0f );			
		}
	}
	
	public void PlaySound()
	{
		// Touch blips are muted by a global setting; PlayMetronomSound has no such check.
		if( IntegrateClass.bTouchSound == false )
		{
			return;
		}

		if( null != audioSource )
		{
 			audioSource.volume = fVolume;
		}		
	}
	public void PlayMetronomSound()
	{	
		if( null != audioSource )
		{			
 			audioSource.volume = fVolume;
		}		
	}	
}
