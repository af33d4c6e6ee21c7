/*
 * Owns the ambient loops and a small pool of footstep players. Awake builds two looping
 * AudioSources on this object and three positional footstep sources. Update ramps the bird loop's
 * volume by one unit per second, toward its target or toward zero, while one of two fade flags is
 * set. Each fade call clears the opposite flag, so only one direction runs at a time.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

	public AudioClip AmbientUccelli;
	public AudioClip AmbientFoglie;
	public AudioClip Footstep1;
	public AudioClip Footstep2;
	public AudioClip Footstep3;
	/// <summary>
	/// Target volume for the bird loop; Awake starts the loop at this level and fade-in stops here.
	/// </summary>
	private float AmbientLoopBirdsVolume=0.15f;

	private AudioSource AmbientLoopBirds;
	private AudioSource AmbientLoopFoglie;
	private Audio3DSource[] footsteps;

	private bool AmbientLoopBirdsFadeIn;
	private bool AmbientLoopBirdsFadeOut;

	private void Awake()
	{
		AmbientLoopBirds=LoadSourceLoop(AmbientUccelli,AmbientLoopBirdsVolume);
		AmbientLoopFoglie=LoadSourceLoop(AmbientFoglie,0.5f);
		footsteps=new Audio3DSource[3];
		footsteps[0]=Audio3DSource.Load3DSource(Footstep1,0.3f);
		footsteps[1]=Audio3DSource.Load3DSource(Footstep2,0.3f);
		footsteps[2]=Audio3DSource.Load3DSource(Footstep3,0.3f);
	}

	private void Update()
	{
		if(AmbientLoopBirdsFadeIn)
		{
			AmbientLoopBirds.volume+=Time.deltaTime;
			// Overshoot is clamped: starting from 0 with deltaTime 0.02, the volume reaches 0.16
			// on the eighth frame and is set back to 0.15.
			if(AmbientLoopBirds.volume>AmbientLoopBirdsVolume)
			{
				AmbientLoopBirds.volume=AmbientLoopBirdsVolume;
				AmbientLoopBirdsFadeIn=false;
			}
		}
		if(AmbientLoopBirdsFadeOut)
		{
			AmbientLoopBirds.volume-=Time.deltaTime;
			if(AmbientLoopBirds.volume<=0)
			{
				AmbientLoopBirds.volume=0;
				AmbientLoopBirdsFadeOut=false;
			}
		}
	}

	public void PlayAmbientLoopBirds()
	{
		AmbientLoopBirds.Play();
	}

	public void StopAmbientLoopBirds()
	{
		AmbientLoopBirds.Stop();
	}

	public void FadeInAmbientLoopBirds()
	{
		AmbientLoopBirdsFadeOut=false;
		AmbientLoopBirdsFadeIn=true;
	}

	public void FadeOutAmbientLoopBirds()
	{
		AmbientLoopBirdsFadeIn=false;
		AmbientLoopBirdsFadeOut=true;
	}

	public void PlayAmbientLoopFoglie()
	{
		AmbientLoopFoglie.Play();
	}

	public void StopAmbientLoopFoglie()
	{
		AmbientLoopFoglie.Stop();
	}

	public void PlayFootstep(Vector3 position)
	{
		// Starts at a random footstep source and steps forward, wrapping around, past busy ones.
		// After at most three steps it plays the current source even if every source is busy, and
		// Play then ignores the call.
		int i=Random.Range(0,footsteps.Length);
		for(int j=0;footsteps[i].isPlaying() && j<footsteps.Length;j++)
		{
			i++;
			if(i>=footsteps.Length)
			{
				i=0;
			}
		}
		footsteps[i].Play(position);
	}

	private AudioSource LoadSource(AudioClip clip)
	{
		AudioSource toReturn=gameObject.AddComponent<AudioSource>();
		toReturn.clip=clip;
		return toReturn;
	}

	private AudioSource LoadSource(AudioClip clip,float volume)
	{
		AudioSource toReturn=gameObject.AddComponent<AudioSource>();
		toReturn.clip=clip;
		toReturn.volume=volume;
		return toReturn;
	}

	private AudioSource LoadSourceLoop(AudioClip clip,float volume)
	{
		AudioSource toReturn=gameObject.AddComponent<AudioSource>();
		toReturn.clip=clip;
		toReturn.volume=volume;
		toReturn.loop=true;
		return toReturn;
	}
}
