// Part of the engine stand-in (stubs/UnityEngine): Animator and legacy Animation; parameters and states are kept, nothing is played.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>Animator controller asset; the stand-in holds no states or clips.</summary>
	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
	}

	/// <summary>State of one Animator layer. nameHash is the hash of the full path ("Layer.State").</summary>
	public struct AnimatorStateInfo
	{
		internal int m_fullPathHash;
		internal int m_shortNameHash;
		internal float m_normalizedTime;

		public int nameHash
		{
			get { return m_fullPathHash; }
		}

		/// <summary>Played part of the state; 1 or more once it has played through.</summary>
		public float normalizedTime
		{
			get { return m_normalizedTime; }
		}

		/// <summary>Whether this is the state with the given name or full path.</summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_fullPathHash || hash == m_shortNameHash;
		}
	}

	/// <summary>
	/// Animator stand-in: keeps its parameters and, per layer, the state last set by Play/CrossFade.
	/// There is no state machine: states change only through Play/CrossFade, a state counts as played
	/// through at once (normalizedTime 1), and there is never a transition (next state hash 0).
	/// </summary>
	public class Animator : Behaviour
	{
		private const string DefaultLayerName = "Base Layer";

		private static readonly Dictionary<int, string> s_hashed = new Dictionary<int, string>();
		private static uint[] s_crc_table;

		private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
		private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
		private readonly Dictionary<int, AnimatorStateInfo> m_states = new Dictionary<int, AnimatorStateInfo>();

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>Old name (Unity 4): the legacy Animation on this object.</summary>
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>CRC-32 of the UTF-8 text, as Unity hashes state and parameter names.</summary>
		public static int StringToHash(string name)
		{
			if (s_crc_table == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				s_crc_table = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc = s_crc_table[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			int hash = (int)(crc ^ 0xFFFFFFFFu);
			lock (s_hashed)
			{
				s_hashed[hash] = name;
			}
			return hash;
		}

		public void SetBool(string name, bool value) { m_bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool value; return m_bools.TryGetValue(id, out value) && value; }

		public void SetInteger(string name, int value) { m_ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int value; m_ints.TryGetValue(id, out value); return value; }

		public void SetFloat(string name, float value) { m_floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_floats[id] = value; }

		/// <summary>Triggers are kept as bools; with no state machine nothing consumes them.</summary>
		public void SetTrigger(string name) { m_bools[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_bools[id] = true; }
		public void ResetTrigger(string name) { m_bools[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { m_bools[id] = false; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			setState(stateName, layer);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			setState(stateNameHash, layer);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1)
		{
			setState(stateName, layer);
		}

		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1)
		{
			setState(stateNameHash, layer);
		}

		/// <summary>The layer's state as last set (hash 0 before any), played through.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			if (!m_states.TryGetValue(layerIndex, out info))
			{
				info.m_normalizedTime = 1f;
			}
			return info;
		}

		/// <summary>No transitions here: always the empty state (hash 0).</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		private void setState(int hash, int layer)
		{
			string name;
			bool known;
			lock (s_hashed)
			{
				known = s_hashed.TryGetValue(hash, out name);
			}
			if (known)
			{
				setState(name, layer);
				return;
			}
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_fullPathHash = hash;
			info.m_shortNameHash = hash;
			info.m_normalizedTime = 1f;
			m_states[layer < 0 ? 0 : layer] = info;
		}

		/// <summary>
		/// A name with a '.' is a full path. A short name takes the layer prefix of a full path
		/// the game has hashed that ends in it ("Common.Fw" for "Fw"), else "Base Layer.".
		/// </summary>
		private void setState(string name, int layer)
		{
			string short_name = name;
			string full_path = name;
			int dot = name.LastIndexOf('.');
			if (dot >= 0)
			{
				short_name = name.Substring(dot + 1);
			}
			else
			{
				full_path = DefaultLayerName + "." + name;
				lock (s_hashed)
				{
					if (!s_hashed.ContainsValue(full_path))
					{
						foreach (string hashed in s_hashed.Values)
						{
							if (hashed.EndsWith("." + name))
							{
								full_path = hashed;
								break;
							}
						}
					}
				}
			}
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_fullPathHash = StringToHash(full_path);
			info.m_shortNameHash = StringToHash(short_name);
			info.m_normalizedTime = 1f;
			m_states[layer < 0 ? 0 : layer] = info;
		}
	}

	/// <summary>Legacy animation player. Clips hold no frames here, so a Play finishes at once (isPlaying false).</summary>
	public class Animation : Behaviour
	{
		public bool isPlaying
		{
			get { return false; }
		}

		public bool Play()
		{
			return true;
		}

		public void Stop()
		{
		}
	}
}
