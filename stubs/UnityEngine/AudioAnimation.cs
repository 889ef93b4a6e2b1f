// Plain stand-in for the Unity engine (no Unity here): animation, audio and particles. No sound is made and nothing
// moves: each keeps the state the scripts set (clip played, animator bools, sound playing, emission), for the host
// and tests to read.
using System.Collections.Generic;

namespace UnityEngine
{
	// Legacy animation: the clip last played or faded to is the one playing.
	public class Animation : Behaviour
	{
		public string playingClip;

		public bool Play (string animation)
		{
			playingClip = animation;
			return true;
		}

		public void CrossFade (string animation)
		{
			playingClip = animation;
		}

		public bool IsPlaying (string name)
		{
			return playingClip == name;
		}
	}

	public class Animator : Behaviour
	{
		// The names of the bool parameters that are true.
		List<string> trueBools = new List<string>();

		public void SetBool (string name, bool value)
		{
			trueBools.Remove(name);
			if (value) trueBools.Add(name);
		}

		public bool GetBool (string name)
		{
			return trueBools.Contains(name);
		}
	}

	public class AudioClip : Object { }

	// A sound plays from Play until Stop.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startLifetime = 5f;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class ParticleEmitter : Component
	{
		public float minEnergy;
		public float maxEnergy;
	}
}
