/*
 * Front-end component for adventure scenarios. It is created from a Resources prefab and owns the
 * UIParts animators and texts, the scenario shelf and a Player; outside code drives it through
 * StartPlay, LoadCache, Skip and animation events. A quest id is read as one QuestType digit
 * followed by the stage id. Only Tutorial and Normal quests have scenarios, and one plays when it
 * exists and its key version is not yet recorded as played, unless SaveData asks for every play.
 * Input is enabled by StartEvent on the first page and disabled when the base disappearance event
 * ends play, which also raises EndEvent.
 */
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public partial class AdventureManager : MonoBehaviour
{
	//prefabへのパス
	private const string PREFAB_PATH = "Adventure/Prefabs/AdventureManager";
	//アウトライン用prefabへのパス
	private const string OUTLINE_PREFAB_PATH = "Adventure/Prefabs/AdventureOutline";

	[SerializeField]
	private UIParts m_parts;
	/// <summary>
	/// Quest category, encoded as the first digit of a quest id.
	/// </summary>
	private enum QuestType : int
	{
		Tutorial = 0,
		Normal = 1,
		Hard = 2,
		Raid = 3,
		Weekly1 = 4,
		Weekly2 = 5,
		Crusade = 6,
		Arena = 7,
		GrandArena = 8,
		Portal = 9,
		Mission = 10,
	}

	/// <summary>
	/// Selects the prefab; STANDARD has the same value as WITH_CHARACTER.
	/// </summary>
	public enum Type : int
	{
		WITH_CHARACTER = 0,
		OUTLINE,
		STANDARD = WITH_CHARACTER,
	}

	public class OnStartEvent : UnityEvent { }
	public class OnEndEvent : UnityEvent { }
	public class OnLoadEndEvent : UnityEvent { }
	//アニメーター達
	[System.Serializable]
	public class UIParts
	{
		/// <summary>
		/// Shows and hides the whole view. Like every animator here it uses the IsVisible bool, and
		/// the character animators also use IsFocused for brightness.
		/// </summary>
		public Animator m_base;
		/// <summary>
		/// Screen fader; its color lives in m_fade_image and is set by setFadeIn.
		/// </summary>
		public Animator m_fade;
		public Image m_fade_image;
		public Animator m_left_character;
		public Animator m_right_character;
		public Image m_left_character_img;
		public Image m_right_character_img;
		public RectTransform m_back_effect;
		public RectTransform m_front_effect;
		public RectTransform m_top_effect;
		public Text m_name_plate_left;
		public GameObject m_name_plate_obj_left;
		public Text m_name_plate_right;
		public GameObject m_name_plate_obj_right;
		public Text m_message_plate;
		public GameObject m_send_next_page_mark;
		public Text m_send_next_page_text;
		/// <summary>
		/// Receives action names through SendMessage, with true to start an action and false to
		/// stop it.
		/// </summary>
		public AdventureAction m_action_base;
		//初期化
		public void Reset()
		{
			// Only starts the return to the rest state; IsReset reports when the animators have
			// actually arrived there, which can take several frames.
			resetLeftCharacter();
			resetRightCharacter();
			resetFade();
		}

		public bool IsReset()
		{
			// A missing character animator counts as at rest, while the fader must be in its Init
			// state.
			if(!isResetLeftCharacter())
			{
				return false;
			}
			if(!isResetRightCharacter())
			{
				return false;
			}
			if(!isResetFade())
			{
				return false;
			}
			return true;
		}
		//左NPCの表示・非表示
		public bool setLeftCharacterFadeOut()
		{
			return setFadeOut(m_left_character);
		}

		public bool setLeftCharacterFadeIn(Sprite img)
		{
			// The sprite is assigned before the animator check, so it changes even when the
			// animator is missing.
			m_left_character_img.sprite = img;
			return setFadeIn(m_left_character);
		}
		//右NPCの表示・非表示
		public bool setRightCharacterFadeOut()
		{
			return setFadeOut(m_right_character);
		}

		public bool setRightCharacterFadeIn(Sprite img)
		{
			m_right_character_img.sprite = img;
			return setFadeIn(m_right_character);
		}

		//左NPCの明暗
		public bool setLeftCharacterDarken()
		{
			return setCharaDarken(m_left_character);
		}

		public bool setLeftCharacterBrighten()
		{
			return setCharaBrighten(m_left_character);
		}
		//右NPCの明暗
		public bool setRightCharacterDarken()
		{
			return setCharaDarken(m_right_character);
		}

		public bool setRightCharacterBrighten()
		{
			return setCharaBrighten(m_right_character);
		}

		public bool setFadeOut()
		{
			return setFadeOut(m_fade);
		}

		public bool setFadeIn(string name)
		{
			// The color is applied only when the fader animator exists.
			bool result = setFadeIn(m_fade);
			if(result)
			{
				m_fade_image.color = getColor(name) ;
			}
			return result;
		}

		private static Color getColor(string color_name)
		{
			Color color_result = Color.black;
			// Unity color names, compared case-insensitively; any other name is read as a hex
			// code.
			switch(color_name.ToLower())
			{
				case "black":
					color_result = Color.black;
					break;
				case "blue":
					color_result = Color.blue;
					break;
				case "clear":
					color_result = Color.clear;
					break;
				case "cyan":
					color_result = Color.cyan;
					break;
				case "gray":
					color_result = Color.gray;
					break;
				case "green":
					color_result = Color.green;
					break;
				case "grey":
					color_result = Color.grey;
					break;
				case "magenta":
					color_result = Color.magenta;
					break;
				case "red":
					color_result = Color.red;
					break;
				case "white":
					color_result = Color.white;
					break;
				case "yellow":
					color_result = Color.yellow;
					break;
				default:
					color_result = parseColor(color_name);
					break;
			}
			return new Color(color_result.r, color_result.g, color_result.b, color_result.a);
		}

		private static Color parseColor(string name)
		{
			// Reads RRGGBBAA with or without #, two hex digits per channel, and missing pairs
			// default to FF. Example: #336699 gives 0.2, 0.4, 0.6 with alpha 1.
			string code = name;
			if(code.StartsWith("#"))
			{
				code = code.Substring(1);
			}
			int code1 = System.Convert.ToInt32(2 <= code.Length ? code.Substring(0, 2) : "FF", 16);
			int code2 = System.Convert.ToInt32(4 <= code.Length ? code.Substring(2, 2) : "FF", 16);
			int code3 = System.Convert.ToInt32(6 <= code.Length ? code.Substring(4, 2) : "FF", 16);
			int code4 = System.Convert.ToInt32(8 <= code.Length ? code.Substring(6, 2) : "FF", 16);
			return new Color(code1 / 255.0f, code2 / 255.0f, code3 / 255.0f, code4 / 255.0f);
		}
		//アニメーター
		private bool setFadeIn(Animator animator)
		{
			// The result tells callers whether an animation will run and so whether to wait for
			// its event.
			if(animator == null)
			{
				return false;
			}
			animator.SetBool("IsVisible", true);
			return true;
		}
		//アニメーター
		private bool setFadeOut(Animator animator)
		{
			if(animator == null)
			{
				return false;
			}
			animator.SetBool("IsVisible", false);
			return true;
		}

		//アニメーター
		private bool setCharaBrighten(Animator animator)
		{
			if(animator == null)
			{
				return false;
			}
			animator.SetBool("IsFocused", true);
			return true;
		}
		//アニメーター
		private bool setCharaDarken(Animator animator)
		{
			if(animator == null)
			{
				return false;
			}
			animator.SetBool("IsFocused", false);
			return true;
		}

		//アニメーター初期化
		private void resetFade()
		{
			m_fade.SetBool("IsVisible", false);
		}

		private void resetRightCharacter()
		{
			if(m_right_character != null)
			{
				m_right_character.SetBool("IsVisible", false);
			}
			if(m_right_character_img != null)
			{
				m_right_character.SetBool("IsFocused", false);
			}
		}

		private void resetLeftCharacter()
		{
			if(m_left_character != null)
			{
				m_left_character.SetBool("IsVisible", false);
			}
			if(m_left_character_img != null)
			{
				m_left_character.SetBool("IsFocused", false);
			}
		}
		//アニメータージャッジ
		private bool isResetFade()
		{
			if(m_fade.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.Init"))
			{
				return false;
			}
			return true;
		}

		private bool isResetRightCharacter()
		{
			if(m_right_character == null)
			{
				return true;
			}
			// At rest means layer 0 in OffStage and layer 1 in Effect.Darken, the states that
			// resetRightCharacter sends the animator toward.
			if(m_right_character.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.OffStage"))
			{
				return false;
			}
			if(m_right_character.GetCurrentAnimatorStateInfo(1).nameHash != Animator.StringToHash("Effect.Darken"))
			{
				return false;
			}
			return true;
		}

		private bool isResetLeftCharacter()
		{
			if(m_left_character == null)
			{
				return true;
			}
			if(m_left_character.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.OffStage"))
			{
				return false;
			}
			if(m_left_character.GetCurrentAnimatorStateInfo(1).nameHash != Animator.StringToHash("Effect.Darken"))
			{
				return false;
			}
			return true;
		}
	}
		
	//使用したデータ達
	private AdventureScenarioShelf m_scenario_shelf;
	/// <summary>
	/// Created once in Awake with m_parts.
	/// </summary>
	private Player m_player;
	/// <summary>
	/// Gates the input check in Update; true from StartEvent until the ending event.
	/// </summary>
	private bool m_is_interactable;

	/// <summary>
	/// Characters per second of the message reveal.
	/// </summary>
	[SerializeField, Range(1.0f, 100.0f)]
	private float m_message_speed = 10.0f;
    
	/// <summary>
	/// StartEvent comes from Player when the page with ID 0 is replaced and enables input. EndEvent
	/// is raised when play ends or there is nothing to play, and runs Player.OnPlayEnd.
	/// LoadEndEvent comes from the transition manager after loading.
	/// </summary>
	public OnStartEvent StartEvent { get; private set; }
	public OnEndEvent EndEvent { get; private set; }
	public OnLoadEndEvent LoadEndEvent { get; private set; }

	public bool IsPlaying
	{
		get { return m_player.IsPlaying; }
	}

	public bool IsLoading
	{
		get { return m_player.IsLoading; }
	}

	public static AdventureManager Instantiate(Type type = Type.STANDARD)
	{
		// Loads and instantiates the prefab chosen by type and returns its AdventureManager
		// component.
		AdventureManager adventure_manager = ((GameObject)Instantiate(Resources.Load(getPrefabPath(type)))).GetComponent<AdventureManager>();
		return adventure_manager;
	}

	public void RefreshScenario()
	{
		// Replaces the shelf with a new instance; unlike Awake it does not call Init.
		m_scenario_shelf = AdventureScenarioShelf.Instantiate();
	}


	public void OnValidate()
	{
		// Refresh
		if(m_player != null)
		{
			// Unity calls OnValidate when inspector values change; this pushes the speed to the
			// running Player.
			m_player.MessageSpeed = m_message_speed;
		}
	}
	// Event Functions
	private void Awake()
	{
		//使用されたインスタンス
		m_player = m_player ?? new Player(m_parts, this);
		//前配置初期化
		m_player.MessageSpeed = m_message_speed;
		// Each event is created once, cleared of runtime listeners and given its internal
		// listener, then handed to Player; EndEvent's listener saves data and stops the voice.
		StartEvent = StartEvent ?? new OnStartEvent();
		StartEvent.RemoveAllListeners();
		StartEvent.AddListener(enableInteractable);
		m_player.StartEvent = StartEvent;
		EndEvent = EndEvent ?? new OnEndEvent();
		EndEvent.RemoveAllListeners();
		EndEvent.AddListener(m_player.OnPlayEnd);
		LoadEndEvent = LoadEndEvent ?? new OnLoadEndEvent();
		// This assignment reaches the transition manager, which invokes the event once loading
		// ends.
		m_player.LoadEndEvent = LoadEndEvent;

		// HasScenario and StartPlay treat a missing shelf as having no scenario.
		m_scenario_shelf = m_scenario_shelf ?? AdventureScenarioShelf.Instantiate();
		m_scenario_shelf.Init();
		// The next-page mark stays hidden until a message is fully revealed.
		m_parts.m_send_next_page_mark.SetActive(false);
	}

	private void Start()
	{

	}

	private void Update()
	{
		// A press advances only while interactable, but Player.Update runs every frame, so
		// preloading keeps going before play starts.
		if(m_is_interactable && CommonInput.IsPush(Player.BUY_BUTTON_INDEX))
		{
			AdvanceMessageDisplay();
		}

		m_player.Update();
	}

	private void OnDestroy()
	{
		// Stops coroutines and releases cached images, effects and voice banks.
		ClearCache();
	}

	public void Skip()
	{
		// Hides the base at once and sends the transition manager to the ending.
		Disappear();
		m_player.Skip();
	}

	public void StartPlay(string quest_id, string situation, List<int> charas = null)
	{
		StartCoroutine(startPlay(quest_id, situation, charas));
	}

	private IEnumerator startPlay(string quest_id, string situation, List<int> charas)
	{
		// A missing shelf, or a scenario that need not play, raises EndEvent right away so callers
		// waiting on it can continue. Player.Start is enumerated one step per frame, and Appear
		// runs only if a scenario was found.
		if(m_scenario_shelf == null)
		{
			EndEvent.Invoke();
			yield break;
		}
		string stage_id = getStageId(quest_id);
		// The timing parsed from the situation drives the need check, while the full string goes
		// to Player.Start.
		AdventureSituation situ = AdventureSituation.Parse(situation);
		if(!IsNeedPlay(quest_id, situ.Timing, charas))
		{
			EndEvent.Invoke();
			yield break;
		}
		foreach(object dummy in m_player.Start(stage_id, situation, charas, m_scenario_shelf))
		{
			yield return null;
		}
		if(IsPlaying)
		{
			Appear();
		}
	}

	public void StartPlay(string quest_id, AdventureSituation.TimingType timing, List<int> charas = null)
	{
		StartCoroutine(startPlay(quest_id, timing, charas));
	}

	private IEnumerator startPlay(string quest_id, AdventureSituation.TimingType timing, List<int> charas = null)
	{
		// Same as the string overload, except the need check comes before the stage id is
		// computed.
		if(m_scenario_shelf == null)
		{
			EndEvent.Invoke();
			yield break;
		}

		if(!IsNeedPlay(quest_id, timing, charas))
		{
			EndEvent.Invoke();
			yield break;
		}

		string stage_id = getStageId(quest_id);
		foreach(object dummy in m_player.Start(stage_id, timing, charas, m_scenario_shelf))
		{
			yield return null;
		}

		if(IsPlaying)
		{
			Appear();
		}
	}

	public bool IsNeedPlay(string quest_id)
	{
		// Checks existence only; played state is ignored.
		if(!HasScenario(quest_id))
		{
			return false;
		}
		return true;
	}

	public static bool IsPlayedOnce(string quest_id, AdventureSituation.TimingType timing, bool is_key = true)
	{
		// Builds the situation string from timing and is_key and asks SaveData; with no SaveData
		// the scenario counts as not played.
		SaveData data = SaveData.GetInstance();
		if(data == null)
		{
			return false;
		}
		AdventureSituation situation = new AdventureSituation(timing, is_key);
		return data.IsPlayedAdventureScenario(getStageId(quest_id), AdventureSituation.ToString(situation));
	}

	public bool IsPlayedKeyScenarioOnce(string quest_id)
	{
		// True when the key scenario of any timing value has been played.
		SaveData data = SaveData.GetInstance();
		if(data == null)
		{
			return false;
		}
		foreach(AdventureSituation.TimingType timing in System.Enum.GetValues(typeof(AdventureSituation.TimingType)))
		{
			if(IsPlayedOnce(quest_id, timing))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsNeedPlay(string quest_id, AdventureSituation.TimingType timing, List<int> charas = null)
	{
		// Needs a scenario first. SaveData.EveryTimeScenarioPlay then forces play; otherwise it
		// plays only while the key variant for this timing is not recorded.
		if(!HasScenario(quest_id, timing, charas))
		{
			return false;
		}
		SaveData data = SaveData.GetInstance();
		if(data.EveryTimeScenarioPlay)
		{
			return true;
		}
		AdventureSituation situation = new AdventureSituation(timing, true);
		return !data.IsPlayedAdventureScenario(getStageId(quest_id), AdventureSituation.ToString(situation));
	}

	public bool HasScenario(string quest_id)
	{
		// Example: quest 1012 is Normal (1) with stage 012, so the shelf is asked about 012. Types
		// other than Tutorial and Normal never have a scenario here.
		if(m_scenario_shelf == null)
		{
			return false;
		}
		QuestType quest_type = getQuestTypeId(quest_id);
		if(!hasScenarioQuestType(quest_type))
		{
			return false;
		}
		string stage_id = getStageId(quest_id);
		return m_scenario_shelf.HasScenario(stage_id);
	}

	public bool HasScenario(string quest_id, AdventureSituation.TimingType timing, List<int> charas = null)
	{
		if(m_scenario_shelf == null)
		{
			return false;
		}
		QuestType quest_type = getQuestTypeId(quest_id);
		if(!hasScenarioQuestType(quest_type))
		{
			return false;
		}
		string stage_id = getStageId(quest_id);
		return m_scenario_shelf.HasScenario(stage_id, timing, charas);
	}

	public bool HasKeyScenairo(string quest_id)
	{
		if(m_scenario_shelf == null)
		{
			return false;
		}
		QuestType quest_type = getQuestTypeId(quest_id);
		if(!hasScenarioQuestType(quest_type))
		{
			return false;
		}
		string stage_id = getStageId(quest_id);
		return m_scenario_shelf.HasKeyScenario(stage_id);
	}

	public bool IsEnableKeyScenario(string quest_id, AdventureSituation.TimingType timing, List<int> charas = null)
	{
		return m_scenario_shelf.IsEnableKeyScenario(getStageId(quest_id), timing, charas);
	}

	public void LoadCache(string quest_id)
	{
		StartCoroutine(loadCache(quest_id));
	}

	private IEnumerator loadCache(string quest_id)
	{
		// Waits frame by frame until the shelf is ready; stage info with an empty StageID is not
		// preloaded.
		if(m_scenario_shelf == null)
		{
			yield break;
		}
		while(!m_scenario_shelf.IsReady)
		{
			yield return null;
		}
		string stage_id = getStageId(quest_id);
		AdventureScenarioInfo info = m_scenario_shelf.GetInfo(stage_id);
		if (!string.IsNullOrEmpty(info.StageID))
		{
			m_player.LoadCache(info);
		}
	}
		
	public void ClearCache()
	{
		// StopAllCoroutines also cancels pending startPlay, loadCache and delayed fader actions.
		StopAllCoroutines();
		m_player.ClearCache();
	}

	public void Appear()
	{
		// Starts blocking clicks behind the view and clears texts and plates left over from an
		// earlier run; input stays off until StartEvent.
		CanvasGroup canvas = GetComponent<CanvasGroup>();
		if(canvas != null)
		{
			canvas.blocksRaycasts = true;
		}
		m_parts.m_base.SetBool("IsVisible", true);
		m_parts.m_message_plate.text = string.Empty;
		if(m_parts.m_name_plate_left != null)
		{
			m_parts.m_name_plate_left.text = string.Empty;
		}
		if(m_parts.m_name_plate_right != null)
		{
			m_parts.m_name_plate_right.text = string.Empty;
		}
		if(m_parts.m_name_plate_obj_left != null)
		{
			m_parts.m_name_plate_obj_left.SetActive(false);
		}
		if(m_parts.m_name_plate_obj_right != null)
		{
			m_parts.m_name_plate_obj_right.SetActive(false);
		}
	}

	public void Disappear()
	{
		m_parts.m_base.SetBool("IsVisible", false);
	}

	public void AdvanceMessageDisplay()
	{
		m_player.Advance();
	}

	public void OnEventEnd(string event_name)
	{
		// Player gets the event first so its wait bookkeeping is done. The disappearance name
		// matches the transition manager's DIRECTON_BASE_END text and ends play: EndEvent fires,
		// clicks pass through again, the fader hides with FadeOutType 1, and input is switched
		// off.
		m_player.OnEventEnd(event_name);

		if (event_name == "DirectionBase:Disappearance")
		{
            EndEvent.Invoke();
            CanvasGroup canvas = GetComponent<CanvasGroup>();
			if(canvas != null)
			{
				canvas.blocksRaycasts = false;
			}
			//フェイド画面消去
			if (m_parts.m_fade)
			{
				m_parts.m_fade.SetInteger("FadeOutType", 1);
				m_parts.m_fade.SetBool("IsVisible", false);
			}
            setInteractable(false);
		}
	}

	public bool IsReady()
	{
		return m_scenario_shelf != null && m_scenario_shelf.IsReady;
	}

	public void RegisterDelayEvaluateAction(UnityAction action, float delay_time)
	{
		// The delay uses WaitForSeconds, so it follows scaled time and is cancelled by ClearCache.
		StartCoroutine(delayEvaluateAction(action, delay_time));
	}

	public string GetCharaAbbreviation(int chara_id)
	{
		// Shelf lookup of the reply character code for an id; Player passes ids reduced modulo
		// 1000.
		return m_scenario_shelf.GetCommonReplyChara(chara_id);
	}

	private IEnumerator delayEvaluateAction(UnityAction action, float delay_time)
	{
		yield return new WaitForSeconds(delay_time);

		action();
	}

	private static string getPrefabPath(Type type)
	{
		// Unknown types use the standard prefab.
		switch(type)
		{
			case Type.WITH_CHARACTER:
				return PREFAB_PATH;
			case Type.OUTLINE:
				return OUTLINE_PREFAB_PATH;
			default:
				return PREFAB_PATH;
		}
	}

	private void setInteractable(bool interactable)
	{
		// interactable and blocksRaycasts follow the same flag.
		CanvasGroup canvas_group = GetComponent<CanvasGroup>();
		m_is_interactable = interactable;
		canvas_group.interactable = interactable;
		canvas_group.blocksRaycasts = interactable;
	}

	private void enableInteractable()
	{
		setInteractable(true);
	}

	private bool hasScenarioQuestType(QuestType quest_type)
	{
		switch(quest_type)
		{
			case QuestType.Tutorial:
			case QuestType.Normal:
				return true;
			default:
				return false;
		}
	}

    /// <summary>
    /// Public wrappers so other components can trigger the UIParts animations directly; the results
    /// are discarded.
    /// </summary>
    public void setLeftCharacterFadeOut()
	{
		m_parts.setLeftCharacterFadeOut();
	}

	public void setLeftCharacterFadeIn(Sprite img)
	{
		m_parts.setLeftCharacterFadeIn(img);
	}

	public void setRightCharacterFadeOut()
	{
		m_parts.setRightCharacterFadeOut();
	}
		
	public void setRightCharacterFadeIn(Sprite img)
	{
		m_parts.setRightCharacterFadeIn(img);
	}

	public void setLeftCharacterDarken()
	{
		m_parts.setLeftCharacterDarken();
	}

	public void setLeftCharacterBrighten()
	{
		m_parts.setLeftCharacterBrighten();
	}

	public void setRightCharacterDarken()
	{
		m_parts.setRightCharacterDarken();
	}

	public void setRightCharacterBrighten()
	{
		m_parts.setRightCharacterBrighten();
	}

	public void setFadeOut()
	{
		m_parts.setFadeOut();
	}

	public void setFadeIn()
	{
		// Always fades in to black.
		m_parts.setFadeIn("black");
	}

	public void startTextUpdate()
	{

	}

	public void stopTextUpdate()
	{

	}

	public void resetText()
	{

	}

	public void setText(string text)
	{

	}

	public int scenarioCount
	{
		// Zero when there is no shelf.
		get{ return m_scenario_shelf != null ? m_scenario_shelf.ScenarioCount : 0; }
	}

	public AdventureScenarioInfo GetScenario(int i)
	{
		// The default value when there is no shelf.
		return m_scenario_shelf != null ? m_scenario_shelf[i] : default(AdventureScenarioInfo);
	}

	private static QuestType getQuestTypeId(string quest_id)
	{
		// The first character of the quest id, read as the QuestType number.
		string quest_type_id = quest_id.Substring(0, 1);
		return (QuestType)int.Parse(quest_type_id);
	}

	private static string getStageId(string quest_id)
	{
		// Everything after the first character.
		return quest_id.Substring(1);
	}
}
