// Stand-in for Unity's audio: no sound is played, only the state and a log line.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log("AudioSource: play");
		}

		public void Stop()
		{
			isPlaying = false;
			Debug.Log("AudioSource: stop");
		}
	}
}
