// Part of the engine stand-in (stubs/UnityEngine): audio components as plain data; no sound is made.
namespace UnityEngine
{
	/// <summary>Sound data asset; a blank clip has no samples (length 0, frequency 0).</summary>
	public class AudioClip : Object
	{
		/// <summary>Sample rate in Hz.</summary>
		public int frequency { get; internal set; }

		/// <summary>Length in seconds.</summary>
		public float length { get; internal set; }
	}

	/// <summary>Plays a clip: a plain stand-in, no sound; isPlaying is true from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		private bool m_playing;
		private bool m_paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public bool playOnAwake { get; set; } = true;

		/// <summary>Old (Unity 4) stereo pan, -1 left to 1 right.</summary>
		public float pan { get; set; }

		public bool isPlaying
		{
			get { return m_playing && !m_paused; }
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
		}

		/// <summary>Starts after delay seconds; with no sound made, it counts as playing at once.</summary>
		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		public void Pause()
		{
			m_paused = true;
		}

		/// <summary>Resumes a paused play; a stopped source stays stopped.</summary>
		public void UnPause()
		{
			m_paused = false;
		}
	}

	public static class AudioListener
	{
		/// <summary>Master volume, 0 to 1.</summary>
		public static float volume { get; set; } = 1f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
		public float lowpassResonaceQ { get; set; } = 1f;
	}

	public class AudioHighPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
		public float highpassResonaceQ { get; set; } = 1f;
	}

	public class AudioEchoFilter : Behaviour
	{
		public float delay { get; set; } = 500f;
		public float decayRatio { get; set; } = 0.5f;
		public float dryMix { get; set; } = 1f;
		public float wetMix { get; set; } = 1f;
	}

	public class AudioDistortionFilter : Behaviour
	{
		public float distortionLevel { get; set; } = 0.5f;
	}

	public class AudioChorusFilter : Behaviour
	{
		public float dryMix { get; set; } = 0.5f;
		public float wetMix1 { get; set; } = 0.5f;
		public float wetMix2 { get; set; } = 0.5f;
		public float wetMix3 { get; set; } = 0.5f;
		public float delay { get; set; } = 40f;
		public float rate { get; set; } = 0.8f;
		public float depth { get; set; } = 0.03f;
	}

	public enum AudioReverbPreset
	{
		Off,
		Generic,
		PaddedCell,
		Room,
		Bathroom,
		Livingroom,
		Stoneroom,
		Auditorium,
		Concerthall,
		Cave,
		Arena,
		Hangar,
		CarpetedHallway,
		Hallway,
		StoneCorridor,
		Alley,
		Forest,
		City,
		Mountains,
		Quarry,
		Plain,
		ParkingLot,
		SewerPipe,
		Underwater,
		Drugged,
		Dizzy,
		Psychotic,
		User
	}

	/// <summary>Reverb settings as data (room levels in mB, times in s, references in Hz).</summary>
	public class AudioReverbFilter : Behaviour
	{
		public AudioReverbPreset reverbPreset { get; set; } = AudioReverbPreset.User;
		public float dryLevel { get; set; }
		public float room { get; set; }
		public float roomHF { get; set; }
		public float roomLF { get; set; }
		public float roomRolloff { get; set; }
		public float decayTime { get; set; } = 1f;
		public float decayHFRatio { get; set; } = 0.5f;
		public float reflectionsLevel { get; set; } = -10000f;
		public float reflectionsDelay { get; set; }
		public float reverbLevel { get; set; }
		public float reverbDelay { get; set; } = 0.04f;
		public float hfReference { get; set; } = 5000f;
		/// <summary>Old (Unity 4) name of the low-frequency reference.</summary>
		public float lFReference { get; set; } = 250f;
		public float diffusion { get; set; } = 100f;
		public float density { get; set; } = 100f;
	}
}
