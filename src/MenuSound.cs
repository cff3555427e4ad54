/*
 * SetSound must run before Start, which plays the voice clip once and then the source's own clip
 * 1.6 seconds later.
 */
using UnityEngine;

public class MenuSound : MonoBehaviour 
{
	private AudioSource g_audio;
	private AudioClip	g_acVoice;

	// Use this for initialization
	void Start () 
	{
		g_audio.PlayOneShot( g_acVoice );
		Invoke ( "PlaySound", 1.6f );
	}
	
	private void PlaySound() {
		g_audio.Play();
	}
	
	public void SetSound( AudioSource p_audioSource, AudioClip p_audioClip ) {
		g_audio = p_audioSource;
		g_acVoice = p_audioClip;
	}
}
