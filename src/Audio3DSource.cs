/*
 * Wraps a positional AudioSource on a prefab instantiated from Resources. The static loaders
 * create the object and attach or reuse an AudioSource with a 10-unit max distance. Play moves the
 * object to a point before starting the clip, and does nothing while the clip is still sounding.
 */
using UnityEngine;

public class Audio3DSource : MonoBehaviour
{
	private AudioSource audioSource;

	public static Audio3DSource Load3DSource(AudioClip clip)
	{
		Audio3DSource toReturn=((GameObject)Instantiate(Resources.Load("Audio/audio3DSource"))).GetComponent<Audio3DSource>();
			toReturn.SetSound(clip);
		return toReturn;
	}

	public static Audio3DSource Load3DSource(AudioClip clip,float volume)
	{
		Audio3DSource toReturn=((GameObject)Instantiate(Resources.Load("Audio/audio3DSource"))).GetComponent<Audio3DSource>();
			toReturn.SetSound(clip,volume);
		return toReturn;
	}

	public bool isPlaying()
	{
		return audioSource.isPlaying;
	}
	
	public void Play(Vector3 pos)
	{
		// A call made while the clip is playing is dropped: the sound is neither restarted nor
		// moved.
		if(!audioSource.isPlaying)
		{
			gameObject.transform.position=pos;
			audioSource.Play();
		}
	}
	
	private void SetSound(AudioClip clip)
	{
		if(audioSource==null)
		{
			audioSource=gameObject.AddComponent<AudioSource>();
		}
		audioSource.clip=clip;
		audioSource.maxDistance=10;
	}

	private void SetSound(AudioClip clip,float volume)
	{
		if(audioSource==null)
		{
			audioSource=gameObject.AddComponent<AudioSource>();
		}
		audioSource.clip=clip;
		audioSource.maxDistance=10;
		audioSource.volume=volume;
	}
}
