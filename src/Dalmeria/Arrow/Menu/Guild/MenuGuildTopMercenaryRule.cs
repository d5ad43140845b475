/*
 * Builds a popup that shows guild loan rules, picking the raid or normal rule text from a flag
 * passed in `Arg`. `Instantiate` clones the prefab, stores the `Arg` and runs `setup`, which
 * parents the popup and fills its text. Closing through the button or `OnClose` destroys the
 * object, and `OnDestroy` then invokes `OnFinished`.
 */
namespace Dalmeria.Arrow.Menu.Guild
{
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using Dalmeria.Arrow.Menu.Common;
	using Dalmeria.Arrow.Utility.UI;
	using Dalmeria.Arrow.Utility.Miscellaneous;

	public class MenuGuildTopMercenaryRule : MonoBehaviour
	{
		[Serializable]
		public class Arg
		{
			[SerializeField]
			private RectTransform			m_parent;
			[SerializeField]
			private MenuGuild				m_manager_class;
			[SerializeField]
			private GameObject				m_prefab;
			/// <summary>
			/// Chooses which rule text `setup` loads. The constructor sets it, and it is read-only
			/// from outside.
			/// </summary>
			[SerializeField]
			private bool                    m_flag_raid;
			[SerializeField]
			private OnFinishedEvent			m_on_finished = new OnFinishedEvent();




			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, bool flag_raid)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.flagRaid = flag_raid;
			}
			public RectTransform	Parent {get{return m_parent;} private set{m_parent=value;}}
			public MenuGuild		ManagerClass {get{return m_manager_class;} private set{m_manager_class=value;}}
			public GameObject		PrefabGo {get{return m_prefab;} private set{m_prefab=value;}}

			public bool            flagRaid { get { return m_flag_raid; }  private set { m_flag_raid = value; } }
			
			public OnFinishedEvent	OnFinished {get { return m_on_finished; } set { m_on_finished = value; } }
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				this.OnFinished.AddListener(call) ;
				return this ;
			}
		}
		[SerializeField]
		private Arg				m_arg;

        [SerializeField]
        private Text            m_text;

        public RectTransform Parent { get{ return m_arg.Parent;}}

		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; }	set { m_arg.OnFinished = value; }	}

		[Serializable]
		public class OnFinishedEvent : UnityEvent{}	


		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		/// <summary>
		/// Depends on `setArg` having run first, because `Parent` and `flagRaid` come from `m_arg`.
		/// </summary>
		private void setup()
		{
			if(null != this.Parent)
			{
				// Passing false keeps the prefab's local layout values when it is attached under
				// the parent.
				this.transform.SetParent(this.Parent,false);
			}

            // The text label is optional; with none assigned, the popup opens without loading any
            // text.
            if (m_text != null)
            {
                // The normal key is the default, and it is swapped only when `flagRaid` is true.
                // For example, `Arg(..., false)` shows the normal rule and `Arg(..., true)` shows
                // the raid rule.
                string   key    = "GUILD_LOAN_RULE_TEXT";

                if (m_arg.flagRaid)
                {
                    key     = "GUILD_RAID_BATTLE_LOAN_RULE_TEXT" ;
                }
                m_text.text = LocalizeTable.GetText(key);
            }
		}

		public static MenuGuildTopMercenaryRule Instantiate(Arg arg)
		{
			MenuGuildTopMercenaryRule retval;
			retval = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopMercenaryRule>() ;
			retval.setArg(arg) ;
			retval.setup();

			return	retval;
		}

		public static void Destroy( MenuGuildTopMercenaryRule arg)
		{
			UnityEngine.Object.Destroy(arg.gameObject) ;
		}

		public void Awake()
		{
		}

		public void	Update ()
		{
		}

		/// <summary>
		/// Fires on every destruction path, including parent teardown, so `OnFinished` listeners
		/// run once per popup.
		/// </summary>
		public void OnDestroy()
		{
			this.OnFinished.Invoke();
		}
		public void OnClose()
		{	
			Destroy(this);
		}

		/// <summary>
		/// A false result from `SetButtonDelay` drops the click: no cancel sound plays and the
		/// popup stays open.
		/// </summary>
		public void OnCloseButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_Cancel();
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
