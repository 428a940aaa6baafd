/*
 * Plays the assigned clip once, then switches to the loop clip and restarts it whenever it stops.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Sounds : MonoBehaviour {

	public AudioClip intro, loop, loopDanger;
	public bool playIntro, playLoop, playDanger;
	AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		audio = GetComponent<AudioSource>();
		playIntro = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This also fires on the first frame if nothing is playing yet.
		if(playIntro && !audio.isPlaying)
		{
			playIntro = false;
			playLoop = true;

			audio.clip = loop;
			audio.Play();
		}

		if(playLoop && !audio.isPlaying)
		{
			audio.Play();
		}
	}
}
