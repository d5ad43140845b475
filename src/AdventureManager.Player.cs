/*
 * Plays one adventure scenario inside AdventureManager. Player picks a scenario from the shelf,
 * then drives three helpers each frame: MessageManager reveals a page's text a character at a
 * time, PageTransitionManager loads the scenario's images and effects and runs the animator fades
 * between pages, and VoicePlayer loads voice banks one at a time and plays each page's voice.
 * Pages move on through events: a finished transition raises TransitionEndEvent with the new page
 * index, or -1 at the end, and Player.OnPageChangeEnd turns that into the next message or the
 * closing fades. Start must be enumerated to the end before Advance is used, because Scenario and
 * the first page are set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using System.Text.RegularExpressions;

public partial class AdventureManager
{
	/// <summary>
	/// Owns one instance of each helper, created in the constructor, plus the page whose message is
	/// on screen; transitions and the closing sequence compare against that page.
	/// </summary>
	private class Player
	{
		/// <summary>
		/// Marker in speaker and image names for the shared reply line: a speaker containing it
		/// takes its text from the shelf's common replies for ReplyCharacter, and images containing
		/// it are resolved from that character.
		/// </summary>
		public const string COMMON_REPLY = "***";
		/// <summary>
		/// Button index that AdventureManager.Update checks to advance the message.
		/// </summary>
		public const int BUY_BUTTON_INDEX = 0;

	    /// <summary>
	    /// Subscribes onTextChanged so the message plate follows the reveal, and OnPageChangeEnd so
	    /// each finished transition starts the next page's message or the closing sequence.
	    /// IsPlaying stays false until Start runs.
	    /// </summary>
	    public Player(UIParts parts, AdventureManager manager)
		{
			m_message_manager = m_message_manager ?? new MessageManager();
			m_message_manager.TextChangedEvent.AddListener(onTextChanged);
			m_page_transition_manager = m_page_transition_manager ?? new PageTransitionManager(parts, manager);
			m_page_transition_manager.TransitionEndEvent.AddListener(OnPageChangeEnd);
			m_page_transition_manager.LoadEndEvent = LoadEndEvent;
			m_voice_player = m_voice_player ?? new VoicePlayer();
			m_parts = parts;
			IsPlaying = false;
		}

		public AdventureScenario Scenario { get; set; }
		public AdventureScenarioInfo ScenarioInfo { get; set; }
		public List<int> Characters { get; set; }
		public string ReplyCharacter { get; set; }
		public AdventureScenarioShelf ScenarioShelf { get; set; }
		public OnStartEvent StartEvent { get; set; }

		/// <summary>
		/// Forwards to the transition manager, which raises the event when preloading or the first
		/// page setup finishes.
		/// </summary>
		public OnLoadEndEvent LoadEndEvent
		{
			get { return m_page_transition_manager.LoadEndEvent; }
			set { m_page_transition_manager.LoadEndEvent = value;} 
		}

		/// <summary>
		/// Write only; the value goes straight to the message manager's characters-per-second
		/// field.
		/// </summary>
		public float MessageSpeed
		{
			set{ m_message_manager.MessageSpeed = value; }
		}

		/// <summary>
		/// True while an image or effect asset request is in flight, or while any voice bank has
		/// not finished loading.
		/// </summary>
		public bool IsLoading
		{
			get { return m_page_transition_manager.IsLoading || m_voice_player.IsLoading; }
		}

		public bool IsPlaying { get; set; }

	    /// <summary>
	    /// Iterator that must be enumerated fully: it yields once for each null returned by
	    /// ScenarioShelf.Find, which the caller turns into one frame each, and keeps the last
	    /// non-null scenario. ReplyCharacter comes from a random entry of charas reduced modulo
	    /// 1000 and upper-cased, so 2015 looks up id 15. When a scenario is found it is recorded as
	    /// played in SaveData and the first page transition starts; otherwise IsPlaying drops back
	    /// to false.
	    /// </summary>
	    public IEnumerable Start(string stage_id, string situation, List<int> charas, AdventureScenarioShelf shelf)
	    {
			//シナリオの開始
			ScenarioShelf = shelf;
			ScenarioInfo = ScenarioShelf.GetInfo(stage_id);
			if(charas != null)
			{
				Characters = new List<int>(charas);
				// Random.Range with integer bounds excludes the upper bound, so the index stays
				// within 0 to Count-1.
				ReplyCharacter = shelf.GetCommonReplyChara(charas[UnityEngine.Random.Range(0, Characters.Count)] % 1000).ToUpper();
			}
			else
			{
				Characters = null;
				ReplyCharacter = null;
			}
			AdventureSituation situ = AdventureSituation.Parse(situation);
			IsPlaying = true;
			Scenario = null;
			foreach(AdventureScenario scenario in ScenarioShelf.Find(stage_id, situ))
			{
				if(scenario == null)
				{
					yield return null;
				}
				else
				{
					Scenario = scenario;
				}
			}		
			m_parts.Reset();
	        if(Scenario != null)
			{
				SaveData.GetInstance().AddPlayedAdventureScenario(stage_id, situation);
				// Reset to a blank page so the first OnPageChangeEnd compares against it rather
				// than against a page from an earlier run.
				m_current_page = new AdventureScenario.Page();
				m_page_transition_manager.Start(Scenario[0], ScenarioInfo, ReplyCharacter);
			}
			else
			{
				IsPlaying = false;
			}
	    }

	    /// <summary>
	    /// Same flow as the situation-string overload, but the search uses timing and characters,
	    /// and the situation saved as played is rebuilt from the timing plus the found scenario's
	    /// IsKey flag.
	    /// </summary>
	    public IEnumerable Start(string stage_id, AdventureSituation.TimingType timing, List<int> charas, AdventureScenarioShelf shelf)
		{
			//シナリオの開始
			ScenarioShelf = shelf;
			ScenarioInfo = ScenarioShelf.GetInfo(stage_id);
			if(charas != null)
			{
				Characters = new List<int>(charas);
				ReplyCharacter = shelf.GetCommonReplyChara(charas[UnityEngine.Random.Range(0, Characters.Count)] % 1000).ToUpper();
			}
			else
			{
				Characters = null;
				ReplyCharacter = null;
			}
			IsPlaying = true;
			Scenario = null;
			foreach(AdventureScenario scenario in ScenarioShelf.Find(stage_id, timing, charas))
			{
				if(scenario == null)
				{
					yield return null;
				}
				else
				{
					Scenario = scenario;
				}
			}

			m_parts.Reset();
			if(Scenario != null)
			{
				AdventureSituation situation = new AdventureSituation(timing, Scenario.IsKey);
				SaveData.GetInstance().AddPlayedAdventureScenario(stage_id, AdventureSituation.ToString(situation));
				m_current_page = new AdventureScenario.Page();
				m_page_transition_manager.Start(Scenario[0], ScenarioInfo, ReplyCharacter);
			}
			else
			{
				IsPlaying = false;
			}
		}
        //コンテンツからシナリオをロード
        public void LoadCache(AdventureScenarioInfo scenario_info)
		{
			// Preloads the scenario's images, effects and voice banks before play; the work
			// happens in Update and shows in IsLoading.
			m_page_transition_manager.LoadCache(scenario_info);
			m_voice_player.LoadCache(scenario_info);
		}
        //コンテンツからシナリオをクリア
        public void ClearCache()
		{
			// Releases cached images, effect instances and finished voice banks.
			m_page_transition_manager.ClearCache();
			m_voice_player.ClearCache();
		}

		//コンテンツからシナリオを更新
		public void Update()
		{
			// Per-frame order: text reveal first, then the transition state machine, then voice
			// bank loading.
			m_message_manager.Update();
			m_page_transition_manager.Update();
			m_voice_player.Update();
		}

		/// <summary>
		/// A press while text is still revealing shows all of it at once; a press after it is
		/// complete asks for the next page.
		/// </summary>
		public void Advance()
		{
			if(m_message_manager.IsEnd)
			{
				sendNextPage();
			}
			else
			{
				m_message_manager.Skip();
			}
		}

		public void Skip()
		{
			// End makes the transition manager raise TransitionEndEvent with -1 on its next
			// Update, which runs the closing sequence in OnPageChangeEnd.
			m_page_transition_manager.End();
		}

		public void OnPlayEnd()
		{
			// Listener of AdventureManager.EndEvent: stops the voice and writes save data,
			// including the played-scenario record added in Start.
			IsPlaying = false;
			m_voice_player.Stop();
			SaveData.Save();
		}

		public void OnEventEnd(string event_name)
		{
			// Receives animation event names, the WaitEvent values, so pending transition waits
			// can be cleared.
			m_page_transition_manager.OnEventEnd(event_name);
		}

		public void OnPageChangeEnd(int next_page_id)
		{
			// -1 means the scenario ended: the last page's actions are switched off and the
			// characters and effects fade out. Otherwise the new page's voice plays, StartEvent
			// fires when the page being replaced has ID 0 (AdventureManager enables input on it),
			// and the new page becomes current before its message starts.
			if(next_page_id != -1)
			{
				m_parts.m_action_base.OnMessageStart();
				string voice_id = Scenario[next_page_id].Voice;
				if(!string.IsNullOrEmpty(voice_id))
				{
					m_voice_player.Play(voice_id);
				}
				if (m_current_page.ID == 0)
				{
					StartEvent.Invoke();
				}
				m_current_page = Scenario[next_page_id];
				startPlayMessage();
			}
		    else
			{
				// Each action still active on the last page gets SendMessage with false, mirroring
				// the true sent when it was switched on.
				foreach(string action in m_current_page.Action)
				{
					m_parts.m_action_base.SendMessage(action.ToLower(), false);
				}
			    m_page_transition_manager.SetPlayEnd();
			}
		}
		//コンテンツからシナリオをセンター表示
		private void startPlayMessage()
		{
			m_message_manager.Reset();

			// True for reply pages, whose speaker contains COMMON_REPLY; their text comes from the
			// shelf instead of the page.
			bool is_left_no_speaker = (m_current_page.Speaker == null) ? false : m_current_page.Speaker.Contains(COMMON_REPLY);
			// Name plate side: left when the speaker is the left character, or when there is a
			// right character and the speaker is not it. With left A and right B, speaker B uses
			// the right plate and speaker C the left one; with no right character, any speaker
			// other than the left one uses the right plate.
			bool is_left_speaker = m_current_page.Speaker == m_current_page.LeftChara || (m_current_page.Speaker != m_current_page.RightChara && m_current_page.RightChara != null);

			Text name_plate = is_left_speaker ? m_parts.m_name_plate_left : m_parts.m_name_plate_right;
			GameObject name_plate_obj = is_left_speaker ? m_parts.m_name_plate_obj_left : m_parts.m_name_plate_obj_right;

			// Hides the opposite plate; the chosen one is shown or hidden below depending on
			// whether a name is found.
			if (is_left_speaker)
			{
				if (m_parts.m_name_plate_obj_right != null)
				{
					m_parts.m_name_plate_obj_right.SetActive(false);
				}
			}
			else
			{
				if (m_parts.m_name_plate_obj_left != null)
				{
					m_parts.m_name_plate_obj_left.SetActive(false);
				}
			}

			if (!is_left_no_speaker)
			{
				m_message_manager.Text = m_current_page.Text;
				if (name_plate != null)
				{
					string name = string.Empty;
					if (!string.IsNullOrEmpty(m_current_page.Speaker))
					{
						// Lookup tries the full speaker key, then the part before the first
						// underscore: speaker abc_02 tries ADV_CHARA_NAME_ABC_02, then
						// ADV_CHARA_NAME_ABC.
						string name_id = "ADV_CHARA_NAME_" + m_current_page.Speaker.ToUpper();
						name = LocalizeTable.GetText(name_id);
						if (string.IsNullOrEmpty(name) && m_current_page.Speaker != null)
						{
							name_id = "ADV_CHARA_NAME_" + m_current_page.Speaker.Split('_')[0].ToUpper();
							name = LocalizeTable.GetText(name_id);
						}
					}
                   
                    name_plate.text = name;
					// An empty name hides the plate, so speakers without a localized name show no
					// plate.
					name_plate_obj.SetActive(!string.IsNullOrEmpty(name));
				}
			}
			else
			{
				// Strips the marker with a trailing underscore first, then any bare marker: ***_2
				// gives 2, and *** alone gives an empty key.
				string replace_speaker = m_current_page.Speaker.Replace(COMMON_REPLY + "_", string.Empty).Replace(COMMON_REPLY, string.Empty);
				// The shared reply page supplies both the text and the speaker used for the name
				// plate.
				AdventureScenario.Page current_page = ScenarioShelf.GetCommonReply(ReplyCharacter, replace_speaker);
				m_message_manager.Text = current_page.Text;
				if (name_plate != null)
				{
					string name_id = "ADV_CHARA_NAME_" + current_page.Speaker.ToUpper();
					string name = LocalizeTable.GetText(name_id);
					if (string.IsNullOrEmpty(name) && m_current_page.Speaker != null)
					{
						name_id = "ADV_CHARA_NAME_" + current_page.Speaker.Split('_')[0].ToUpper();
						name = LocalizeTable.GetText(name_id);
					}

					name_plate.text = name;
					name_plate_obj.SetActive(!string.IsNullOrEmpty(name));
				}
			}
			// Switches the message manager from waiting to revealing; Reset above restarted its
			// elapsed time.
			m_message_manager.Start();
		}

		private void sendNextPage()
		{
			// Presses during a transition are ignored until every wait event has ended.
			if(m_page_transition_manager.IsInTransition)
			{
				return;
			}

			// The index belongs to the transition manager, which raises it only when a transition
			// finishes.
			int next_page_id = m_page_transition_manager.CurrentPageIndex + 1;

			// 最終ページ以外なら次ページへ
			// 次ページ送り
			m_parts.m_send_next_page_mark.SetActive(false);

			// Pages remain: transition from the current page. Past the last page: run the ending
			// through End.
			if(next_page_id < Scenario.PageCount)
			{
				m_page_transition_manager.StartTransition(m_current_page, Scenario[next_page_id]);
			}
			// 最終ページなら終了
			else
			{
				m_page_transition_manager.End();
			}
		}

		private void onTextChanged(string text)
		{
			// Called whenever the number of revealed characters changes; the next-page mark
			// appears only once the whole text is revealed.
			m_parts.m_message_plate.text = m_message_manager.Display;
			m_parts.m_send_next_page_mark.SetActive(m_message_manager.IsEnd);

			// 次にテキストがあるかどうか
			int next_page_index = m_page_transition_manager.CurrentPageIndex + 1;
			// The label picks the localized next or end text by whether another page follows.
			m_parts.m_send_next_page_text.text = next_page_index < Scenario.PageCount ? LocalizeTable.GetText("ADV_PAGE_NEXT") : LocalizeTable.GetText("ADV_PAGE_END");
		}

		/// <summary>
		/// Page whose message is on screen; its Action list is what the closing sequence switches
		/// off.
		/// </summary>
		private AdventureScenario.Page m_current_page;
		private UIParts m_parts;
	    private MessageManager m_message_manager;
		private PageTransitionManager m_page_transition_manager;
	    private VoicePlayer m_voice_player;

		/// <summary>
		/// Reveals a text over time using weighted characters. m_update switches between updateWait
		/// (idle) and updateActive (advancing), and TextChangedEvent fires each time the visible
		/// length changes.
		/// </summary>
		private class MessageManager
		{
			public class OnTextChangedEvent : UnityEvent<string> { }

			private delegate void UpdateAction();

			public MessageManager()
			{
				m_character_per_second = CHARACTER_PER_SECOND_DEFAULT;
				m_update = updateWait;
				m_on_text_changed_event = new OnTextChangedEvent();
			}

			public string Text
			{
				get { return m_text; }
				set { m_text = value; }
			}

			/// <summary>
			/// Whole text with a transparent rich-text color tag inserted at DisplayLength, so
			/// hidden characters still take their place and the visible part does not reflow as it
			/// grows.
			/// </summary>
			public string Display
			{
				get
				{
					if(string.IsNullOrEmpty(m_text))
					{
						return string.Empty;
					}
					// 未表示部分は透明色で囲む
					return m_text.Insert(DisplayLength, "<color=#00000000>") + "</color>";
				}
			}

			/// <summary>
			/// Counts characters until their summed weights exceed elapsed seconds times characters
			/// per second; the do-while always reveals at least the first character. A character's
			/// weight delays the one after it. At 10 per second with text ab、c the weights are 1,
			/// 1, 3, so at 0.35 s (weight 3.5) three characters show and c appears at 0.5 s (weight
			/// 5).
			/// </summary>
			public int DisplayLength
			{
				get
				{
					if(string.IsNullOrEmpty(m_text))
					{
						return 0;
					}
					int length = 0;
					float total_weight = 0.0f;
					float elapsed_weight = m_elapsed * CharaceterPerSecond;
					do
					{
						// The last character gets '\0' as its next one, which weighs 1, so it is
						// charged its own weight.
						char next = length < m_text.Length - 1 ? m_text[length + 1] : '\0';
						total_weight += getSecPerChara(m_text[length], next);
						++length;
					}
					while(total_weight <= elapsed_weight && length < m_text.Length);
					return length;
				}
			}

			/// <summary>
			/// The setter keeps the rate at 1 or more; DisplayLength reads it.
			/// </summary>
			public float CharaceterPerSecond
			{
				get { return m_character_per_second; }
				set { m_character_per_second = Math.Max(value, 1.0f); }
			}

			public bool IsEnd
			{
				// A null or empty text counts as finished, so Advance moves straight to the next
				// page.
				get { return string.IsNullOrEmpty(m_text) || DisplayLength == m_text.Length; }
			}

			/// <summary>
			/// Stores the rate directly; the value from AdventureManager comes from a field limited
			/// to 1 to 100 in the inspector.
			/// </summary>
			public float MessageSpeed
			{
				set { m_character_per_second = value; }
			}

			public OnTextChangedEvent TextChangedEvent
			{
				get { return m_on_text_changed_event; }
			}

			/// <summary>
			/// Restarts the reveal but keeps the text and the update mode; Player sets the new text
			/// after this and then calls Start.
			/// </summary>
			public void Reset()
			{
				m_elapsed = 0.0f;
				m_prev_display_length = 0;
			}

			/// <summary>
			/// Runs updateActive repeatedly within one frame. Each pass adds this frame's
			/// deltaTime, so the loop ends once enough time has piled up to reveal everything, and
			/// the text-changed event fires as the length grows.
			/// </summary>
			public void Skip()
			{
				while(!IsEnd)
				{
					updateActive();
				}
			}

			public void Start()
			{
				m_update = updateActive;
			}

			public void Stop()
			{
				m_update = updateWait;
			}

			public void Update()
			{
				m_update();
			}

			/// <summary>
			/// Time accumulates only while text remains. The event fires only when the visible
			/// length differs from the last call's, so onTextChanged runs once per newly revealed
			/// batch rather than every frame.
			/// </summary>
			public void updateActive()
			{
				if(!IsEnd)
				{
					m_elapsed += Time.deltaTime;
				}
				if(m_prev_display_length != DisplayLength)
				{
					m_on_text_changed_event.Invoke(Display);
				}
				m_prev_display_length = DisplayLength;
			}

			public void updateWait()
			{

			}

			// 次の文字が句読点なら現在の文字は通常の間隔にする
			private float getSecPerChara(char current, char next)
			{
				if(1.0f < getSecPerChara(next))
				{
					return 1.0f;
				}
				return getSecPerChara(current);
			}

			/// <summary>
			/// Weights relative to one ordinary character: commas 3, sentence endings and the
			/// ellipsis 5, everything else 1.
			/// </summary>
			private float getSecPerChara(char current)
			{
				switch(current)
				{
					case '、':
					case '､':
						return 3.0f;
					case '。':
					case '!':
					case '?':
					case '…':
					case '！':
					case '？':
						return 5.0f;
					default:
						return 1.0f;
				}
			}

			private UpdateAction m_update;
			private float m_elapsed;
			private string m_text;
			private float m_character_per_second;
			private int m_prev_display_length;
			private OnTextChangedEvent m_on_text_changed_event;
			/// <summary>
			/// Rate used until MessageSpeed is set.
			/// </summary>
			private float CHARACTER_PER_SECOND_DEFAULT = 10.0f;
		}

		/// <summary>
		/// Runs page changes as animator fades and tracks them in EndWaitEvents: each animation
		/// started adds a named event, OnEventEnd removes it, and when the last one goes
		/// TransitionEndEvent fires with the next page index. It also loads images and effect
		/// prefabs from the Adventure/Images bundle, one asset per frame. The m_update state
		/// machine moves through updateReset, updateLoadingBeforePlay, updateLoading, updateEnd or
		/// idle.
		/// </summary>
		private class PageTransitionManager
		{
			public class OnTransitionEndEvent : UnityEvent<int> { }

			public PageTransitionManager(UIParts parts, AdventureManager manager)
			{
				// The dictionaries are created here. m_resource_loader is a struct field that
				// starts empty, and Unload only clears it.
				m_manager = manager;
				m_parts = parts;
				m_transition_end = m_transition_end ?? new OnTransitionEndEvent();
				m_end_wait_events = m_end_wait_events ?? new Dictionary<string, bool>();
				m_image = m_image ?? new Dictionary<string, Sprite>();
				m_effect = m_effect ?? new Dictionary<string, GameObject>();
				m_resource_loader.Unload();
				m_update = updateNone;
				m_current_page_index = 0;
			}

			public OnTransitionEndEvent TransitionEndEvent
			{
				get { return m_transition_end; }
			}

			public AdventureManager.OnLoadEndEvent LoadEndEvent { get; set; }

			public int CurrentPageIndex
			{
				get { return m_current_page_index; }
			}

			public string ReplyCharacter
			{
				get { return m_reply_character; }
				set { m_reply_character = value; }
			}

			public void Start(AdventureScenario.Page first, AdventureScenarioInfo scenario_info, string reply_character)
			{
				// Resets the UI animators and pending waits only when they are not already at
				// rest, then hands over to updateReset, which waits for the animators before
				// loading.
				if(!m_parts.IsReset())
				{
					m_parts.Reset();
					EndWaitEvents.Clear();
				}

				m_next = first;
				m_scenario_info = scenario_info;
				m_reply_character = reply_character;
				m_update = updateReset;
			}

			public void StartTransition(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// トランジション開始
				m_parts.m_action_base.OnPageEnd();
				// Clears waits first so only events from this transition count. Background,
				// characters, effects and focus start in that order, and character fade-ins are
				// deferred when a fade-out runs. Actions are compared by name: with current A,B
				// and next B,C, C is sent true, A false, and B keeps running. With no wait
				// registered the page change completes at once.
				EndWaitEvents.Clear();
				m_current = current;
				m_next = next;
				startTransitionFade();
				bool is_exec_charafadeout = startTransitionImageFadeOut();
				startTransitionImageFadeIn(is_exec_charafadeout);
				startTransitionCharaEffectFadeOut();
				startTransitionCharaEffectFadeIn(is_exec_charafadeout);
				startTransitionCharaFocus();

				string[] current_functions = current.Action;
				string[] next_functions = next.Action;
				foreach(string new_function in next_functions)
				{
					if(current_functions.Contains(new_function))
					{
						continue;
					}
					m_parts.m_action_base.SendMessage(new_function.ToLower(), true);
				}
				foreach(string old_function in current_functions)
				{
					if(next_functions.Contains(old_function))
					{
						continue;
					}
					m_parts.m_action_base.SendMessage(old_function.ToLower(), false);
				}

				// 演出が一つも無ければ抜ける
				if(EndWaitEvents.Count == 0)
				{
					TransitionEndEvent.Invoke(++m_current_page_index);
				}
			}

			public void End()
			{
				// 終了トランジション
				m_parts.m_action_base.OnPageEnd();
				// Setting current equal to next makes the closing sequence compare a page with
				// itself, so no fade-in is chosen; updateEnd then reports -1 on the next Update.
				EndWaitEvents.Clear();
				m_current = m_next;
				m_update = updateEnd;
			}

			public void SetPlayEnd()
			{
				// Fades out the characters the last page shows. If any fade-out runs,
				// DIRECTON_BASE_END is awaited and the base is hidden in OnEventEnd when a
				// fade-out ends; with no characters the base is hidden at once. Every cached
				// effect fades out as well.
				bool fadeout = false;
				if(m_current.LeftChara != null && m_parts.setLeftCharacterFadeOut())
				{
					AddEndWaitEvent(WaitEvent.LEFT_OUT);
					fadeout = true;
				}
				if(m_current.RightChara != null && m_parts.setRightCharacterFadeOut())
				{
					AddEndWaitEvent(WaitEvent.RIGHT_OUT);
					fadeout = true;
				}

				if(fadeout)
				{
					AddEndWaitEvent(WaitEvent.DIRECTON_BASE_END);
				}
				else
				{
					m_parts.m_base.SetBool("IsVisible", false);
				}
				endEffects();
			}
	        //コンテンツからシナリオをリロード
			public void LoadCache(AdventureScenarioInfo scenario_info)
			{
				// Preloads without starting play; updateLoading raises LoadEndEvent when done.
				m_scenario_info = scenario_info;
				m_update = updateLoading;
			}
	        //コンテンツからシナリオをクリア
			public void ClearCache()
			{
				// 画像破棄
				m_image.Clear();
				// エフェクト破棄
				foreach(KeyValuePair<string, GameObject> pair in m_effect)
				{
					Destroy(pair.Value);
				}
				m_effect.Clear();
				m_failed_effect.Clear();
			}

			public void Update()
			{
				m_update();
			}

			public bool IsInTransition
			{
				// Any pending wait event counts as a running transition.
				get { return EndWaitEvents.Count != 0; }
			}
	        //コンテンツからシナリオを読込
			public bool IsLoading
			{
				// True only while an asset request is in flight, not while the bundle download
				// itself is pending.
				get { return m_resource_loader.IsLoading; }
			}

			public void OnEventEnd(string event_name)
			{
				// Count is taken before removal so an event that arrives with nothing pending does
				// not advance a page.
				int count = EndWaitEvents.Count;
				EndWaitEvents.Remove(event_name);
				switch (event_name)
				{
					case WaitEvent.LEFT_OUT :
					case WaitEvent.RIGHT_OUT :
						// When the last character fade-out ends, the deferred fade-ins from
						// startTransitionImageFadeIn start with the next page's sprites.
						if (!isWaitingCharcterFadeOut())
						{
							// 次のNPCのフェードイン開始
							if (isNeedRightCharacterFadeIn(m_current, m_next))
							{
								m_parts.setRightCharacterFadeIn(getImage(m_next.RightChara));
							}

							if (isNeedLeftCharacterFadeIn(m_current, m_next))
							{
								m_parts.setLeftCharacterFadeIn(getImage(m_next.LeftChara));
							}
						}
						// DIRECTON_BASE_END is added only by SetPlayEnd, so this applies just to
						// the ending.
						if (EndWaitEvents.ContainsKey(WaitEvent.DIRECTON_BASE_END))
						{
							// フェードアウト演出が終了したら、エフェクトレイヤーを消去する
							m_parts.m_base.SetBool("IsVisible", false);
						}
						break;

					case WaitEvent.FADE_IN:
						// FADE_OUT pending together with FADE_IN marks a background ending in the
						// instant keyword; the fade-out runs 0.5 s after the fade-in ends, through
						// AdventureManager's coroutine.
						if (EndWaitEvents.ContainsKey(WaitEvent.FADE_OUT))
						{
							// 非透明になると同時に透明化をかける
							m_manager.RegisterDelayEvaluateAction(faderFadeOut, 0.5f);
						}
						break;
				}

				// 演出が全て終わったらページ送り
				if(event_name != WaitEvent.DIRECTON_BASE_END && count != 0 && EndWaitEvents.Count == 0)
				{
					TransitionEndEvent.Invoke(++m_current_page_index);
				}
			}

			private void faderFadeOut()
			{
				m_parts.setFadeOut();
			}
			//****************************************
			private struct ResourceLoader
			{
				public string Name { get; set; }

				public bool IsLoading
				{
					get { return m_load_req != null; }
				}

				/// <summary>
				/// With no request, isDone and isError both report true; callers check IsLoading
				/// before reading either.
				/// </summary>
				public bool isDone
				{
					get { return m_load_req != null ? m_load_req.isDone : true; }
				}

				public bool isError
				{
					get { return m_load_req != null ? (m_load_req.asset == null && m_load_req.isDone) : true; }
				}

				public UnityEngine.Object asset
				{
					get { return m_load_req != null ? m_load_req.asset : null; }
				}

				/// <summary>
				/// If the bundle is not available no request is made and IsLoading stays false, so
				/// the calling step starts over on a later frame.
				/// </summary>
				public void Load(string file_name)
				{
					m_load_req = null;
					m_file_name = file_name;
					m_bundle = getBundle();
					if(m_bundle == null)
					{
						return;
					}
					m_load_req = m_bundle.LoadAsync(m_file_name, typeof(UnityEngine.Object));
				}

				public void Unload()
				{
					m_file_name = string.Empty;
					m_bundle = null;
					m_load_req = null;
				}

				public bool Contains(string file_name)
				{
					// Also refreshes m_bundle from the cache.
					m_bundle = getBundle();
					if(m_bundle == null)
					{
						return false;
					}
					return m_bundle.Contains(file_name);
				}

				private AssetBundle getBundle()
				{
					return AssetCacheManager.GetAssetBundle(ASSET_BUNDLE_NAME);
				}

				private string m_file_name;
				private AssetBundle m_bundle;
				private AssetBundleRequest m_load_req;
			}
			//****************************************
			private void setEffectParent(GameObject effect)
			{
				// Puts the instance under the back, front or top layer named by its AdventureEvent
				// type; SetParent with false keeps its local layout values. Other types stay where
				// Instantiate put them.
				AdventureEvent adv_event = effect.GetComponent<AdventureEvent>();
				switch(adv_event.m_type)
				{
					case AdventureEvent.EventType.BackEffect:
						effect.GetComponent<RectTransform>().SetParent(m_parts.m_back_effect, false);
						break;
					case AdventureEvent.EventType.FrontEffect:
						effect.GetComponent<RectTransform>().SetParent(m_parts.m_front_effect, false);
						break;
					case AdventureEvent.EventType.TopEffect:
						effect.GetComponent<RectTransform>().SetParent(m_parts.m_top_effect, false);
						break;
				}
			}

			private void endEffects()
			{
				// Fades out every cached effect, whether or not the page uses it.
				foreach(KeyValuePair<string, GameObject> pair in m_effect)
				{
					GameObject obj = pair.Value;
					obj.GetComponent<Animator>().SetBool("IsVisible", false);
				}
			}

			private void updateNone()
			{

			}

			private void updateReset()
			{
				// Runs each frame until UIParts reports all animators at rest, calling Reset again
				// meanwhile. A blank page then becomes current, so the first page is compared
				// against nothing. Cached entries that are null or are reply images are dropped,
				// since ReplyCharacter may differ this run.
				if(!m_parts.IsReset())
				{
					m_parts.Reset();
					return;
				}
				m_current = new AdventureScenario.Page();
				// ToList copies the matches so entries can be removed from m_image while
				// iterating.
				var remove_targets = m_image.Where(x => x.Value == null || x.Key.Contains(COMMON_REPLY)).ToList();
				if(remove_targets != null)
				{
					foreach(var pair in remove_targets)
					{
						m_image.Remove(pair.Key);
					}
				}
				m_update = updateLoadingBeforePlay;
			}

			private void updateEnd()
			{
				m_update = updateNone;
				TransitionEndEvent.Invoke(-1);
			}

			private void updateLoading()
			{
				// 全てロード完了しているかどうか
				bool has_unload_items = (!isLoadImages() || !isLoadEffects());
				// 未ロード
				if(has_unload_items && !isReadyLoad())
				{	
					setUpReadyLoad();
					return;
				}
				//画像のロード
				if(!isLoadImages())
				{
					updateLoadImages();
					return;
				}
				//エフェクトのロード
				if(!isLoadEffects())
				{
					updateLoadEffects();
					return;
				}
				//バンドルの開放
				tearDownReadyLoad();
				LoadEndEvent.Invoke();
				m_update = updateNone;
			}

			private void updateLoadingBeforePlay()
			{
				// 全てロード完了しているかどうか
				bool has_unload_items = (!isLoadImages() || !isLoadEffects());
				// 未ロード
				if(has_unload_items && !isReadyLoad())
				{	
					setUpReadyLoad();
					return;
				}
				//画像のロード
				if(!isLoadImages())
				{
					updateLoadImages();
					return;
				}
				//エフェクトのロード
				if(!isLoadEffects())
				{
					updateLoadEffects();
					return;
				}
				//バンドルの開放
				tearDownReadyLoad();
				// 背景フェードイン
				if(m_next.Background != null && m_parts.setFadeIn(m_next.Background))
				{
					AddEndWaitEvent(WaitEvent.FADE_IN);
				}
				//左側フェードイン
				if(isNeedLeftCharacterFadeIn(m_current, m_next) && m_parts.setLeftCharacterFadeIn(getImage(m_next.LeftChara)))
				{
					AddEndWaitEvent(WaitEvent.LEFT_IN);
				}
				//右側フェードイン
				if(isNeedRightCharacterFadeIn(m_current, m_next) && m_parts.setRightCharacterFadeIn(getImage(m_next.RightChara)))
				{
					AddEndWaitEvent(WaitEvent.RIGHT_IN);
				}

				//右側の明るさを変更
				if(isNeedRightCharacterBrighten(m_current, m_next) && m_parts.setRightCharacterBrighten())
				{
					AddEndWaitEvent(WaitEvent.RIGHT_BRIGHTEN);
				}
				//左側の明るさを変更
				if(isNeedLeftCharacterBrighten(m_current, m_next) && m_parts.setLeftCharacterBrighten())
				{
					AddEndWaitEvent(WaitEvent.LEFT_BRIGHTEN);
				}
				// エフェクトをフェードイン
				foreach(string new_face in enumNeedEffectFadeIn(m_current, m_next))
				{
					if(!m_effect.ContainsKey(new_face))
					{
						continue;
					}
					GameObject effect = m_effect[new_face];
					effect.GetComponent<Animator>().SetBool("IsVisible", true);
				}
				//ベースをリセット
				if(m_parts.m_action_base != null)
				{
					m_parts.m_action_base.SendMessage("leftcharareset", false);
					m_parts.m_action_base.SendMessage("rightcharareset", false);
				}
				//アクションのスタート
				foreach(string new_action in m_next.Action)
				{
					m_parts.m_action_base.SendMessage(new_action.ToLower(), true);
				}
				// Set to -1 so the increment on completion yields page 0, whether that happens
				// just below or when the last wait ends in OnEventEnd.
				m_current_page_index = -1;
				// 演出が一つも無ければ抜ける
				if(EndWaitEvents.Count == 0)
				{
					TransitionEndEvent.Invoke(++m_current_page_index);
				}
				//フェード解除
				if (m_parts.m_fade)
				{
					m_parts.m_fade.SetInteger("FadeOutType", 0);
				}
				// LoadEndEvent fires once the first page is set up, even while its fades are still
				// pending.
				LoadEndEvent.Invoke();
				m_update = updateNone;
			}

			private Sprite getImage(string name)
			{
				// Any name containing COMMON_REPLY is looked up under the bare marker; missing
				// entries and entries cached as null give a null sprite.
				string key = name.Contains(COMMON_REPLY) ? COMMON_REPLY : name;
				return m_image.ContainsKey(key) ? m_image[key] : null;
			}

			private void updateLoadImages()
			{
				// Handles at most one image per call. A finished request becomes a sprite covering
				// the whole texture with a centered pivot, stored under the scenario's image name;
				// a failed one is retried with DEFAULT_IMG under the same name. Then the first
				// uncached image starts loading. Reply images use ReplyCharacter plus _01 (ABC
				// gives ABC_01), or are cached as null when there is no reply character. Files
				// absent from the bundle load DEFAULT_IMG instead.
				if(m_resource_loader.IsLoading)
				{
					if(!m_resource_loader.isDone)
					{
						return;
					}
					if(!m_resource_loader.isError)
					{
						Texture2D texture = (Texture2D)m_resource_loader.asset;
						m_image.Add(m_resource_loader.Name, Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
						m_resource_loader.Unload();
					}
					else
					{
						m_resource_loader.Load(DEFAULT_IMG);
						return;
					}
				}

				foreach(string image_name in m_scenario_info.Images)
				{
					if(!m_image.ContainsKey(image_name))
					{
						bool is_reply = image_name.Contains(COMMON_REPLY);
						if(is_reply && string.IsNullOrEmpty(m_reply_character))
						{
							m_image.Add(image_name, null);
						}
						else
						{
							string src = is_reply ? m_reply_character + "_01" : image_name;
							m_resource_loader.Name = image_name;
							if(m_resource_loader.Contains(src))
							{
								m_resource_loader.Load(src);
							}
							else
							{
								m_resource_loader.Load(DEFAULT_IMG);
							}
							return;
						}
					}
				}
			}

			private bool isReadyLoad()
			{
				return AssetCacheManager.GetAssetBundleDLStatus(ASSET_BUNDLE_NAME) == AssetCacheManager.DLStatus.DONE;
			}

			private void setUpReadyLoad()
			{
				// Requests the download only when the bundle is not loaded at all, and records
				// that this class requested it, so tearDownReadyLoad unloads only bundles it
				// brought in.
				if(AssetCacheManager.GetAssetBundleDLStatus(ASSET_BUNDLE_NAME) != AssetCacheManager.DLStatus.NOT_LOADED)
				{
					return;
				}
				m_is_asset_downloaded = true;
				AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, ASSET_BUNDLE_NAME, string.Empty, false, true);
			}

			private void tearDownReadyLoad()
			{
				m_resource_loader.Unload();

				if(AssetCacheManager.GetAssetBundleDLStatus(ASSET_BUNDLE_NAME) != AssetCacheManager.DLStatus.DONE)
				{
					return;
				}
				if(m_is_asset_downloaded)
				{
					AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.NONE, ASSET_BUNDLE_NAME, false, 0.0f);
					m_is_asset_downloaded = false;
				}
			}

			private bool isLoadImages()
			{
				// Images cached as null count as loaded.
				foreach(string image_name in m_scenario_info.Images)
				{
					if(!m_image.ContainsKey(image_name))
					{
						return false;
					}
				}
				return true;
			}

			private void updateLoadEffects()
			{
				// Mirrors updateLoadImages for effect prefabs. A loaded prefab is instantiated,
				// linked to the AdventureManager and placed in its layer. A failed one goes into
				// m_failed_effect, so it is neither retried nor waited on.
				if(m_resource_loader.IsLoading)
				{
					if(!m_resource_loader.isDone)
					{
						return;
					}
					if(!m_resource_loader.isError)
					{
						GameObject effect = (GameObject)Instantiate(m_resource_loader.asset);
						effect.GetComponent<AdventureEvent>().m_manager = m_manager;
						m_effect.Add(m_resource_loader.Name, effect);
						setEffectParent(effect);
						m_resource_loader.Unload();
					}
					else
					{
						m_failed_effect.Add(m_resource_loader.Name);
						m_resource_loader.Unload();
					}
				}

				foreach(string effect_name in m_scenario_info.Effect)
				{
					if(!m_effect.ContainsKey(effect_name) && !m_failed_effect.Contains(effect_name))
					{
						m_resource_loader.Name = effect_name;
						// Names with @ prefer a language-specific file: fx@x tries fx@japanese
						// when the language is JAPANESE, and falls back to the part before @.
						if(!effect_name.Contains("@"))
						{
							m_resource_loader.Load(effect_name);
						}
						else
						{
							// エフェクト名称が上書き指定されていた場合は、もしあればその名前でロードする
							string localized_effect_name = getLocalizedEffectName(effect_name);
							if(m_resource_loader.Contains(localized_effect_name))
							{
								m_resource_loader.Load(localized_effect_name);
							}
							else
							{
								string src = effect_name.Split('@')[0];
								m_resource_loader.Load(src);
							}
						}
						return;
					}
				}
			}

			private string getLocalizedEffectName(string name)
			{
				return name.Split('@')[0] + '@' + LocalizeInfo.GetLanguage().ToString().ToLower();
			}

			private bool isLoadEffects()
			{
				// Failed effects count as done.
				foreach(string effect_name in m_scenario_info.Effect)
				{
					if(!m_effect.ContainsKey(effect_name) && !m_failed_effect.Contains(effect_name))
					{
						return false;
					}
				}
				return true;
			}

			private bool isWaitingCharcterFadeOut()
			{
				// True while either side's character fade-out is pending; deferred fade-ins wait
				// for both.
				if(EndWaitEvents.ContainsKey(WaitEvent.LEFT_OUT))
				{
					return true;
				}
				if(EndWaitEvents.ContainsKey(WaitEvent.RIGHT_OUT))
				{
					return true;
				}
				return false;
			}

			private static bool isNeedLeftCharacterFadeIn(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// A fade-in is needed when the left character changes to a non-null one. A to B or
				// none to B needs one; A to A or A to none does not.
				if(current.LeftChara == next.LeftChara)
				{
					return false;
				}
				return next.LeftChara != null;
			}

			private static bool isNeedRightCharacterFadeIn(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Same rule for the right side.
				if(current.RightChara == next.RightChara)
				{
					return false;
				}
				return next.RightChara != null;
			}

			private static bool isNeedLeftCharacterFadeOut(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// A fade-out is needed when the left character changes away from a non-null one. A
				// to B or A to none needs one; none to B does not.
				if(current.LeftChara == next.LeftChara)
				{
					return false;
				}
				return current.LeftChara != null;
			}

			private static bool isNeedRightCharacterFadeOut(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				if(current.RightChara == next.RightChara)
				{
					return false;
				}
				return current.RightChara != null;
			}

			private static IEnumerable enumNeedEffectFadeOut(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Effects on the current page that are absent from the next one.
				foreach(string exists in current.Effect)
				{
					if(!next.Effect.Contains(exists))
					{
						yield return exists;
					}
				}
			}

			private static IEnumerable enumNeedEffectFadeIn(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Effects on the next page that are absent from the current one; a null current
				// list makes all of them new.
				foreach(string new_face in next.Effect)
				{
					if(current.Effect == null)
					{ yield return new_face; }
					else if(!current.Effect.Contains(new_face))
					{ yield return new_face; }
				}
			}

			private static bool isNeedLeftCharacterDarken(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Darken when the current page has a left character that is not already darkened
				// and the next page darkens it.
				if(current.LeftChara == null)
				{
					return false;
				}
				if(isLeftDarkened(current))
				{
					return false;
				}
				if(!isLeftDarkened(next))
				{
					return false;
				}
				if(current.LeftChara == null && next.LeftChara == null)
				{
					return false;
				}
				return true;
			}

			private static bool isNeedRightCharacterDarken(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Right-side counterpart of the left darken check.
				if(current.RightChara == null)
				{
					return false;
				}
				if(isRightDarkened(current))
				{
					return false;
				}
				if(!isRightDarkened(next))
				{
					return false;
				}
				if(current.RightChara == null && next.RightChara == null)
				{
					return false;
				}
				return true;
			}

			private static bool isNeedLeftCharacterBrighten(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				// Brighten when the next page brightens the left side and it was not already
				// bright on the current page, provided at least one page has a left character.
				// Example: when the speaker moves from the right character to the left one, the
				// left side is brightened.
				if(current.LeftChara != null && isLeftBrightened(current))
				{
					return false;
				}
				if(!isLeftBrightened(next))
				{
					return false;
				}
				if(current.LeftChara == null && next.LeftChara == null)
				{
					return false;
				}
				return true;
			}

			private static bool isNeedRightCharacterBrighten(AdventureScenario.Page current, AdventureScenario.Page next)
			{
				if(current.RightChara != null && isRightBrightened(current))
				{
					return false;
				}
				if(!isRightBrightened(next))
				{
					return false;
				}
				if(current.RightChara == null && next.RightChara == null)
				{
					return false;
				}
				return true;
			}

			private static bool isLeftBrightened(AdventureScenario.Page page)
			{
				// An explicit BrightenLeft, then DarkenLeft, takes priority over the speaker rule;
				// without either, the left side is bright only while it is speaking.
				if(page.Action.Contains("BrightenLeft"))
				{
					return true;
				}
				if(page.Action.Contains("DarkenLeft"))
				{
					return false;
				}
				if(page.Speaker == page.LeftChara)
				{
					return true;
				}

				return false;
			}

			private static bool isRightBrightened(AdventureScenario.Page page)
			{
				if(page.Action.Contains("BrightenRight"))
				{
					return true;
				}
				if(page.Action.Contains("DarkenRight"))
				{
					return false;
				}
				if(page.Speaker == page.RightChara)
				{
					return true;
				}

				return false;
			}

			private static bool isLeftDarkened(AdventureScenario.Page page)
			{
				// Same priority as isLeftBrightened with the outcome reversed: a side that is not
				// speaking counts as darkened.
				if(page.Action.Contains("DarkenLeft"))
				{
					return true;
				}
				if(page.Action.Contains("BrightenLeft"))
				{
					return false;
				}
				if(page.Speaker != page.LeftChara)
				{
					return true;
				}
				return false;
			}

			private static bool isRightDarkened(AdventureScenario.Page page)
			{
				if(page.Action.Contains("DarkenRight"))
				{
					return true;
				}
				if(page.Action.Contains("BrightenRight"))
				{
					return false;
				}
				if(page.Speaker != page.RightChara)
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Event names kept in EndWaitEvents and reported back through OnEventEnd;
			/// AdventureManager compares the last one by its literal text.
			/// </summary>
			private struct WaitEvent
			{
				public const string LEFT_OUT = "LeftCharacter:Out";
				public const string LEFT_IN = "LeftCharacter:In";
				public const string RIGHT_OUT = "RightCharacter:Out";
				public const string RIGHT_IN = "RightCharacter:In";
				public const string LEFT_DARKENING = "LeftCharacter:Darkening";
				public const string LEFT_BRIGHTEN = "LeftCharacter:Brightening";
				public const string RIGHT_DARKENING = "RightCharacter:Darkening";
				public const string RIGHT_BRIGHTEN = "RightCharacter:Brightening";
				public const string FADE_IN = "Fader:FadeIn";
				public const string FADE_OUT = "Fader:FadeOut";
				public const string DIRECTON_BASE_END = "DirectionBase:Disappearance";
			}

			private delegate void UpdateAction();

			/// <summary>
			/// Trailing marker on a background name: after fading in, the fader fades out again by
			/// itself.
			/// </summary>
			private const string BACKGROUND_FADE_INSTANT_KEYWORD = "!";
			/// <summary>
			/// Bundle holding both the scenario images and the effect prefabs.
			/// </summary>
			private const string ASSET_BUNDLE_NAME = "Adventure/Images";
			/// <summary>
			/// Image loaded when a scenario image is missing or fails to load.
			/// </summary>
			private const string DEFAULT_IMG = "common";

			/// <summary>
			/// Pending wait events; only the keys matter, since AddEndWaitEvent always stores true.
			/// </summary>
			private Dictionary<string, bool> m_end_wait_events;

			private Dictionary<string, bool> EndWaitEvents
			{
				get { return m_end_wait_events; }
			}

			private void AddEndWaitEvent(string event_name)
			{
				// Duplicates are ignored, so an event already pending is counted once.
				if(!EndWaitEvents.ContainsKey(event_name))
				{
					EndWaitEvents.Add(event_name, true);
				}
			}

			private void startTransitionFade()
			{
				// Fades in only when a background appears (none before, some after), using the
				// name with the keyword removed; a name ending in the keyword also waits for
				// FADE_OUT, which OnEventEnd schedules. Fades out only when the background
				// disappears and did not end in the keyword, since that one already faded out.
				// Example: none to white! fades in white, then out 0.5 s later.
				bool is_image_empty = m_current.Background == null;
				bool is_image_not_empty = m_next.Background != null;
				if(is_image_empty && is_image_not_empty && m_parts.setFadeIn(m_next.Background.Replace(BACKGROUND_FADE_INSTANT_KEYWORD, string.Empty)))
				{
					AddEndWaitEvent(WaitEvent.FADE_IN);
					if(m_next.Background.EndsWith(BACKGROUND_FADE_INSTANT_KEYWORD))
					{
						AddEndWaitEvent(WaitEvent.FADE_OUT);
					}
				}
				if(!is_image_empty && !is_image_not_empty && !m_current.Background.EndsWith(BACKGROUND_FADE_INSTANT_KEYWORD) && m_parts.setFadeOut())
				{
					AddEndWaitEvent(WaitEvent.FADE_OUT);
				}
			}

			private bool startTransitionImageFadeOut()
			{
				// Returns whether any character fade-out started, which decides whether fade-ins
				// are deferred.
				bool is_exec_charafadeout = false;
				if(isNeedLeftCharacterFadeOut(m_current, m_next) && m_parts.setLeftCharacterFadeOut())
				{
					AddEndWaitEvent(WaitEvent.LEFT_OUT);
					is_exec_charafadeout = true;
				}
				if(isNeedRightCharacterFadeOut(m_current, m_next) && m_parts.setRightCharacterFadeOut())
				{
					AddEndWaitEvent(WaitEvent.RIGHT_OUT);
					is_exec_charafadeout = true;
				}

				return is_exec_charafadeout;
			}

			private void startTransitionImageFadeIn(bool is_exec_chara_fadeout)
			{
				// CharaFadeOut のイベントが走っている場合は NPCフェードイン演出はしないようにする
				// NPCがいなくなってから新しいのが現れる
				if(isNeedLeftCharacterFadeIn(m_current, m_next))
				{
					// フェードイン演出を止めて、セットするだけ（フェードアウト演出終了後に実行される）
					if (!is_exec_chara_fadeout)
					{
						m_parts.setLeftCharacterFadeIn(getImage(m_next.LeftChara));
					}
					// The wait is registered even when the fade-in is deferred, so the page change
					// also waits for the fade-in started later in OnEventEnd.
					if(m_parts.m_left_character != null)
					{
						AddEndWaitEvent(WaitEvent.LEFT_IN);
					}
				}
				if(isNeedRightCharacterFadeIn(m_current, m_next))
				{
					// フェードイン演出を止めて、セットするだけ（フェードアウト演出終了後に実行される）
					if (!is_exec_chara_fadeout)
					{
						m_parts.setRightCharacterFadeIn(getImage(m_next.RightChara));
					}

					if(m_parts.m_right_character != null)
					{
						AddEndWaitEvent(WaitEvent.RIGHT_IN);
					}
				}
			}

			private void startTransitionCharaEffectFadeOut()
			{
				foreach(string effect_name in enumNeedEffectFadeOut(m_current, m_next))
				{
					if(!m_effect.ContainsKey(effect_name))
					{
						continue;
					}
					GameObject effect = m_effect[effect_name];
					effect.GetComponent<Animator>().SetBool("IsVisible", false);
				}
			}

			private void startTransitionCharaEffectFadeIn(bool exec_fade_out)
			{
				foreach(string effect_name in enumNeedEffectFadeIn(m_current, m_next))
				{
					if(!m_effect.ContainsKey(effect_name))
					{
						continue;
					}
					GameObject effect = m_effect[effect_name];
					effect.GetComponent<Animator>().SetBool("IsVisible", true);
				}
			}

			private void startTransitionCharaFocus()
			{
				// Each side may get a darken wait and a brighten wait; UIParts returns false only
				// when the animator is missing, and then nothing is awaited.
				if(isNeedRightCharacterDarken(m_current, m_next) && m_parts.setRightCharacterDarken())
				{
					AddEndWaitEvent(WaitEvent.RIGHT_DARKENING);
				}
				if(isNeedRightCharacterBrighten(m_current, m_next) && m_parts.setRightCharacterBrighten())
				{
					AddEndWaitEvent(WaitEvent.RIGHT_BRIGHTEN);
				}
				if(isNeedLeftCharacterDarken(m_current, m_next) && m_parts.setLeftCharacterDarken())
				{
					AddEndWaitEvent(WaitEvent.LEFT_DARKENING);
				}
				if(isNeedLeftCharacterBrighten(m_current, m_next) && m_parts.setLeftCharacterBrighten())
				{
					AddEndWaitEvent(WaitEvent.LEFT_BRIGHTEN);
				}
			}

			private void startTransitionCharaFade()
			{
				// セクションフェードは一旦外したのでなにも無し
			}

			/// <summary>
			/// Sprites by scenario image name; null values mark reply images that had no reply
			/// character.
			/// </summary>
			private Dictionary<string, Sprite> m_image;
			private Dictionary<string, GameObject> m_effect;
			/// <summary>
			/// Effects whose load failed; skipped until ClearCache.
			/// </summary>
			private HashSet<string> m_failed_effect = new HashSet<string>();
			private AdventureManager m_manager;
			private UIParts m_parts;
			private AdventureScenario.Page m_current;
			private AdventureScenario.Page m_next;
			private AdventureScenarioInfo m_scenario_info;
			private string m_reply_character;
			private OnTransitionEndEvent m_transition_end;
			/// <summary>
			/// Index of the page shown. It rises only when a transition finishes, so during a
			/// transition it still points to the page being left.
			/// </summary>
			private int m_current_page_index;
			private UpdateAction m_update;
			private ResourceLoader m_resource_loader;
			/// <summary>
			/// Set when setUpReadyLoad requested the bundle, so tearDownReadyLoad unloads only that
			/// one.
			/// </summary>
			private bool m_is_asset_downloaded;
		}

		/// <summary>
		/// Downloads voice banks from Sound/ bundles one at a time and plays cues through
		/// AudioManager, keeping at most one handle playing.
		/// </summary>
		private class VoicePlayer
		{
			private const char TOKEN_SPLITTER = '/';
			private const string VOICE_BANK_PREFIX = "VO";
			private const string CHINESE_BANK_PREFIX = "C";
			private const string JAPANESE_BANK_PREFIX = "J";

			/// <summary>
			/// Bank name to state; while the queue runs, at most one entry is Loading.
			/// </summary>
			private Dictionary<string, LoadingState> m_loading_state = new Dictionary<string, LoadingState>();
			/// <summary>
			/// -1 means nothing is playing.
			/// </summary>
			private int m_handler = -1;

			public bool IsLoading
			{
				get
				{
					if(m_loading_state == null)
					{
						return false;
					}
					if(m_loading_state.Count <= 0)
					{
						return false;
					}
					return m_loading_state.Any(x => x.Value != LoadingState.Finished);
				}
			}

			public void Update()
			{
				// Polls the bank marked Loading. Once it is downloaded, its bank info text asset
				// is instantiated, read by AudioManager and destroyed, the clips are loaded, and
				// the next Waiting bank is requested. FirstOrDefault gives a pair with a null key
				// when none waits, which ends the queue.
				if(!IsLoading)
				{
					return;
				}
				var loading_pair = m_loading_state.First(x => x.Value == LoadingState.Loading);
				AssetCacheManager.DLStatus dl_status = AssetCacheManager.GetAssetBundleDLStatus("Sound/" + loading_pair.Key);
				if(dl_status == AssetCacheManager.DLStatus.DONE)
				{
					AssetBundle bundle = AssetCacheManager.GetAssetBundle("Sound/" + loading_pair.Key);
					if(bundle != null)
					{
						TextAsset bank_info = (TextAsset)UnityEngine.Object.Instantiate(bundle.mainAsset);
						AudioManager.LoadBankInfo(bank_info.text);
						AudioManager.LoadClip(bundle, loading_pair.Key, string.Empty);
						DestroyImmediate(bank_info);
		
						m_loading_state[loading_pair.Key] = LoadingState.Finished;
						var waiting_pair = m_loading_state.FirstOrDefault(x => x.Value == LoadingState.Waiting);
						if(!string.IsNullOrEmpty(waiting_pair.Key))
						{
							AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, "Sound/" + waiting_pair.Key, string.Empty, false, true);
							m_loading_state[waiting_pair.Key] = LoadingState.Loading;
						}
					}
				}
			}

			public void LoadCache(AdventureScenarioInfo info)
			{
				// Rebuilds the queue from the scenario's voice banks that match ^.?VO_A (one
				// optional leading character, then VO_A), renamed by getBankName. The first bank
				// is requested at once and the rest wait for Update.
				m_loading_state = m_loading_state ?? new Dictionary<string, LoadingState>();
				m_loading_state.Clear();
				foreach(string voice_bank in info.VoiceBank)
				{
					Match match = Regex.Match(voice_bank, "^.?VO_A");
					if(match == System.Text.RegularExpressions.Match.Empty)
					{
						continue;
					}
					m_loading_state.Add(getBankName(voice_bank), LoadingState.Waiting);
				}
				if(m_loading_state.Count <= 0)//声なし
				{
					return;
				}
				var waiting_pair = m_loading_state.First();
				AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, "Sound/" + waiting_pair.Key, string.Empty, false, true);
				m_loading_state[waiting_pair.Key] = LoadingState.Loading;
			}

			public void ClearCache()
			{
				// Releases only Finished banks; the dictionary keeps its entries until the next
				// LoadCache.
				foreach(var pair in m_loading_state.Where(x => x.Value == LoadingState.Finished))
				{
					AudioManager.ClearClip(pair.Key, string.Empty);
					AudioManager.ClearBankInfo(pair.Key);
					AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.NONE, "Sound/" + pair.Key, true, 0.0f);
				}
			}

			public void Play(string voice_id)
			{
				// voice_id is bank/cue: VO_A01/005 plays cue 005 from bank JVO_A01. Ids without a
				// slash are ignored and leave the current voice playing.
				string[] tokens = voice_id.Split(TOKEN_SPLITTER);
				if(tokens.Count() < 2)
				{
					return;
				}
				Stop();
				m_handler = AudioManager.PlayBank(getBankName(tokens[0]), tokens[1]);
			}

			public void Stop()
			{
				if(m_handler == -1)
				{
					return;
				}
				AudioManager.Stop(m_handler);
				m_handler = -1;
			}

			private string getBankName(string src)
			{
				// Names starting with VO get the J prefix; every language takes that branch.
				if(src.StartsWith(VOICE_BANK_PREFIX))
				{
					switch(LocalizeInfo.GetLanguage())
					{
						case LocalizeInfo.Language.JAPANESE:
						default:
							return JAPANESE_BANK_PREFIX + src;
					}
				}
				return src;
			}

			private enum LoadingState
			{
				Waiting,
				Loading,
				Finished,
			}
		}
    }
}
