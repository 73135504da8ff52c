/*
 * Plays one random clip from Sounds once at start, with pitch following Time.timeScale but never
 * below 0.5, and keeps re-applying that pitch every frame.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class AS_SoundOnHit : MonoBehaviour 
{
	private AudioSource audiosource;
	public AudioClip[] Sounds;
	
	void Start () 
	{
		if (audio != null)
			if (Sounds!= null)
				if (Sounds.Length > 0)
				{
					audiosource = audio;
					audiosource.pitch = Time.timeScale;
					if (audiosource.pitch < 0.5f)
						audiosource.pitch = 0.5f;
					audiosource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
				}
	}

	void Update()
	{
		if (audiosource != null)
		if (Sounds!= null)
		if (Sounds.Length > 0)
		{
			audiosource.pitch = Time.timeScale;
					if (audiosource.pitch < 0.5f)
						audiosource.pitch = 0.5f;
		}
	}
}
