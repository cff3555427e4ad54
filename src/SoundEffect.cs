/*
 * Holds the game's sound effect clips and plays each one once on the audio source set by
 * SetAudioSource, which must be set before any play call. DontDestroyOnLoad keeps this object
 * alive across scene loads.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour 
{
	private AudioSource g_audio;
		
	public AudioClip g_acButtonClick;
	public AudioClip g_acGameStart;
	public AudioClip g_acGameSuccess;
	public AudioClip g_acLevelUp;
	public AudioClip g_acLevelDown;
	public AudioClip g_acButtonClickBig;
	public AudioClip g_acNewRecord;
	public AudioClip g_acFever;
	
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	public void SetAudioSource( AudioSource p_audioSource ) {
		g_audio = p_audioSource;
	}

	private void ButtonClick() {
		g_audio.PlayOneShot( g_acButtonClick );
	}
	
	private void ButtonClickBig() {
		g_audio.PlayOneShot( g_acButtonClickBig );
	}
	
	private void GameStart() {
		g_audio.PlayOneShot( g_acGameStart );
	}
	
	private void GameSuccess() {
		g_audio.PlayOneShot( g_acGameSuccess );
	}
	
	private void LevelUp() {
		g_audio.PlayOneShot( g_acLevelUp );
	}
	
	private void LevelDown() {
		g_audio.PlayOneShot( g_acLevelDown );
	}
	
	private void NewRecord() {
		// The second argument scales the volume: four times for a new record, three times for
		// fever.
		g_audio.PlayOneShot( g_acNewRecord, 4.0f );
	}
	
	private void Fever() {
		g_audio.PlayOneShot( g_acFever, 3.0f);
	}
}
