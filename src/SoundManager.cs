/*
 * Holds one background music object created from a resource prefab. Init gives it the downloaded
 * clip, stores the clip length in CGame.g_BGMTotalTime and passes its AudioSource to
 * IntegrateClass. Update copies the playback position into CGame.g_BGMTime each frame, and the
 * play, pause and stop methods act only while the object exists.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public GameObject g_SoundBGM = null;
	
 	// Use this for initialization
	public void Init ()
	{	
		g_SoundBGM = Instantiate(Resources.Load("Music/MainMusic")) as GameObject;
        if (InfoDownload.GetInstance.g_pAudio != null)
        {
            // If no clip was downloaded, the prefab keeps its own clip and the total time is not
            // set.
            g_SoundBGM.audio.clip = InfoDownload.GetInstance.g_pAudio;        
            CGame.g_BGMTotalTime = g_SoundBGM.audio.clip.length;

            IntegrateClass.GetAudioSource = g_SoundBGM.audio;
        }
	}
	
	public void ResetData()
	{
		CGame.g_BGMTotalTime = 0f;
		CGame.g_BGMTime = 0f;
		// Only the reference is dropped here; the object itself is not destroyed.
		g_SoundBGM		= null;
	}
	
	// Update is called once per frame
	public void Update ()
	{
 		if( g_SoundBGM )
		{
			CGame.g_BGMTime = g_SoundBGM.audio.time;
		}		
	}
	public void PlayBGM()
	{	
		if( g_SoundBGM )
		{
			g_SoundBGM.audio.Play();
		}		
	}
	public void PlayAll()
	{
 		if( g_SoundBGM )
		{
			g_SoundBGM.audio.Play();
		}
	}
	
	public void PauseAll()
	{
 		if( g_SoundBGM )
		{
			g_SoundBGM.audio.Pause();
		}
	}
	
	public void StopAll()
	{
 		if( g_SoundBGM )
		{
			g_SoundBGM.audio.Stop();
		}
	}
}
