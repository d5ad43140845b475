/*
 * Runs one persistent sound manager over a fixed pool of Unity AudioSources. It reads a system
 * JSON with the slot count, master volume, voice-limit groups, volume categories and filter
 * groups, plus bank JSON, into static tables. Clip loaders fill m_clips under keys of the form
 * bank + "__" + clip. Play picks slots through GetSource's limit and priority rules, sets them up
 * in setPlayParameter and returns a packed play id; Stop, fade and pan calls decode that id.
 * Update runs the per-slot attack, release and local fades, then the global fade, with is_dirty
 * telling later stages to scale the volume instead of overwriting it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0162

internal partial class DSM : MonoBehaviour
{
    // Static
    // ---------------------------------------------------------------------------
    public const int SLOT_NUM_MAX = 255;
    /// <summary>
    /// Marks a missing slot byte in a play id. Play keeps -1 as the second slot of a single-slot
    /// sound, and -1 &amp; 0xff is 255, so those play ids carry this value in bits 8 to 15.
    /// </summary>
    public const int INVALID_SLOT_ID = 255;

    /// <summary>
    /// Set by the first Awake. Static entry points that check it return early, or return false or
    /// -1, while it is null.
    /// </summary>
    private static DSM s_instance = null; // instance
	// ---------------------------------------------------------------------------

	// Members
	// ---------------------------------------------------------------------------
	[SerializeField] List<AudioSource>					m_source;
	/// <summary>
	/// Holds one entry per slot with what that slot is playing; each entry keeps its slot index in
	/// id. Code that reads m_playinfo[i] next to m_source[i] relies on this list being sorted by
	/// id, and GetSource's other sort orders are undone before that happens.
	/// </summary>
	List<PlayInfo>										m_playinfo;
	/// <summary>
	/// Banks marked as set by SetBank or SetBankWithoutClip. GetClipNameListLocal lists clips only
	/// from these banks.
	/// </summary>
	List<string>										m_setbanks;
										
	/// <summary>
	/// Loaded clips keyed as bank + "__" + clip name. For a loop-head entry the plain key holds the
	/// loop part, and a second key with "_head" appended holds the intro.
	/// </summary>
	Dictionary<string, AudioClip>						m_clips;
	/// <summary>
	/// Filter groups from the system JSON, keyed by group name. A bank's filter_group selects one
	/// of them in setPlayParameter.
	/// </summary>
	Dictionary<string, Filter>							m_filter;
										
	/// <summary>
	/// Bank definitions indexed first by bank name, with the first five characters of the JSON key
	/// removed, and then by clip name. The table is static and is recreated by Awake.
	/// </summary>
	static Dictionary<string, Dictionary<string, Bank>>	s_bank;
	/// <summary>
	/// Holds the same Bank objects as s_bank, in JSON order. The loaders loop up to
	/// s_bank[bank].Count but index this list; both are filled from the same entries, so their
	/// counts match.
	/// </summary>
	static Dictionary<string, List<Bank>>               s_banklist;
										
	/// <summary>
	/// Slot count from the system JSON, clamped to SLOT_NUM_MAX.
	/// </summary>
	int													m_slot_num;
	/// <summary>
	/// Master multiplier used by CalcVolume; SetMasterVolume accepts values from 0 to 1.
	/// </summary>
	float												m_standard_volume;
	/// <summary>
	/// Length and elapsed time of the global fade started by FadeIn or FadeOut; Update resets both
	/// to 0 when the fade ends.
	/// </summary>
	float												m_end_fadetime;
	float												m_now_fadetime;
	/// <summary>
	/// Number of samples by which the loop part of a loop-head sound starts before the head clip
	/// ends. Play divides it by the head clip's frequency to get seconds.
	/// </summary>
	float												m_loop_delay_block = 1152.0f;
										
	/// <summary>
	/// Maps a voice-limit group name to its index. m_limit_num at that index is the largest number
	/// of sources in that group that may play at once.
	/// </summary>
	Dictionary<string, int>								m_limit_id;
	List<int>											m_limit_num;
										
	/// <summary>
	/// Maps a category name to its index. m_category_vol holds the current multipliers and
	/// m_category_default the startup values that the Restore calls copy back.
	/// </summary>
	Dictionary<string, int>								m_category_id;
	List<float>											m_category_vol;
	List<float>											m_category_default;

    /// <summary>
    /// Counts the load coroutines that are running. Each one increments it at the start and
    /// decrements it at the end, and IsLoadNow reports true while it is above zero.
    /// </summary>
    static int                                          s_is_loadasync;

    public bool                                         m_is_debug; // ---サウンドパラメータをデバッグでいじる場合のスイッチ---
    public State										m_state; // 内部処理状況
	// ---------------------------------------------------------------------------

	bool												m_is_use_filter; // パフォーマンスの為、フィルターを使用しないと決めた場合のスイッチ
	// ---------------------------------------------------------------------------
	// sound internal data structures
	// ---------------------------------------------------------------------------

	class Filter
	{
		/// <summary>
		/// Bitwise OR of the FilterFlag bits of the effect sections in this group. The three
		/// dictionaries hold that section's values under prefixed keys such as lp_cutoff_freq or
		/// rd_room.
		/// </summary>
		public	int				filter_flag;
		public	Dictionary<string, int>
								param_int;
		public	Dictionary<string, float>
								param_float;
		public	Dictionary<string, string>
								param_string;
	}

	/// <summary>
	/// One playable entry from a bank JSON. Bank objects are shared by reference: PlayInfo.bank
	/// points at them, and Stop(bank, name) finds playing slots by comparing references.
	/// </summary>
	class Bank
	{
		public	int				num;
		public string			name;
		public	string			wavname;
		public	float			volume;
		public	float			pan;
		/// <summary>
		/// False only when both pitch limits are 0. Otherwise each play draws a random pitch
		/// between pitch_down and pitch_up.
		/// </summary>
		public	bool			is_pitch;
		public	float			pitch_down;
		public	float			pitch_up;
		public	bool			is_loop;
		/// <summary>
		/// The sound is a one-shot head clip followed by a loop clip, played on two slots.
		/// </summary>
		public  bool			has_loophead;
		/// <summary>
		/// Seconds of fade-in when a play starts; setPlayParameter starts a ramp only when this is
		/// above 0.
		/// </summary>
		public	float			attack;
		/// <summary>
		/// Seconds of fade-out used by Stop(play_id); a value of 0 or less stops the slot at once.
		/// </summary>
		public	float			release;
		public	string			filter_group;
		public	string			comment;
		/// <summary>
		/// Index into m_limit_num, or -1 when the entry names no voice limit.
		/// </summary>
		public	int				voice_limit_id;
		public	string			voice_limit;
		/// <summary>
		/// Compared by GetSource: a new sound may replace an older one with a lower priority value.
		/// </summary>
		public	int				priority;
		/// <summary>
		/// Read by GetSource: when priorities are equal, a playing sound whose is_first is false
		/// can be replaced, and one with true cannot.
		/// </summary>
		public	bool			is_first;
		/// <summary>
		/// Category indices; CalcVolume multiplies the volume by the current value of each one.
		/// </summary>
		public	List<int>		category;
	}

	/// <summary>
	/// Runtime state of one slot. Update reads it every frame to run that slot's fades.
	/// </summary>
	class PlayInfo
	{
		public	AudioSource
						source;
		public	string			bankname;
		public	Bank			bank;
		public	float			start_time;
		/// <summary>
		/// Volume snapshot taken when a global fade starts; the global fade steps scale from it.
		/// </summary>
		public	float			tmp_volume;
		/// <summary>
		/// Attack/release ramp. A positive value fades in over that many seconds, a negative value
		/// releases over its absolute value, and 0 means no ramp.
		/// </summary>
		public	float			inout_time;
		/// <summary>
		/// Elapsed ramp time. It counts up during an attack and down, below zero, during a release,
		/// so it can be compared directly with inout_time.
		/// </summary>
		public	float			inout_nowtime;
		/// <summary>
		/// Per-play fade set by FadeInSlot or FadeOutSlot, with the same sign rule as inout_time.
		/// </summary>
		public	float			localfade_time;
		public	float			localfade_nowtime;
		/// <summary>
		/// Set once a stage has written this frame's volume, so later stages multiply the current
		/// volume instead of recomputing it. Update clears it at the start of each slot's step.
		/// </summary>
		public	bool			is_dirty;
		/// <summary>
		/// Slot index, fixed when the entry is created; sorting by this field puts the list back in
		/// slot order.
		/// </summary>
		public	int				id;
		/// <summary>
		/// Per-slot play id written by setPlayParameter. Calls decoded from a returned play id act
		/// only while this still matches, so a slot reused by a newer Play is left alone.
		/// </summary>
		public	int				playid;
	}

    /// <summary>
    /// Source of the UID part of play ids. It is read and then incremented on each Play that gets a
    /// first slot, and the value is shifted left 16 bits into the id.
    /// </summary>
    private static int s_call_count = 11;
	// ---------------------------------------------------------------------------

	public static DSM GetInstance()
	{
		// Returns the singleton, or null before the first Awake.
		if (DSM.s_instance == null)
        {
            return null;
        }

        return DSM.s_instance;
	}

	// ---------------------------------------------------------------------------

	void Awake()
	{
		// A second DSM destroys its own GameObject, so the first instance and its static tables
		// stay in place.
		if (DSM.s_instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			// The manager survives scene loads. The slot objects created below are also kept and
			// are parented under it.
			DontDestroyOnLoad(gameObject);

			s_instance = this;
			m_standard_volume		= 1.0f;
			m_state					= State.STARTLOAD;
            // The bank tables are recreated here and then filled by the JSON reads below.
            // s_instance is already set at this point; ReadBank needs it to look up voice-limit
            // and category names.
            s_bank                  = new Dictionary<string, Dictionary<string, Bank>>();
            s_banklist              = new Dictionary<string, List<Bank>>();

            // Debug mode reads the system file from Debug/Sound and then reads every other
            // TextAsset in that folder as a bank file. Otherwise only Sound/SoundWork is read, and
            // any bank it carries is parsed with it.
            if (m_is_debug)
            {
                TextAsset ta = (TextAsset)Resources.Load("Debug/Sound/SoundWork", typeof(TextAsset));
                ReadSystemJson(ta.text);

                TextAsset[] tas = Resources.LoadAll<TextAsset>("Debug/Sound");

                if (tas != null)
                {
                    foreach (TextAsset v in tas)
                    {
                        if (v.name == "SoundWork")
                            continue;

                        ReadBank(v.text);
                    }
                }
                else
                {
                    Debug.Log("No TextAssets.");
                }
            }
            else
            {
                TextAsset ta = (TextAsset)Resources.Load("Sound/SoundWork", typeof(TextAsset));
                ReadSystemJson(ta.text);
            }

			// Slot creation must come after ReadSystemJson, which sets m_slot_num.
			// Inspector-assigned sources are counted: with 2 given and m_slot_num 8, six objects
			// named AudioSourceForDSM2 to AudioSourceForDSM7 are added.
			if (m_source == null)
			{
				m_source = new List<AudioSource>(m_slot_num);
			}

			int id = m_source.Count;
			while (m_source.Count < m_slot_num)
			{
				GameObject go = new GameObject();
				go.name = "AudioSourceForDSM" + id;
				
				DontDestroyOnLoad(go);

				go.AddComponent<AudioSource>();
				m_source.Add(go.GetComponent<AudioSource>());
                go.transform.parent = gameObject.transform;

				id++;
			}

			// m_playinfo

			m_playinfo = new List<PlayInfo>(m_source.Count);
			// PlayInfo i is tied to source i and gets id i, which is the order that later sorts by
			// id restore.
			for (int i = 0; i < m_source.Count; i++)
			{
				m_playinfo.Add(new PlayInfo());
				
				m_playinfo[i].start_time		= 0.0f;
				m_playinfo[i].source			= m_source[i];
                // Sources play only through Play and PlayDelayed.
                m_playinfo[i].source.playOnAwake = false;
				m_playinfo[i].bank				= null;
				m_playinfo[i].start_time		= 0.0f;
				m_playinfo[i].tmp_volume		= 0.0f;
				m_playinfo[i].inout_time		= 0.0f;
				m_playinfo[i].inout_nowtime		= 0.0f;
				m_playinfo[i].localfade_time	= 0.0f;
				m_playinfo[i].localfade_nowtime	= 0.0f;
				m_playinfo[i].is_dirty			= false;
				m_playinfo[i].id				= i;
                m_playinfo[i].playid            = 0;
			}

			// m_is_use_filter

			m_is_use_filter = false;
			// Filter components are added only when the system JSON defines at least one filter
			// group. Every source then gets one of each effect, disabled, and setPlayParameter
			// switches on the ones a bank's group needs.
			if (0 < m_filter.Count)
			{
				m_is_use_filter = true;
				
				foreach (AudioSource v in m_source)
				{
					GameObject go = v.gameObject;

					Behaviour bah = go.AddComponent<AudioLowPassFilter>();
					bah.enabled = false;

					bah = go.AddComponent<AudioHighPassFilter>();
					bah.enabled = false;

					bah = go.AddComponent<AudioEchoFilter>();
					bah.enabled = false;

					bah = go.AddComponent<AudioDistortionFilter>();
					bah.enabled = false;

					bah = go.AddComponent<AudioReverbFilter>();
					bah.enabled = false;

					bah = go.AddComponent<AudioChorusFilter>();
					bah.enabled = false;
				}
			}

			// Setup is finished; IsReady reports true from here on.
			m_state = State.WAIT;

			// m_clips is created after the JSON reads, which do not touch it. Every clip loader
			// and Play need it.
			m_clips			= new Dictionary<string, AudioClip>();
			m_setbanks		= new List<string>();

            // No load coroutine is running yet.
            s_is_loadasync = 0;
        }
    }

	// ---------------------------------------------------------------------------

	public void LoadAssetBundle(AssetBundle ab)
	{

	}

    // ---------------------------------------------------------------------------
	//              バンク情報読み込み
	//------------------------------------------------------------------------------
	// string jsonstr - サウンドのパラメーターが格納されたjsonファイルの文字列データを指定してください。
	//------------------------------------------------------------------------------
	public static void ReadBank(string jsonstr)
	{
		// Needs the instance, because the parser looks up voice-limit and category names in the
		// maps that ReadSystemJson built.
		if(s_instance == null)
		{
			Debug.Log("Not Initialized DSM.");
			return;
		}
		
		// Every space, tab, line break and full-width space is stripped before parsing, including
		// those inside string values. Clip names, wav names and comments therefore lose their
		// spaces too.
		jsonstr	= jsonstr.Replace(" ",      string.Empty);
		jsonstr	= jsonstr.Replace("\t",     string.Empty);
		jsonstr	= jsonstr.Replace("\r",     string.Empty);
		jsonstr	= jsonstr.Replace("\n",     string.Empty);
		jsonstr = jsonstr.Replace("　",      string.Empty);
		
		Boomlagoon.JSON.JSONObject		jobj;
		jobj = Boomlagoon.JSON.JSONObject.Parse(jsonstr);

		ReadBank(jobj);
	}

	// ---------------------------------------------------------------------------

	static void ReadBank(Boomlagoon.JSON.JSONObject jobj)
	{
		// Each member of "Bank" is one bank: its value is an array of clip entries, and its key
		// without its first five characters becomes the bank name.
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> ja in jobj.GetObject("Bank"))
		{
			Dictionary<string, Bank>	table	= new Dictionary<string, Bank>();
            List<Bank>                  list    = new List<Bank>();

			foreach (Boomlagoon.JSON.JSONValue jv in ja.Value.Array)
			{
				Boomlagoon.JSON.JSONObject	jo	= jv.Obj;

				Bank	b		= new Bank();
				b.num			= (int)jo.GetNumber("Number");
				b.name			= jo.GetString("ClipName");
				b.wavname		= jo.GetString("WavName");
				b.volume		= (float)jo.GetNumber("Volume");
				b.pan			= (float)jo.GetNumber("Pan");
				b.pitch_down	= (float)jo.GetNumber("DownLimitPitch");
				b.pitch_up		= (float)jo.GetNumber("UpLimitPitch");
				// Example: limits 0.9 and 1.1 give is_pitch true; limits 0 and 0 give false, and
				// setPlayParameter then uses a pitch of 1.
				b.is_pitch		= (b.pitch_down == 0.0f && b.pitch_up == 0.0f) ? false : true;
				b.is_loop		= jo.GetBoolean("Loop");
				b.has_loophead	= jo.GetBoolean("IsLoopHead");
				b.attack		= (float)jo.GetNumber("Attack");
				b.release		= (float)jo.GetNumber("Release");
				b.filter_group	= jo.GetString("FilterGroup");
				b.comment		= jo.GetString("Comment");
				// Turns escaped sequences left in the comment text back into a newline and a
				// double quote.
				b.comment		= b.comment.Replace("\\\\n", "\n");
				b.comment		= b.comment.Replace("\\\"", "\"");

				b.voice_limit	= jo.GetString("VoiceLimit");
				if (!string.IsNullOrEmpty(b.voice_limit))
				{
					// The limit name must exist in the system VoiceLimit table, or the dictionary
					// lookup throws KeyNotFoundException.
					b.voice_limit_id = s_instance.m_limit_id[b.voice_limit];
				}
				else
				{
					b.voice_limit_id = -1;
				}

				b.priority		= (int)jo.GetNumber("Priority");
				b.is_first		= jo.GetBoolean("First");
				b.category		= new List<int>();

				foreach(Boomlagoon.JSON.JSONValue cjv in jo.GetArray("Category"))
				{
                    // Each category name must likewise exist in the system Category table.
                    b.category.Add(s_instance.m_category_id[cjv.Str]);
				}

				// A repeated ClipName within one bank makes Dictionary.Add throw
				// ArgumentException.
				table.Add(b.name, b);
                list.Add(b);
			}

			string key_name = ja.Key.Remove(0, 5); // "BANK_" 文字列を取り除く

			// Reading a bank name that is already present also throws, so RemoveBank has to run
			// before a bank is read again.
			s_bank.Add(key_name, table);
            s_banklist.Add(key_name, list);
        }
	}

	// ---------------------------------------------------------------------------

	public static bool IsReadBank(string bank_name)
	{
		// True once definitions for this bank have been read, whether or not any of its clips are
		// loaded.
		if (s_instance == null)
		{
			return false;
		}

		return s_bank.ContainsKey(bank_name);
	}

	// ---------------------------------------------------------------------------

	public static bool IsReadBankClip(string bank_name, string clip_name)
	{
		// Checks the definition only; the clip itself may not be loaded.
		if (s_instance == null)
		{
			return false;
		}

		if (!s_bank.ContainsKey(bank_name))
		{
			return false;
		}

		if (!s_bank[bank_name].ContainsKey(clip_name))
		{
			return false;
		}

		return true;
	}

	// ---------------------------------------------------------------------------

	public static void RemoveBank(string bank_name)
	{
		if (s_instance == null)
		{
			return;
		}

		if (s_bank.ContainsKey(bank_name))
		{
			// The bank's loaded clips and set mark are cleared before its definitions are dropped,
			// so no m_clips entry is left for an unknown bank.
			ClearBank(bank_name);

			s_bank.Remove(bank_name);
            s_banklist.Remove(bank_name);
		}
	}

	// ---------------------------------------------------------------------------
	//               システム初期状態読み込み-------------------
	//------------------------------------------------------------------------------
	// string jsonstr - システムのパラメーターが格納されたjsonファイルの文字列データを指定してください。
	//------------------------------------------------------------------------------

	void ReadSystemJson(string jsonstr)
	{
		// Whitespace is stripped here as in ReadBank(string), before parsing.
		jsonstr	= jsonstr.Replace(" ", string.Empty);
		jsonstr	= jsonstr.Replace("\t", string.Empty);
		jsonstr	= jsonstr.Replace("\r", string.Empty);
		jsonstr	= jsonstr.Replace("\n", string.Empty);
		jsonstr	= jsonstr.Replace("　", string.Empty);
		
		Boomlagoon.JSON.JSONObject	jobj;
		jobj	= Boomlagoon.JSON.JSONObject.Parse(jsonstr);
		
		// ------------------------

		m_slot_num			= (int)jobj.GetObject("System").GetNumber("SoundSlotNum");
		// Example: a SoundSlotNum of 300 logs "Slot num over" and becomes 255.
		if (SLOT_NUM_MAX < m_slot_num)
		{
			Debug.Log("Slot num over");
			m_slot_num = SLOT_NUM_MAX;
		}

		m_standard_volume	= (float)jobj.GetObject("System").GetNumber("Volume");

		// ------------------------

		int iteratorNum		= 0;
		m_limit_id			= new Dictionary<string, int>();
		m_limit_num			= new List<int>();
		// Voice-limit ids follow JSON member order: the first limit gets 0, the next 1, and so on.
		// Each value is the number of sources allowed to play at once in that group.
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> ja in jobj.GetObject("System").GetObject("VoiceLimit"))
		{
			m_limit_id.Add(ja.Key,	iteratorNum++);
			m_limit_num.Add((int)ja.Value.Number);

		}

		// ----

		iteratorNum			= 0;
		m_category_id		= new Dictionary<string, int>();
		m_category_vol		= new List<float>();
		m_category_default	= new List<float>();
		// Categories are numbered the same way, and each value becomes both the current and the
		// default multiplier.
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> ja in jobj.GetObject("System").GetObject("Category"))
		{
			m_category_id.Add(ja.Key, iteratorNum++);
			m_category_vol.Add((float)ja.Value.Number);
			m_category_default.Add((float)ja.Value.Number);
		}

		// ----

		m_filter			= new Dictionary<string, Filter>();
		// Each member of "Filter" is one group. Each known effect section in it sets its flag bit
		// and copies its parameters; section names not listed in the switch are skipped.
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> ja in jobj.GetObject("Filter"))
		{
			Filter	tmp_filter = new Filter();
			tmp_filter.filter_flag		= 0;
			tmp_filter.param_int		= new Dictionary<string, int>();
			tmp_filter.param_float		= new Dictionary<string, float>();
			tmp_filter.param_string		= new Dictionary<string, string>();

			Boomlagoon.JSON.JSONObject	jo	= ja.Value.Obj;
			foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> jv in jo)
			{
				switch (jv.Key)
				{
				case "LowPassFilter":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.LOWPASS;

					tmp_filter.param_int.Add("lp_cutoff_freq",
												(int)jv.Value.Obj.GetNumber("CutOff_Freq"));

					tmp_filter.param_float.Add("lp_resonanceq",
												(float)jv.Value.Obj.GetNumber("ResonanceQ"));
					break;

				case "HighPassFilter":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.HIGHPASS;

					tmp_filter.param_int.Add("hp_cutoff_freq",
												(int)jv.Value.Obj.GetNumber("CutOff_Freq"));

					tmp_filter.param_float.Add("hp_resonanceq",
												(float)jv.Value.Obj.GetNumber("ResonanceQ"));
					break;

				case "Echo":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.ECHO;

					tmp_filter.param_int.Add("ec_delay",
												(int)jv.Value.Obj.GetNumber("Delay"));

					tmp_filter.param_float.Add("ec_decayratio", 
												(float)jv.Value.Obj.GetNumber("DecayRatio"));

					tmp_filter.param_float.Add("ec_drymix",
												(float)jv.Value.Obj.GetNumber("DryMix"));

					tmp_filter.param_float.Add("ec_wetmix",
												(float)jv.Value.Obj.GetNumber("WetMix"));
					break;

				case "Distortion":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.DISTORTION;
					tmp_filter.param_float.Add("dt_level", (float)jv.Value.Obj.GetNumber("Distortion_Level"));
					break;

				// A group may carry both reverb sections. setPlayParameter then applies the
				// preset.
				case "Reverb_Preset":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.REVERB_PRESET;
					tmp_filter.param_string.Add("rp_preset", jv.Value.Obj.GetString("Reverb_Preset"));
					break;

				case "Reverb_Detail":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.REVERB_DETAIL;

					tmp_filter.param_float.Add("rd_dry_level",
												(float)jv.Value.Obj.GetNumber("Dry_Level"));

					tmp_filter.param_float.Add("rd_room",
												(float)jv.Value.Obj.GetNumber("Room"));

					tmp_filter.param_float.Add("rd_room_lf",
												(float)jv.Value.Obj.GetNumber("Room_LF"));

					tmp_filter.param_float.Add("rd_room_hf",
												(float)jv.Value.Obj.GetNumber("Room_HF"));

					tmp_filter.param_float.Add("rd_decay_time",
												(float)jv.Value.Obj.GetNumber("Decay_Time"));

					tmp_filter.param_float.Add("rd_decay_hfratio",
												(float)jv.Value.Obj.GetNumber("Decay_HFRatio"));

					tmp_filter.param_float.Add("rd_reflevel",
												(float)jv.Value.Obj.GetNumber("Reflections_Level"));

					tmp_filter.param_float.Add("rd_refdelay",
												(float)jv.Value.Obj.GetNumber("Reflections_Delay"));

					tmp_filter.param_float.Add("rd_hfreference",
												(float)jv.Value.Obj.GetNumber("HFReference"));

					tmp_filter.param_float.Add("rd_lfreference",
												(float)jv.Value.Obj.GetNumber("LFReference"));

					tmp_filter.param_float.Add("rd_reverb_delay",
												(float)jv.Value.Obj.GetNumber("Reverb_Delay"));

					tmp_filter.param_float.Add("rd_reverb_level",
												(float)jv.Value.Obj.GetNumber("Reverb_Level"));

					tmp_filter.param_float.Add("rd_diffusion",
												(float)jv.Value.Obj.GetNumber("Diffusion"));

					tmp_filter.param_float.Add("rd_density",
												(float)jv.Value.Obj.GetNumber("Density"));

					tmp_filter.param_float.Add("rd_room_rolloff_factor",
												(float)jv.Value.Obj.GetNumber("Room_Rolloff_Factor"));
					break;

				case "Chorus":
					tmp_filter.filter_flag	= tmp_filter.filter_flag | (int)FilterFlag.CHORUS;

					tmp_filter.param_float.Add("ch_drymix",
												(float)jv.Value.Obj.GetNumber("Dry_Mix"));

					tmp_filter.param_float.Add("ch_wetmix1",
												(float)jv.Value.Obj.GetNumber("Wet_Mix_1"));

					tmp_filter.param_float.Add("ch_wetmix2",
												(float)jv.Value.Obj.GetNumber("Wet_Mix_2"));

					tmp_filter.param_float.Add("ch_wetmix3",
												(float)jv.Value.Obj.GetNumber("Wet_Mix_3"));

					tmp_filter.param_float.Add("ch_delay",
												(float)jv.Value.Obj.GetNumber("Delay"));

					tmp_filter.param_float.Add("ch_rate",
												(float)jv.Value.Obj.GetNumber("Rate"));

					tmp_filter.param_float.Add("ch_depth",
												(float)jv.Value.Obj.GetNumber("Depth"));
					break;
				}
			}

			// A repeated group name makes Add throw.
			m_filter.Add(ja.Key, tmp_filter);
		}
		
		// ---------------------------------------------
        ReadBank(jobj);
	}

	// ---------------------------------------------------------------------------

	void Update()
	{
		// Per-slot stages run before the global fade, so the global step can scale volumes that
		// these stages already set in the same frame.
		for (int i = 0; i < m_source.Count; i++)
		{
			PlayInfo info = m_playinfo[i];
			// Starts each frame with no stage having written this slot's volume.
			info.is_dirty = false;

			// InOut

			if (0.0f < info.inout_time)
			{
				// Attack: the volume rises linearly from 0 to CalcVolume. Example: an attack of
				// 0.5 s after 0.2 s gives 0.4 of full volume; once 0.5 s has passed the ramp ends
				// at full volume.
				info.inout_nowtime += Time.deltaTime;
				if (info.inout_time <= info.inout_nowtime)
				{
					info.inout_time = 0.0f;
					// Full volume is recomputed from the bank, so master or category changes made
					// during the ramp are included.
					m_source[i].volume = CalcVolume(info.bank);
					info.is_dirty = true;
				}
				else
				{
					float val = info.inout_nowtime / info.inout_time;
					m_source[i].volume = CalcVolume(info.bank) * val;
					info.is_dirty = true;
				}
			}
			else if (info.inout_time < 0.0f)
			{
				// Release: nowtime goes negative, so both values are negative. Example: a release
				// of 0.5 gives inout_time -0.5; at nowtime -0.1, val = 1 - (-0.1 / -0.5) = 0.8. At
				// -0.5 the slot is silenced and stopped.
				info.inout_nowtime -= Time.deltaTime;
				if (info.inout_nowtime <= info.inout_time)
				{
					info.inout_time = 0.0f;
					m_source[i].volume = 0.0f;
					// null参照ためるから
					m_source[i].Stop();
					info.is_dirty = true;
				}
				else
				{
					float val = 1.0f - info.inout_nowtime / info.inout_time;
					// As in the local fade-out below: a slot already stopped when its release began loses
					// its bank to GetSource.
					if (info.bank != null)
					{
						m_source[i].volume = CalcVolume(info.bank) * val;
					}
					info.is_dirty = true;
				}
			}

			// LocalFade

			if (0.0f < info.localfade_time)
			{
				// A local fade-in ramps like the attack. If an attack or release already set the
				// volume this frame, it scales that value instead of recomputing it.
				info.localfade_nowtime += Time.deltaTime;
				if (info.localfade_time <= info.localfade_nowtime)
				{
					info.localfade_time = 0.0f;
					if (!info.is_dirty)
					{
						if (info.bank != null)
						{
							m_source[i].volume = CalcVolume(info.bank);
						}
					}
					else
					{
						// At the end of a local fade-in, a volume already set this frame is kept
						// as it is.
						m_source[i].volume *= 1.0f;
					}
					info.is_dirty = true;
				}
				else
				{
					float val = info.localfade_nowtime / info.localfade_time;
					if (!info.is_dirty)
					{
						if (info.bank != null)
						{
							m_source[i].volume = CalcVolume(info.bank) * val;
						}
					}
					else
					{
						m_source[i].volume *= val;
					}
					info.is_dirty = true;
				}
			}
			else if (info.localfade_time < 0.0f)
			{
				// A local fade-out counts down the same way as a release. When it ends, the slot
				// is silenced and stopped whatever its attack state.
				info.localfade_nowtime -= Time.deltaTime;
				if (info.localfade_nowtime <= info.localfade_time)
				{
					info.localfade_time = 0.0f;
					m_source[i].volume = 0.0f;
					// null参照ためるから
					m_source[i].Stop();
					info.is_dirty = true;
				}
				else
				{
					float val = 1.0f - info.localfade_nowtime / info.localfade_time;
					if (info.is_dirty)
					{
						m_source[i].volume *= val;
					}
					else
					{
						if (info.bank != null)
						{
							m_source[i].volume = CalcVolume(info.bank) * val;
						}
					}
					info.is_dirty = true;
				}
			}
		}

		// Of these states, only FADEIN and FADEOUT do per-frame work.
		switch (m_state)
		{
			case State.STARTLOAD:
				break;

			case State.LOADSYSTEM:
				break;

			case State.LOADBANK:
				break;

			case State.LOADCLIP:
				break;

			case State.WAIT:
				break;

			case State.PAUSE:
				break;

			case State.FADEIN:
				// When the global fade-in ends, each slot gets back its snapshot volume, except
				// slots whose own fades already set a volume this frame.
				m_now_fadetime += Time.deltaTime;
				if (m_end_fadetime <= m_now_fadetime)
				{
					foreach (PlayInfo v in m_playinfo)
					{
						if (!v.is_dirty)
						{
							v.source.volume = v.tmp_volume;
						}
					}
					m_now_fadetime = 0.0f;
					m_end_fadetime = 0.0f;
					m_state = State.WAIT;
				}
				else
				{
					UpdateFadeIn();
				}
				break;

			case State.FADEOUT:
				m_now_fadetime += Time.deltaTime;
				if (m_end_fadetime <= m_now_fadetime)
				{
					// The global fade-out ends with every source stopped, skipping release ramps,
					// and the state back to WAIT. A fade time of 0 ends on the next Update.
					StopAll();

					m_now_fadetime = 0.0f;
					m_end_fadetime = 0.0f;
					m_state = State.WAIT;
				}
				else
				{
					UpdateFadeOut();
				}
				break;
		}

    }

	// ---------------------------------------------------------------------------
	//                   サウンド準備完了の有無-------------------
	//------------------------------------------------------------------------------
	// 戻り値： 準備が完了したら true 、そうでなければ false
	//------------------------------------------------------------------------------

	public static bool IsReady()
	{
		// Not ready without an instance, or in one of the three load states. STARTLOAD, WAIT,
		// PAUSE and the fade states all count as ready.
		if (s_instance == null)
		{
			return false;
		}

		if (s_instance.m_state == State.LOADSYSTEM ||
			s_instance.m_state == State.LOADBANK ||
			s_instance.m_state == State.LOADCLIP)
		{
			return false;
		}

		return true;
	}

	// ---------------------------------------------------------------------------

	public static void ChangeCategoryVolume(string cat, float vol)
	{
		if (s_instance == null)
		{
			return;
		}

		// An unknown category name throws KeyNotFoundException. RecalcVolume then updates slots
		// that are not fading; fading slots pick up the new value through CalcVolume on their next
		// Update.
		s_instance.m_category_vol[s_instance.m_category_id[cat]] = vol;
		RecalcVolume();
	}

	// ---------------------------------------------------------------------------

	public static void RestoreCategoryVolume(string cat)
	{
		if (s_instance == null)
		{
			return;
		}

		// Copies this category's startup value back and reapplies volumes.
		s_instance.m_category_vol[s_instance.m_category_id[cat]] = s_instance.m_category_default[s_instance.m_category_id[cat]];
		RecalcVolume();
	}

	// ---------------------------------------------------------------------------

	public static void RestoreCategoryVolumeAll(string cat)
	{
		if (s_instance == null)
		{
			return;
		}

		// Every category goes back to its startup value.
		for (int i = 0; i < s_instance.m_category_vol.Count; i++)
		{
			s_instance.m_category_vol[i] = s_instance.m_category_default[i];
		}

		RecalcVolume();
	}

	// ---------------------------------------------------------------------------

	public static void ReadClipsFromResources(string bankname)
	{
		if (s_instance == null)
		{
			return;
		}

		// Synchronous load of every clip in the bank, from Debug/Sound in debug mode and from
		// Sound otherwise. Example: bank se, clip jump, wavname se_jump gives the path
		// Sound/se/se_jump and the key se__jump.
		if (s_instance.m_is_debug)
		{
            // Dictionary.Add throws if a key is already present, so none of the bank's clips may
            // be loaded yet; SetBank clears them first. If an asset is missing, Resources.Load
            // returns null and null is stored as the clip.
            for (int i = 0; i < s_bank[bankname].Count; i++)
            {
                if (s_banklist[bankname][i].has_loophead)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Debug/Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                    ac = (AudioClip)Resources.Load("Debug/Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else if (s_banklist[bankname][i].is_loop)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Debug/Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else
                {
                    AudioClip ac = (AudioClip)Resources.Load("Debug/Sound/" + bankname + "/" + s_banklist[bankname][i].wavname, typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
            }
		}
		else
		{
            for (int i = 0; i < s_bank[bankname].Count; i++)
            {
                if (s_banklist[bankname][i].has_loophead)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                    ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else if (s_banklist[bankname][i].is_loop)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname, typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
            }
		}
	}

    // ---------------------------------------------------------------------------

    public static bool IsLoadNow()
    {
        // True while at least one load coroutine is between its increment and its decrement.
        if (0 < s_is_loadasync)
            return true;

        return false;
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipsFromResourcesAsync(string bankname)
    {
        if (s_instance == null)
        {
            return;
        }

        // Coroutines need a MonoBehaviour, so the static call goes through the instance.
        s_instance.ReadClipsFromResourcesAsyncCall(bankname);
    }

    private void ReadClipsFromResourcesAsyncCall(string bankname)
    {
        StartCoroutine(ReadClipsFromResourcesCoroutine(bankname));
    }

    // ---------------------------------------------------------------------------

    IEnumerator ReadClipsFromResourcesCoroutine(string bankname)
    {
        // The counter brackets the whole coroutine. Clips appear one by one as each request
        // completes, and IsLoadNow stays true until the last one is stored. This path reads only
        // under Sound/, even in debug mode.
        s_is_loadasync++;

        for (int i = 0; i < s_bank[bankname].Count; i++)
        {
            if (s_banklist[bankname][i].has_loophead)
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return rr;
                ac = rr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
            else if (s_banklist[bankname][i].is_loop)
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
            else
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname, typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
        }

        s_is_loadasync--;
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipSingleFromResources(string bankname, string clipname)
    {
        // Loads one clip synchronously. The already-loaded test checks only the plain key.
        if (s_instance == null)
        {
            return;
        }

        // ロード済みのクリップは読まない
        if (s_instance.m_clips.ContainsKey(bankname + "__" + clipname))
            return;

        // Searches the bank list for the first entry with this clip name and loads only that
        // entry. An unknown bank or clip loads nothing.
        if (s_bank.ContainsKey(bankname))
        {
            for (int i = 0; i < s_bank[bankname].Count; i++)
            {
                if (clipname != s_banklist[bankname][i].name)
                    continue;

                if (s_banklist[bankname][i].has_loophead)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                    ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else if (s_banklist[bankname][i].is_loop)
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else
                {
                    AudioClip ac = (AudioClip)Resources.Load("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname, typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                break;
            }
        }
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipSingleFromResourcesAsync(string bankname, string clipname)
    {
        if (s_instance == null)
        {
            return;
        }

        // ロード済みのクリップは読まない
        if (s_instance.m_clips.ContainsKey(bankname + "__" + clipname))
            return;

        // The already-loaded test runs here, before the coroutine starts, and is not repeated when
        // the coroutine stores the clip.
        if (s_bank.ContainsKey(bankname))
        {
            s_instance.ReadClipSingleFromResourcesAsyncCall(bankname, clipname);
        }

    }

    private void ReadClipSingleFromResourcesAsyncCall(string bankname, string clipname)
    {
        StartCoroutine(ReadClipSingleFromResourcesAsyncCoroutine(bankname, clipname));
    }

    IEnumerator ReadClipSingleFromResourcesAsyncCoroutine(string bankname, string clipname)
    {
        // Stores through the indexer instead of Add, so a clip loaded by another path in the
        // meantime is overwritten and nothing throws.
        s_is_loadasync++;

        for (int i = 0; i < s_bank[bankname].Count; i++)
        {
            if (clipname != s_banklist[bankname][i].name)
                continue;

            if (s_banklist[bankname][i].has_loophead)
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                m_clips[bankname + "__" + s_banklist[bankname][i].name + "_head"] = ac;

                rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return rr;
                ac = rr.asset as AudioClip;
                m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }
            else if (s_banklist[bankname][i].is_loop)
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }
            else
            {
                ResourceRequest rr = Resources.LoadAsync("Sound/" + bankname + "/" + s_banklist[bankname][i].wavname, typeof(AudioClip));
                yield return rr;
                AudioClip ac = rr.asset as AudioClip;
                m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }

            // Both the found path and the not-found path reach the single decrement below.
            break;
        }

        s_is_loadasync--;
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipsFromAssetBundle(string bankname, AssetBundle bundle)
    {
        // Follows the same key and naming rules as the Resources loader, but looks names up in the
        // given bundle with no folder prefix, using Add as there.
        if (s_instance == null)
        {
            return;
        }

        if (s_bank.ContainsKey(bankname))
        {
            for (int i = 0; i < s_bank[bankname].Count; i++)
            {
                if (s_banklist[bankname][i].has_loophead)
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                    ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else if (s_banklist[bankname][i].is_loop)
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname, typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
            }
        }

    }

    // ---------------------------------------------------------------------------

    public static void ReadClipsFromAssetBundleAsync(string bankname, AssetBundle bundle)
    {
        if (s_instance == null)
        {
            return;
        }

        if (s_bank.ContainsKey(bankname))
        {
            s_instance.ReadClipsFromAssetBundleAsyncCall(bankname, bundle);
        }
    }

    private void ReadClipsFromAssetBundleAsyncCall(string bankname, AssetBundle bundle)
    {
        StartCoroutine(ReadClipsFromAssetBundleCoroutine(bankname, bundle));
    }

    IEnumerator ReadClipsFromAssetBundleCoroutine(string bankname, AssetBundle bundle)
    {
        // Counted in s_is_loadasync like the Resources coroutines; each bundle request is awaited
        // before its clip is stored.
        s_is_loadasync++;

        for (int i = 0; i < s_bank[bankname].Count; i++)
        {
            if (s_banklist[bankname][i].has_loophead)
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return abr;
                ac = abr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
            else if (s_banklist[bankname][i].is_loop)
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
            else
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname, typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
            }
        }

        s_is_loadasync--;
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipSingleFromAssetBundle(string bankname, string clipname, AssetBundle bundle)
    {
        // Loads one clip from the bundle synchronously; a clip already present under its plain key
        // is skipped.
        if (s_instance == null)
        {
            return;
        }

        // ロード済みのクリップは読まない
        if (s_instance.m_clips.ContainsKey(bankname + "__" + clipname))
            return;

        if (s_bank.ContainsKey(bankname))
        {
            for (int i = 0; i < s_bank[bankname].Count; i++)
            {
                if (clipname != s_banklist[bankname][i].name)
                    continue;

                if (s_banklist[bankname][i].has_loophead)
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name + "_head", ac);

                    ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else if (s_banklist[bankname][i].is_loop)
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                else
                {
                    AudioClip ac = (AudioClip)bundle.Load(s_banklist[bankname][i].wavname, typeof(AudioClip));
                    s_instance.m_clips.Add(bankname + "__" + s_banklist[bankname][i].name, ac);
                }
                break;
            }
        }
    }

    // ---------------------------------------------------------------------------

    public static void ReadClipSingleFromAssetBundleAsync(string bankname, string clipname, AssetBundle bundle)
    {
        if (s_instance == null)
        {
            return;
        }

        // ロード済みのクリップは読まない
        if (s_instance.m_clips.ContainsKey(bankname + "__" + clipname))
            return;

        // Starts the coroutine only for a known bank; the already-loaded test above runs first.
        if (s_bank.ContainsKey(bankname))
        {
            s_instance.ReadClipSingleFromAssetBundleAsyncCall(bankname, clipname, bundle);
        }
    }

    private void ReadClipSingleFromAssetBundleAsyncCall(string bankname, string clipname, AssetBundle bundle)
    {
        StartCoroutine(s_instance.ReadClipSingleFromAssetBundleCoroutine(bankname, clipname, bundle));
    }

    IEnumerator ReadClipSingleFromAssetBundleCoroutine(string bankname, string clipname, AssetBundle bundle)
    {
        s_is_loadasync++;

        for (int i = 0; i < s_bank[bankname].Count; i++)
        {
            if (clipname != s_banklist[bankname][i].name)
                continue;

            if (s_banklist[bankname][i].has_loophead)
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_head", typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips[bankname + "__" + s_banklist[bankname][i].name + "_head"] = ac;

                abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return abr;
                ac = abr.asset as AudioClip;
                s_instance.m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }
            else if (s_banklist[bankname][i].is_loop)
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname + "_loop", typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }
            else
            {
                AssetBundleRequest abr = bundle.LoadAsync(s_banklist[bankname][i].wavname, typeof(AudioClip));
                yield return abr;
                AudioClip ac = abr.asset as AudioClip;
                s_instance.m_clips[bankname + "__" + s_banklist[bankname][i].name] = ac;
            }

            // Decrements before yield break, so the counter is balanced on this exit as well as on
            // the not-found path below.
            s_is_loadasync--;
            yield break;
        }

        s_is_loadasync--;
    }

    // ---------------------------------------------------------------------------

    private void ThrowReadClip(string bankname, int id)
	{
		// Loads the bank's clips from StreamingAssets one entry at a time. Each ReadClips
		// coroutine calls back here with the next index when it finishes, and past the last entry
		// the state returns to WAIT.
		if (s_bank[bankname].Count <= id)
		{
			m_state = State.WAIT;
			return;
		}

		if (s_banklist[bankname][id].has_loophead)
		{
			// The head clip loads in its own coroutine, which does not continue the chain; only
			// ReadClips moves on to the next index.
			StartCoroutine(ReadClipHead(bankname, s_banklist[bankname][id].wavname + "_head.wav", id));
			StartCoroutine(ReadClips(bankname, s_banklist[bankname][id].wavname + "_loop.wav", id));
		}
		else if (s_banklist[bankname][id].is_loop)
		{
			StartCoroutine(ReadClips(bankname, s_banklist[bankname][id].wavname + "_loop.wav", id));
		}
		else
		{
			StartCoroutine(ReadClips(bankname, s_banklist[bankname][id].wavname + ".wav", id));
		}
	}

	// ---------------------------------------------------------------------------

	IEnumerator ReadClips(string bankname, string filename, int id)
	{
		// The path is the StreamingAssets folder plus \Sound\ plus the file name, which
		// ThrowReadClip built with a .wav extension.
		WWW www = new WWW(Application.streamingAssetsPath + "\\Sound\\" + filename);
		yield return www;

		// Stored with Add, so the bank's clips must not already be in m_clips.
		m_clips.Add(bankname + "__" + s_banklist[bankname][id].name, www.audioClip);

		// Passes the next index, which keeps the loads in sequence.
		id++;
		ThrowReadClip(bankname, id);
	}

	// ---------------------------------------------------------------------------

	IEnumerator ReadClipHead(string bankname, string filename, int id)
	{
		WWW www = new WWW(Application.streamingAssetsPath + "\\Sound\\" + filename);
		yield return www;

		m_clips.Add(bankname + "__" + s_banklist[bankname][id].name + "_head", www.audioClip);
	}

	// ---------------------------------------------------------------------------

	public static void SetBankWithoutClip(string bank_name)
	{
		// Marks the bank as set without loading any clips, leaving them to the single-clip
		// loaders. Unknown banks and banks already set are ignored.
		if (s_instance == null)
		{
			return;
		}

		if (s_bank.ContainsKey(bank_name))
		{
			if (s_instance.m_setbanks.Contains(bank_name))
			{
				return;
			}

			s_instance.m_setbanks.Add(bank_name);
		}
		else
		{

		}
	}

	// ---------------------------------------------------------------------------

	public static void SetBank(string bank_name)
	{
		if (s_instance == null)
		{
			return;
		}

		// Marks and loads a bank once; a second call does nothing until ClearBank removes the
		// mark.
		if (s_bank.ContainsKey(bank_name))
		{
			if (s_instance.m_setbanks.Contains(bank_name))
			{
				return;
			}

			s_instance.m_setbanks.Add(bank_name);

			// Clears any clips of this bank left by single-clip loads, so the Add calls in
			// ReadClipsFromResources do not throw.
			s_instance.ClearBankLocal(bank_name);
			ReadClipsFromResources(bank_name);
		}
		else
		{
			
		}
	}

	// ---------------------------------------------------------------------------

    public static void ClearSingleClip(string bank, string name)
    {
        if (s_instance == null)
        {
            return;
        }

        if (s_bank.ContainsKey(bank))
        {
            // Removes whichever of the plain, _head and _loop keys exist for this clip. The bank
            // keeps its set mark.
            if (s_instance.m_clips.ContainsKey(bank + "__" + name))
                s_instance.m_clips.Remove(bank + "__" + name);
            if (s_instance.m_clips.ContainsKey(bank + "__" + name +"_head"))
                s_instance.m_clips.Remove(bank + "__" + name + "_head");
            if (s_instance.m_clips.ContainsKey(bank + "__" + name + "_loop"))
                s_instance.m_clips.Remove(bank + "__" + name + "_loop");
        }

    }

    // ---------------------------------------------------------------------------

    public static void ClearBank(string bank_name)
	{
		if (s_instance == null)
		{
			return;
		}

		// Removes every copy of the name from the set list, then the clips.
		s_instance.m_setbanks.RemoveAll((string s) => { return s == bank_name; });
		s_instance.ClearBankLocal(bank_name);
	}

	// ---------------------------------------------------------------------------

	private void ClearBankLocal(string bank_name)
	{
		// Keys are collected first because m_clips cannot change while it is being enumerated. The
		// prefix includes "__", so clearing se removes se__jump but not se2__jump.
		if (s_bank.ContainsKey(bank_name))
		{
			List<string> removelist = new List<string>();
			foreach (KeyValuePair<string, AudioClip> v in m_clips)
			{
				if (v.Key.StartsWith(bank_name + "__"))
				{
					removelist.Add(v.Key);
				}
			}

			foreach(string w in removelist)
			{
				m_clips.Remove(w);
			}
		}
		else
		{

		}
	}

	// ---------------------------------------------------------------------------

	public static bool IsPlaying(int play_id)
	{
		if (s_instance == null)
		{
			return false;
		}

        // A play id can name two slots, the head part and the loop part of a loop-head sound. The
        // play counts as playing if either part is.
        int slot_id1 = 0;
        int s_play_id1 = GetPlayID1(play_id, out slot_id1);
        int slot_id2 = 0;
        int s_play_id2 = GetPlayID2(play_id, out slot_id2);
	

		bool result = s_instance.isPlaying(slot_id1, s_play_id1) | s_instance.isPlaying(slot_id2, s_play_id2);
		return result;
	}

    // ---------------------------------------------------------------------------

    bool isPlaying(int slot_id, int s_play_id)
    {
        // 255 means this part of the play does not exist.
        if (slot_id == INVALID_SLOT_ID)
        {
            return false;
        }

        if (slot_id < 0 || slot_id >= s_instance.m_source.Count)
        {
            return false;
        }

        // A mismatch means the slot was reused by a newer Play, so the old id is treated as
        // finished.
        if (s_instance.m_playinfo[slot_id].playid != s_play_id)
        {
            return false;
        }

        // Any slot carrying the same per-slot id counts. m_playinfo is in slot order outside Play,
        // so m_source[i] matches m_playinfo[i].
        for (int i = 0; i < s_instance.m_playinfo.Count; i++)
        {
            if (s_instance.m_playinfo[i].playid != s_play_id)
            {
                continue;
            }

            if (s_instance.m_source[i].isPlaying)
            {
                return true;
            }
        }

        return false;
    }

    // ---------------------------------------------------------------------------

    public static void Stop(int play_id)
	{
		if (s_instance == null)
		{
			return;
		}

        // Both parts are stopped; a missing or reused part is skipped inside stop.
        int slot_id1 = 0;
        int s_play_id1 = GetPlayID1(play_id, out slot_id1);
        int slot_id2 = 0;
        int s_play_id2 = GetPlayID2(play_id, out slot_id2);

        s_instance.stop(slot_id1, s_play_id1);
        s_instance.stop(slot_id2, s_play_id2);
	}

    // ---------------------------------------------------------------------------

    void stop(int slot_id, int s_play_id)
    {
        if (slot_id == INVALID_SLOT_ID)
        {
            return;
        }

        if (slot_id < 0 || slot_id >= s_instance.m_source.Count)
        {
            return;
        }

        if (s_instance.m_playinfo[slot_id].playid != s_play_id)
        {
            return;
        }

        // Slots whose bank has a release switch to a release ramp, which Update finishes by
        // stopping the slot; other slots stop at once.
        for (int i = 0; i < s_instance.m_playinfo.Count; i++)
        {
            if (s_instance.m_playinfo[i].playid != s_play_id)
            {
                continue;
            }

            if (s_instance.m_playinfo[i].bank != null && 0 < s_instance.m_playinfo[i].bank.release)
            {
                // Example: a release of 0.3 sets inout_time to -0.3, so Update fades the slot over
                // 0.3 s.
                s_instance.m_playinfo[i].inout_time = -1.0f * s_instance.m_playinfo[i].bank.release;
                s_instance.m_playinfo[i].inout_nowtime = 0.0f;
            }
            else
            {
                s_instance.m_source[i].Stop();
            }
        }
    }

	// ---------------------------------------------------------------------------

	public static void Stop(string bank, string name)
	{
		if (s_instance == null)
		{
			return;
		}
		if (!s_bank.ContainsKey(bank))
		{
			return;
		}
		if (!s_bank[bank].ContainsKey(name))
		{
			return;
		}

		// Stops every slot whose current entry is this Bank object, at once and without release,
		// whichever Play started it.
		Bank bk = s_bank[bank][name];
		foreach (PlayInfo info in s_instance.m_playinfo)
		{
			if (info.bank == bk)
			{
				info.source.Stop();
			}
		}
	}

    // ---------------------------------------------------------------------------
    // ※ループしている音声等は、再生中の音声が Bank の Release 値分遅れて消えます。
    // その間に Stop(string,string,int) を使用しても、該当少数に消しきれないサウンドがあるかもしれません。

    public static void Stop(string bankname, string name, int play_id)
    {
        // Stops the play only if one of its slots still holds the named entry of the named bank.
        if (s_instance == null)
        {
            return;
        }

        // Bank, Name が一致するか?
        int slot_id1 = GetSlotID1(play_id);
        // One value comes from each slot byte. Each call stops the whole play through Stop(play_id)
        // anyway, once the bank and name match.
        int slot_id2 = GetSlotID2(play_id);

        s_instance.stop(bankname, name, slot_id1, play_id);
        s_instance.stop(bankname, name, slot_id2, play_id);
    }

    // ---------------------------------------------------------------------------

    void stop(string bankname, string name, int slot_id, int play_id)
    {
        // Bank, Name, slot_id が一致する音声のみ Stop 可能
        if (0 <= slot_id && s_instance.m_source.Count <= slot_id)
        {
            // slot_id comes from a masked byte, so it is between 0 and 255. Values at or past the
            // slot count, including 255 for a missing part, return here.
            return;
        }

        // The bank name is compared as well, because clip names are unique only within a bank.
        if (s_instance.m_playinfo[slot_id].bankname == bankname &&
            s_instance.m_playinfo[slot_id].bank != null &&
            s_instance.m_playinfo[slot_id].bank.name == name)
        {
            Stop(play_id);
        }
    }

    // ---------------------------------------------------------------------------

    public static int Play(string bank, string name)
    {
        // Same as PlayDelayed with no delay.
        return PlayDelayed(bank, name, 0.0f);
    }

    // ---------------------------------------------------------------------------

    public static int PlayDelayed(string bank, string name, float delay_time)
	{
		if (s_instance == null)
		{
			return -1;
		}

		// Returns -1 unless the plain key is loaded. For a loop-head sound that key holds the loop
		// part; the head key is looked up later in Play.
		if (!s_instance.m_clips.ContainsKey(bank + "__" + name))
		{
			return -1;
		}

		return s_instance.Play(bank, name, delay_time);
	}

	// ---------------------------------------------------------------------------

	int Play(string bankname, string name, float delay_time)
	{
		// Allocates slots, starts playback and builds the play id. A loop-head sound uses two
		// slots: the head plays once on the first, and the loop clip on the second is scheduled to
		// start m_loop_delay_block samples before the head ends.
		Bank	bank	= s_bank[bankname][name];

        int		slot_id1    = -1;
        int     slot_id2    = -1;
        int     s_play_id   = -1;
        int     s_play_id1  = -1;
        int     s_play_id2  = -1;
        int     UID         = -1;

        if (bank.has_loophead)
		{
			slot_id1 = GetSource(bank.voice_limit_id, bank.priority);
			if (slot_id1 == -1)
			{
				return -1;
			}

            // Both parts share one UID, so their per-slot ids differ only in the slot byte.
            UID = s_call_count++;

            // Example: slot 3 with UID 11 gives 3 | (11 << 16) = 720899.
            s_play_id1  = (slot_id1 & (int)PlayID.MASK) << (int)PlayID.SHIFT1 | (UID << (int)PlayID.SHIFT_UID);
            s_play_id   = s_play_id1;

			AudioSource source = m_source[slot_id1];
			source.clip = m_clips[bankname + "__" + name + "_head"];

			// Example: a 2.0 s head at 44100 Hz with the default 1152 samples gives a delay of 2.0
			// - 1152 / 44100, about 1.974 s.
			float delay = source.clip.length - m_loop_delay_block / source.clip.frequency;

			setPlayParameter(slot_id1, s_play_id1, bank, bankname);
			// Set after setPlayParameter, which copies the bank's loop flag, so the head plays
			// once even for a looping bank.
			source.loop = false;
			source.PlayDelayed(delay_time);

			slot_id2 = GetSource(bank.voice_limit_id, bank.priority);
			if (slot_id2 == -1)
			{
				return -1;
			}

            // Example: slot 4 with UID 11 gives (4 << 8) | (11 << 16) = 721920.
            s_play_id2  = ((slot_id2 & (int)PlayID.MASK) << (int)PlayID.SHIFT2) | (UID << (int)PlayID.SHIFT_UID);
            s_play_id   = s_play_id2;
			source = m_source[slot_id2];
			source.clip = m_clips[bankname + "__" + name];

			setPlayParameter(slot_id2, s_play_id2, bank, bankname);
			source.PlayDelayed(delay_time + delay);
		}
		else
		{
			slot_id1 = GetSource(bank.voice_limit_id, bank.priority);
			if (slot_id1 == -1)
			{
				return -1;
			}

            UID = s_call_count++;
            s_play_id1 = (slot_id1 & (int)PlayID.MASK) << (int)PlayID.SHIFT1 | (UID << (int)PlayID.SHIFT_UID);
			s_play_id  = s_play_id1;

			AudioSource source = m_source[slot_id1];
			source.clip = m_clips[bankname + "__" + name];

			setPlayParameter(slot_id1, s_play_id1, bank, bankname);
			source.PlayDelayed(delay_time);
		}


		// Packs slot 1 into bits 0-7, slot 2 into bits 8-15 and the UID from bit 16. Without a
		// second slot, slot_id2 is -1, which masks to 255. Example: slot 3 alone with UID 11 gives
		// 3 + 65280 + 720896 = 786179, and GetPlayID1 turns that back into 720899.
		int retplayid = ((slot_id1 & (int)PlayID.MASK) << (int)PlayID.SHIFT1)
						 | ((slot_id2 & (int)PlayID.MASK) << (int)PlayID.SHIFT2) 
						 | ((UID << (int)PlayID.SHIFT_UID));

		return retplayid;
	}

	// ---------------------------------------------------------------------------

	void setPlayParameter(int slot_id, int s_play_id, Bank b, string bankname)
	{
		// GetSource may return while m_playinfo is sorted by start time. The list goes back to
		// slot order before m_playinfo[slot_id] is taken as this slot's entry.
		m_playinfo.Sort(
			(PlayInfo fst, PlayInfo scd) => 
				{
					return fst.id - scd.id;
				}
		);

		AudioSource		source	= m_source[slot_id];
		PlayInfo		info	= m_playinfo[slot_id];

		info.bank				= b;
		info.bankname           = bankname;
		// The start time is what GetSource uses to pick the oldest sound to replace.
		info.start_time			= Time.time;
        info.playid             = s_play_id;
		
		source.pan				= b.pan;
		// Example: pitch limits 0.9 and 1.1 give each play a random pitch in that range; a bank
		// without pitch limits plays at 1.
		source.pitch			= b.is_pitch ? UnityEngine.Random.Range(b.pitch_down, b.pitch_up) : 1.0f;
		source.loop				= b.is_loop ? true : false;
		source.volume			= CalcVolume(b);

		// With an attack the source starts silent and Update ramps it up. Without one, any ramp
		// left from the slot's previous sound is cleared.
		if (0.0f < b.attack)
		{
			info.inout_time		= b.attack;
			info.inout_nowtime	= 0.0f;
			source.volume		= 0.0f;
		}
		else
		{
			info.inout_time		= 0.0f;
			info.inout_nowtime	= 0.0f;
		}

		// Local fades from the slot's previous sound are cleared as well.
		info.localfade_time		= 0.0f;
		info.localfade_nowtime	= 0.0f;

		// Filter
		if (m_is_use_filter && !string.IsNullOrEmpty(b.filter_group))
		{
			// Runs only when Awake added the filter components and the bank names a group; the
			// group must exist in m_filter or the lookup throws. Each effect is switched on and
			// set when its bit is in the group and switched off otherwise, so a previous sound's
			// effects do not carry over.
			Filter	filter	= m_filter[b.filter_group];

			// LowPass
			if ((filter.filter_flag & (int)FilterFlag.LOWPASS) != 0)
			{
				AudioLowPassFilter lpf	= source.gameObject.GetComponent<AudioLowPassFilter>();
				lpf.cutoffFrequency		= filter.param_int["lp_cutoff_freq"];
				lpf.lowpassResonaceQ	= filter.param_float["lp_resonanceq"];
				lpf.enabled				= true;
			}
			else
			{
				AudioLowPassFilter lpf	= source.gameObject.GetComponent<AudioLowPassFilter>();
				lpf.enabled				= false;
			}

			// Hipass
			if ((filter.filter_flag & (int)FilterFlag.HIGHPASS) != 0)
			{
				AudioHighPassFilter hpf = source.gameObject.GetComponent<AudioHighPassFilter>();
				hpf.cutoffFrequency		= filter.param_int["hp_cutoff_freq"];
				hpf.highpassResonaceQ	= filter.param_float["hp_resonanceq"];
				hpf.enabled				= true;
			}
			else
			{
				AudioHighPassFilter hpf	= source.gameObject.GetComponent<AudioHighPassFilter>();
				hpf.enabled				= false;
			}

			// Echo
			if ((filter.filter_flag & (int)FilterFlag.ECHO) != 0)
			{
				AudioEchoFilter ef		= source.gameObject.GetComponent<AudioEchoFilter>();
				ef.decayRatio			= filter.param_float["ec_decayratio"];
				ef.delay				= filter.param_int["ec_delay"];
				ef.dryMix				= filter.param_float["ec_drymix"];
				ef.wetMix				= filter.param_float["ec_wetmix"];
				ef.enabled				= true;
			}
			else
			{
				AudioEchoFilter ef		= source.gameObject.GetComponent<AudioEchoFilter>();
				ef.enabled				= false;
			}

			// Dosdrtion
			if ((filter.filter_flag & (int)FilterFlag.DISTORTION) != 0)
			{
				AudioDistortionFilter df	= source.gameObject.GetComponent<AudioDistortionFilter>();
				df.distortionLevel			= filter.param_float["dt_level"];
				df.enabled					= true;
			}
			else
			{
				AudioDistortionFilter df	= source.gameObject.GetComponent<AudioDistortionFilter>();
				df.enabled					= false;
			}

			// Reverb - Preset
			if ((filter.filter_flag & (int)FilterFlag.REVERB_PRESET) != 0)
			{
				AudioReverbFilter rf	= source.gameObject.GetComponent<AudioReverbFilter>();
                // When both reverb bits are set, this preset branch wins and the detailed values
                // are not applied.
                rf.reverbPreset         = GetReverbFilter(filter.param_string["rp_preset"]);
				rf.enabled				= true;
			}
			else if ((filter.filter_flag & (int)FilterFlag.REVERB_DETAIL) != 0)
			{
				AudioReverbFilter rf	= source.gameObject.GetComponent<AudioReverbFilter>();
				rf.decayHFRatio			= filter.param_float["rd_decay_hfratio"];
				rf.decayTime			= filter.param_float["rd_decay_time"];
				rf.density				= filter.param_float["rd_density"];
				rf.diffusion			= filter.param_float["rd_diffusion"];
				rf.dryLevel				= filter.param_float["rd_dry_level"];
				rf.hfReference			= filter.param_float["rd_hfreference"];
				rf.lFReference			= filter.param_float["rd_lfreference"];
				rf.reflectionsDelay		= filter.param_float["rd_refdelay"];
				rf.reflectionsLevel		= filter.param_float["rd_reflevel"];
				rf.reverbDelay			= filter.param_float["rd_reverb_delay"];
				rf.reverbLevel			= filter.param_float["rd_reverb_level"];
                rf.reverbPreset         = AudioReverbPreset.User;
				rf.room					= filter.param_float["rd_room"];
				rf.roomHF				= filter.param_float["rd_room_hf"];
				rf.roomLF				= filter.param_float["rd_room_lf"];
				rf.roomRolloff			= filter.param_float["rd_room_rolloff_factor"];
				rf.enabled				= true;
			}
			else
			{
				AudioReverbFilter rf	= source.gameObject.GetComponent<AudioReverbFilter>();
				rf.enabled				= false;
			}

			// Chorus
			if ((filter.filter_flag & (int)FilterFlag.CHORUS) != 0)
			{
				AudioChorusFilter cf	= source.gameObject.GetComponent<AudioChorusFilter>();
				cf.delay				= filter.param_float["ch_delay"];
				cf.depth				= filter.param_float["ch_depth"];
				cf.dryMix				= filter.param_float["ch_drymix"];
				cf.rate					= filter.param_float["ch_rate"];
				cf.wetMix1				= filter.param_float["ch_wetmix1"];
				cf.wetMix2				= filter.param_float["ch_wetmix2"];
				cf.wetMix3				= filter.param_float["ch_wetmix3"];
				cf.enabled				= true;
			}
			else
			{
				AudioChorusFilter cf	= source.gameObject.GetComponent<AudioChorusFilter>();
				cf.enabled				= false;
			}
		}

		// The bank priority is also passed to Unity's own AudioSource priority.
		source.priority = b.priority;
	}
    
	// ---------------------------------------------------------------------------

	private enum FilterFlag
	{
		/// <summary>
		/// Bit values combined in Filter.filter_flag.
		/// </summary>
		LOWPASS			= 1,
		HIGHPASS		= 2,
		ECHO			= 4,
		DISTORTION		= 8,
		REVERB_PRESET	= 16,
		REVERB_DETAIL	= 32,
		CHORUS			= 64,
	};

	// ---------------------------------------------------------------------------

	private enum PlayID
	{
        /// <summary>
        /// Bit layout of a play id: two slot bytes at shifts 0 and 8, each masked with 0xff, and
        /// the call counter from bit 16.
        /// </summary>
        SHIFT_UID = 16, // カウント分だけ 24bitが切れていく
        SHIFT1 = 0, // 255でINVALID
        SHIFT2 = 8, // 少し危険・・・?
        MASK = 0xff
    }

	// ---------------------------------------------------------------------------

	public enum State
	{
		/// <summary>
		/// Stored in m_state. Update acts on the two fade states, and IsReady treats the three load
		/// states as not ready.
		/// </summary>
		STARTLOAD	= 0,
		LOADSYSTEM	= 1,
		LOADBANK	= 2,
		LOADCLIP	= 3,
		WAIT		= 4,
		PAUSE		= 5,
		FADEIN		= 6,
		FADEOUT		= 7,
	}

	// ---------------------------------------------------------------------------
    // Play 時に取得した再生ID play_id から AudioSourceのスロットID を取得する
    // play_id から取り出したスロットID(slot_id) は Source, PlayInfo の引数に使えます

    public static int GetSlotID1(int play_id)
    {
        // Example: 786179 gives 3 here, and GetSlotID2 gives 255 for it.
        return ((play_id >> (int)PlayID.SHIFT1) & (int)PlayID.MASK);
    }
    public static int GetSlotID2(int play_id)
    {
        return ((play_id >> (int)PlayID.SHIFT2) & (int)PlayID.MASK);
    }

    // ---------------------------------------------------------------------------
    // Play 時に取得した再生ID play_id から s_play_id を取得する
    // play_id から取り出した s_play_id はスロットIDと一致するか確認して使ってください
    // 以下の場合、s_play_id は -1 となります
    // - play_id の該当SlotIDが INVALID_SLOT_ID の場合

    public static int GetPlayID1(int play_id)
    {
        // Clears the other slot's byte and keeps this slot's byte and the UID, which is the value
        // setPlayParameter stored for this part. Returns -1 when this byte is 255.
        int slot_id = ((play_id >> (int)PlayID.SHIFT1) & (int)PlayID.MASK);
        int result = (slot_id != INVALID_SLOT_ID) ?  play_id & (~((int)PlayID.MASK << (int)PlayID.SHIFT2)) : -1;
        return result;
    }

    public static int GetPlayID2(int play_id)
    {
        int slot_id = ((play_id >> (int)PlayID.SHIFT2) & (int)PlayID.MASK);
        // Example: 787459, which holds slot 3, slot 4 and UID 12, gives 787459 & ~0xff = 787456
        // here and 786435 from GetPlayID1.
        int result = (slot_id != INVALID_SLOT_ID) ?  play_id & (~((int)PlayID.MASK << (int)PlayID.SHIFT1)) : -1;
        return result;
    }

    // ---------------------------------------------------------------------------
    // Play 時に取得した再生ID play_id から AudioSourceのスロットID と s_play_id を取得する
    // s_play_id はスロットIDと一致するか確認して使ってください
    // 以下の場合、s_play_id は -1 となります
    // - play_id の該当SlotIDが INVALID_SLOT_ID の場合

    public static int GetPlayID1(int play_id, out int slot_id1)
    {
        // Same as GetPlayID1(int), and also hands back the decoded slot byte for the caller's
        // range and reuse checks.
        slot_id1 = ((play_id >> (int)PlayID.SHIFT1) & (int)PlayID.MASK);
        int result = (slot_id1 != INVALID_SLOT_ID) ? play_id & (~((int)PlayID.MASK << (int)PlayID.SHIFT2)) : -1;
        return result;
    }

    public static int GetPlayID2(int play_id, out int slot_id2)
    {
        slot_id2 = ((play_id >> (int)PlayID.SHIFT2) & (int)PlayID.MASK);
        int result = (slot_id2 != INVALID_SLOT_ID) ? play_id & (~((int)PlayID.MASK << (int)PlayID.SHIFT1)) : -1;
        return result;
    }
    // ---------------------------------------------------------------------------

	public static void SetMasterVolume(float master_vol)
	{
		if (s_instance == null)
		{
			return;
		}

		// Values outside 0 to 1 are ignored and leave the volume unchanged.
		if (1.0f < master_vol || master_vol < 0.0f)
		{
			return;
		}

		s_instance.m_standard_volume = master_vol;
		RecalcVolume();
	}

	// ---------------------------------------------------------------------------

	public static float GetMasterVolume()
	{
		// Reads through s_instance without a null check, so an instance must exist.
		return s_instance.m_standard_volume;
	}

	// ---------------------------------------------------------------------------

    public static void FadeOut(float fade_time)
	{
		if (s_instance == null)
		{
			return;
		}

		if (fade_time < 0.0f)
		{
			return;
		}

		// Snapshots the current volumes. Update then lowers them linearly and stops every source
		// when the fade ends.
		s_instance.m_state					= State.FADEOUT;
		s_instance.m_end_fadetime			= fade_time;
		s_instance.m_now_fadetime			= 0.0f;

		s_instance.SetFadeOutStart();
	}
	
	// ---------------------------------------------------------------------------

	public static void FadeIn(float fade_time)
	{
		if (s_instance == null)
		{
			return;
		}

		if (fade_time < 0.0f)
		{
			return;
		}

		// Snapshots and zeroes the volumes, so Update can raise them back to the snapshot.
		s_instance.m_state					= State.FADEIN;
		s_instance.m_end_fadetime			= fade_time;
		s_instance.m_now_fadetime			= 0.0f;

		s_instance.SetFadeInStart();
	}

	// ---------------------------------------------------------------------------

	public static void FadeInSlot(float fade_time, int play_id)
	{
		if (s_instance == null)
		{
			return;
		}
		if (fade_time < 0.0f)
		{
			return;
		}

        // Applies to each part of the play that exists; parts whose slot has been reused are
        // skipped.
        int slot_id1 = 0;
        int s_play_id1 = GetPlayID1(play_id, out slot_id1);
        int slot_id2 = 0;
        int s_play_id2 = GetPlayID2(play_id, out slot_id2);

        s_instance.fadeInSlot(fade_time, slot_id1, s_play_id1);
        s_instance.fadeInSlot(fade_time, slot_id2, s_play_id2);
	}

	// ---------------------------------------------------------------------------
   
    void fadeInSlot(float fade_time, int slot_id, int s_play_id)
    {
        if (slot_id == INVALID_SLOT_ID)
        {
            return;
        }

        if (s_instance.m_playinfo[slot_id].playid != s_play_id)
        {
            return;
        }

        if (slot_id < 0 || slot_id >= s_instance.m_source.Count)
        {
            return;
        }

        // A positive time marks a fade-in. Update ramps the slot up from 0 and then leaves it at
        // the bank volume.
        s_instance.m_playinfo[slot_id].localfade_time = fade_time;
        s_instance.m_playinfo[slot_id].localfade_nowtime = 0.0f;
    }

    // ---------------------------------------------------------------------------

    public static void FadeOutSlot(float fade_time, int play_id)
	{
		if (s_instance == null)
		{
			return;
		}

		if (fade_time < 0.0f)
		{
			return;
		}

        int slot_id1 = 0;
        int s_play_id1 = GetPlayID1(play_id, out slot_id1);
        int slot_id2 = 0;
        int s_play_id2 = GetPlayID2(play_id, out slot_id2);

        s_instance.fadeOutSlot(fade_time, slot_id1, s_play_id1);
        s_instance.fadeOutSlot(fade_time, slot_id2, s_play_id2);
	}

	// ---------------------------------------------------------------------------

    void fadeOutSlot(float fade_time, int slot_id, int s_play_id)
    {
        if (slot_id == INVALID_SLOT_ID)
        {
            return;
        }

        if (s_instance.m_playinfo[slot_id].playid != s_play_id)
        {
            return;
        }

        if (slot_id < 0 || slot_id >= s_instance.m_source.Count)
        {
            return;
        }

        // A negative time marks a fade-out, and Update stops the slot when it ends.
        s_instance.m_playinfo[slot_id].localfade_time = -fade_time;
        s_instance.m_playinfo[slot_id].localfade_nowtime = 0.0f;
    }

    // ---------------------------------------------------------------------------

    public static void Pan(float pan_param, int play_id)
	{
		if (s_instance == null)
		{
			return;
		}

        int slot_id1 = 0;
        int s_play_id1 = GetPlayID1(play_id, out slot_id1);
        int slot_id2 = 0;
        int s_play_id2 = GetPlayID2(play_id, out slot_id2);

        s_instance.pan(pan_param, slot_id1, s_play_id1);
        s_instance.pan(pan_param, slot_id2, s_play_id2);
	}

	// ---------------------------------------------------------------------------

	void pan(float pan_param, int slot_id, int s_play_id)
    {
        if (slot_id == INVALID_SLOT_ID)
        {
            return;
        }

        if (s_instance.m_playinfo[slot_id].playid != s_play_id)
        {
            return;
        }

        if (slot_id < 0 || slot_id >= s_instance.m_source.Count)
        {
            return;
        }

        // Clamped to the pan range: -1.5 becomes -1 and 2 becomes 1.
        if (pan_param < -1.0f)
        {
            pan_param = -1.0f;
        }
        else if (1.0f < pan_param)
        {
            pan_param = 1.0f;
        }

        s_instance.m_playinfo[slot_id].source.pan = pan_param;
    }

	// ---------------------------------------------------------------------------

	public static void StopAll()
	{
		if (s_instance == null)
		{
			return;
		}

		// Stops every slot at once, ignoring release times; attack or release ramps already
		// running still count down in Update.
		foreach (AudioSource v in s_instance.m_source)
		{
			v.Stop();
		}
	}

	// ---------------------------------------------------------------------------

	public static void PauseAll()
	{
		if (s_instance == null)
		{
			return;
		}

		foreach (AudioSource v in s_instance.m_source)
		{
			// Pauses every source in place; RestartAll resumes them.
			v.Pause();
		}
	}

	// ---------------------------------------------------------------------------

	public static void RestartAll()
	{
		if (s_instance == null)
		{
			return;
		}

		foreach (AudioSource v in s_instance.m_source)
		{
			// Resumes every paused source.
			v.UnPause();
		}
	}

	// ---------------------------------------------------------------------------

	void SetFadeInStart()
	{
		foreach (PlayInfo v in m_playinfo)
		{
			// Keeps the current volume as the target the fade-in ramps back to.
			v.tmp_volume = v.source.volume;
			v.source.volume = 0.0f;
		}
	}

	// ---------------------------------------------------------------------------

	void UpdateFadeIn()
	{
		// Example: a 2 s fade at 0.5 s elapsed gives val 0.25, so a slot snapshotted at 0.8 plays
		// at 0.2. A slot whose own fade already set its volume this frame is scaled by val
		// instead.
		float val = m_now_fadetime / m_end_fadetime;
		foreach (PlayInfo v in m_playinfo)
		{
			if (!v.is_dirty)
			{
				v.source.volume = v.tmp_volume * val;
			}
			else
			{
				v.source.volume *= val;
			}
			v.is_dirty = true;
		}
	}

	// ---------------------------------------------------------------------------

	void SetFadeOutStart()
	{
		foreach (PlayInfo v in m_playinfo)
		{
			// Fade-out scales from these snapshots, and the volumes are left as they are until the
			// first step.
			v.tmp_volume = v.source.volume;
		}
	}

	// ---------------------------------------------------------------------------

	void UpdateFadeOut()
	{
		// Example: a 2 s fade at 0.5 s elapsed gives val 0.75, so a slot snapshotted at 0.8 plays
		// at 0.6.
		float val = 1.0f - m_now_fadetime / m_end_fadetime;
		foreach (PlayInfo v in m_playinfo)
		{
			if (!v.is_dirty)
			{
				v.source.volume = v.tmp_volume * val;	
			}
			else
			{
				v.source.volume *= val;
			}
			v.is_dirty = true;
		}
	}

	// ---------------------------------------------------------------------------

	float CalcVolume(Bank b)
	{
		// Bank volume times master volume times each category multiplier. Example: 0.8 × 1.0 × 0.5
		// = 0.4; a bank with no categories gives 0.8.
		float res = b.volume * m_standard_volume;
		foreach(int v in b.category)
		{
			res *= m_category_vol[v];
		}

		return res;
	}

	// ---------------------------------------------------------------------------

	int GetSource(int limit_id, int prio)
	{
		// Picks a slot for a new sound, or returns -1. Without a voice limit, the cap is the slot
		// count and every playing source counts. With a limit, only playing sources whose bank is
		// in the same group count, and idle slots lose their bank reference here.
		int num = 0;
		int limit = 0;

		if (limit_id == -1)
		{
			limit = m_playinfo.Count;
			for (int i = 0; i < m_source.Count; i++)
			{
				if (m_source[i].isPlaying)
				{
					num++;
				}
			}
		}
		else
		{
			limit = m_limit_num[limit_id];
			m_playinfo.Sort((PlayInfo a, PlayInfo b) => { return a.id - b.id; });
			for (int i = 0; i < m_source.Count; i++)
			{
				if (m_source[i].isPlaying)
				{
					if (m_playinfo[i].bank != null)
					{
						if (m_playinfo[i].bank.voice_limit_id == limit_id)
						{
							num++;
						}
					}
				}
				else
				{
					m_playinfo[i].bank			= null;
					m_playinfo[i].start_time	= 0.0f;
				}
			}
		}

		// Under the cap, the first idle slot is taken. If no slot is idle, the oldest sound with a
		// lower priority, or with equal priority and is_first false, is replaced. Example: oldest
		// priority 5, next priority 3, new priority 4: the sound with 3 is replaced.
		if (num < limit)
		{
			for (int i = 0; i < m_source.Count; i++)
			{
				if (!m_source[i].isPlaying)
				{
					return i;
				}
			}

			// Start times are compared in whole milliseconds, so sounds started within the same
			// millisecond compare equal.
			m_playinfo.Sort((PlayInfo a, PlayInfo b) => { return (int)(a.start_time * 1000.0f) - (int)(b.start_time * 1000.0f); });
			for (int i = 0; i < m_source.Count; i++)
			{
				if (m_playinfo[i].bank.priority < prio)
				{
					// Returns the entry's stored slot id, because the list is not in slot order
					// here.
					return m_playinfo[i].id;
				}
				else if (m_playinfo[i].bank.priority == prio)
				{
					if (!m_playinfo[i].bank.is_first)
					{
						return m_playinfo[i].id;
					}
				}
			}
		}
		else
		{
			// At the cap, only sounds in the same limit group may be replaced, by the same
			// priority rules.
			m_playinfo.Sort((PlayInfo a, PlayInfo b) => { return (int)(a.start_time * 1000.0f) - (int)(b.start_time * 1000.0f); });
			for (int i = 0; i < m_source.Count; i++)
			{
				if (m_playinfo[i].bank != null)
				{
					if (m_playinfo[i].bank.voice_limit_id == limit_id)
					{
						if (m_playinfo[i].bank.priority < prio)
						{
							return m_playinfo[i].id;
						}
						else if (m_playinfo[i].bank.priority == prio)
						{
							if (!m_playinfo[i].bank.is_first)
							{
								return m_playinfo[i].id;
							}
						}
					}
				}
			}
		}

		// Restores slot order before reporting that no slot is free.
		m_playinfo.Sort((PlayInfo fst, PlayInfo scd) => { return fst.id - scd.id; } );
		return -1;
	}

	// ---------------------------------------------------------------------------

	static void RecalcVolume()
	{
		for (int i = 0; i < s_instance.m_source.Count; i++)
		{
			PlayInfo info = s_instance.m_playinfo[i];
			// Slots in an attack, release or local fade are skipped, because Update recomputes
			// their volume through CalcVolume each frame.
			if (info.inout_time == 0.0f && info.localfade_time == 0.0f)
			{
				if (info.bank != null)
				{
					s_instance.m_source[i].volume = s_instance.CalcVolume(info.bank);
				}
			}
		}
	}

	// ---------------------------------------------------------------------------

	public static List<string> ForPlayerGetBankNameList()
	{
		return s_instance.GetBankNameListLocal();
	}

	// ---------------------------------------------------------------------------

	List<string> GetBankNameListLocal()
	{
		List<string> strings = new List<string>();

		foreach(KeyValuePair<string, Dictionary<string, Bank>> v in s_bank)
		{
			strings.Add(v.Key);
		}

		return strings;
	}

	// ---------------------------------------------------------------------------

	public static List<string> ForPlayerGetClipNameList()
	{
		return s_instance.GetClipNameListLocal();
	}

	// ---------------------------------------------------------------------------

	List<string> GetClipNameListLocal()
	{
		List<string> strings = new List<string>();

		// Lists every entry of each set bank as bank__clip, whether or not its clip is loaded; the
		// log line shows how many m_clips entries exist.
		Debug.Log("m_clips count:" + m_clips.Count);

		foreach (string s in m_setbanks)
		{
			foreach (KeyValuePair<string, Bank> b in s_bank[s])
			{
				strings.Add(s + "__" + b.Key);
			}
		}

		return strings;
	}

	// ---------------------------------------------------------------------------

	public static List<string> ForPlayerGetLoadedBankNameList()
	{
		return s_instance.GetLoadedBankNameListLocal();
	}

	// ---------------------------------------------------------------------------

	List<string> GetLoadedBankNameListLocal()
	{
		// Returns a copy, so callers cannot change the set list.
		return new List<string>(m_setbanks);
	}

	// ---------------------------------------------------------------------------

	public static int ForPlayerGetAudioSourceNum()
	{
		return s_instance.m_source.Count;
	}

	// ---------------------------------------------------------------------------

	public static int ForPlayerGetBankItemNum(string bankname)
	{
        return s_banklist[bankname].Count;
	}

	// ---------------------------------------------------------------------------

	public static AudioSource ForPlayerGetAudioSource(int id)
	{
		return s_instance.m_source[id];
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetPlayingBankName(int id)
	{
		// Returns the name field of the slot's entry, which holds its ClipName, and needs a bank
		// on that slot. The index works as a slot id because m_playinfo is in slot order outside
		// Play.
		return s_instance.m_playinfo[id].bank.name;
	}

	// ---------------------------------------------------------------------------

	public static int ForPlayerGetBankInfoNum(string name)
	{
		// Names use the bank__clip form and are split at the first "__": se__jump gives bank se
		// and clip jump. A name without "__" makes IndexOf return -1, and Substring then throws.
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].num;
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetBankInfoWavName(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].wavname;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoVolume(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].volume;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoPan(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].pan;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoPitchDown(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].pitch_down;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoPitchUp(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].pitch_up;
	}

	// ---------------------------------------------------------------------------

	public static bool ForPlayerGetBankInfoIsLoop(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].is_loop;
	}

	// ---------------------------------------------------------------------------

	public static bool ForPlayerGetBankInfoHasLoophead(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].has_loophead;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoAttack(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].attack;
	}

	// ---------------------------------------------------------------------------

	public static float ForPlayerGetBankInfoRelease(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].release;
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetBankInfoFilterGroup(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].filter_group;
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetBankInfoComment(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].comment;
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetBankInfoVoiceLimit(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].voice_limit;
	}

	// ---------------------------------------------------------------------------

	public static int ForPlayerGetBankInfoPriority(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].priority;
	}

	// ---------------------------------------------------------------------------

	public static bool ForPlayerGetBankInfoIsFirst(string name)
	{
		int id = name.IndexOf("__");
		return s_bank[name.Substring(0, id)][name.Substring(id + 2)].is_first;
	}

	// ---------------------------------------------------------------------------

	public static string ForPlayerGetBankInfoCategory(string name)
	{
		int id = name.IndexOf("__");
		string res = string.Empty;

		// Category indices are turned back into names by scanning m_category_id. Each name is
		// followed by a comma, so two categories give the form "A,B,".
		foreach (int v in s_bank[name.Substring(0, id)][name.Substring(id + 2)].category)
		{
			foreach(KeyValuePair<string, int> cat in s_instance.m_category_id)
			{
				if (cat.Value == v)
				{
					res += cat.Key + ",";
					break;
				}
			}
		}

		return res;
	}

	// ---------------------------------------------------------------------------

	public static int ForPlayerPlaySoundPlayer(string name)
	{
		// Plays a bank__clip name as shown in the player lists; an empty name returns -1.
		if (string.IsNullOrEmpty(name))
		{
			return -1;
		}

		int id = name.IndexOf("__");
		return DSM.Play(name.Substring(0, id), name.Substring(id + 2));
	}

	// ---------------------------------------------------------------------------

	public static void ForPlayerStopSoundPlayer(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}

		int id = name.IndexOf("__");
		// Stops at once every slot that holds this entry, without release.
		DSM.Stop(name.Substring(0, id), name.Substring(id + 2));
	}

	// ---------------------------------------------------------------------------

	public static void ForPlayerSetDelayBlock(float block)
	{
		// Affects loop-head sounds started after this call; loop parts already scheduled keep
		// their start time.
		s_instance.m_loop_delay_block = block;
	}

	// ---------------------------------------------------------------------------
}
