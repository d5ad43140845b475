/*
 * Builds the detail dialog for one arena opponent from the manager's shared EnemyInfo entry at
 * index MyNo. Instantiate clones the prefab, stores the Arg and calls setup. setup fills the
 * guild, win, power and rank labels, then picks the normal arena layout or the grand arena layout
 * by the manager's MenuType and fills that layout's character icon area. Each unit becomes a
 * half-scale CharIcon cloned from m_chricon_prefab. Closing through OnClose or the close button
 * destroys the object, and OnDestroy then fires the Arg's OnFinished listeners.
 */
using System;
using System.Collections.Generic;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaVsPartyInfo : MonoBehaviour
	{
		[SerializeField] private Arg m_arg;
		[SerializeField] private GameObject m_chricon_prefab;
		[SerializeField] private RectTransform m_chricon_parent;
		/// <summary>
		/// One icon parent per grand arena party row; its Count decides how many rows of
		/// UnitInfoGrand are read.
		/// </summary>
		[SerializeField] private List<RectTransform> m_chricon_parent_list;
		[SerializeField] private Text m_guild_name_text;
		[SerializeField] private Text m_party_name_text;
		[SerializeField] private Text m_win_text;
		[SerializeField] private Text m_power_text;
		[SerializeField] private Text m_rank_val_text;
		[SerializeField] private Text m_rank_out_text;

        [SerializeField] private Text m_grand_power_text;
        [SerializeField] private Text m_grand_rank_val_text;
        [SerializeField] private Text m_grand_rank_out_text;

		[SerializeField] private AvatarIcon m_avatar_icon;

        /// <summary>
        /// After setup only one of these two roots is active, chosen by MenuType.
        /// </summary>
        [SerializeField] private GameObject m_arena_root;
        [SerializeField] private GameObject m_grand_arena_root;

        public RectTransform Parent { get { return this.m_arg.Parent; } }
		public OnFinishedEvent OnFinished
		{
			get { return this.m_arg.OnFinished; }
			set { this.m_arg.OnFinished = value; }
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			if( null != Parent )
			{
				this.transform.SetParent( Parent, false );
			}

			// MyNo must index the shared EnemyInfo array, or this throws.
			MenuArena.InMenuShareInfo.InMenuEnemyInfo info = m_arg.ManagerClass.ShareInfo.EnemyInfo[ m_arg.MyNo ];

			m_party_name_text.text = info.UserName;

			// The guild and win labels use their authored text as a localization key, and the
			// translated text is the format string for the value, so setup must run only once per
			// instance. An empty guild name is filled with the localized ARENA_NOT_GUILD text
			// instead.
			if( info.GuildName != string.Empty )
			{
				m_guild_name_text.text = string.Format( LocalizeTable.GetText( m_guild_name_text.text ), info.GuildName );
			}
			else
			{
                string not_guild = LocalizeTable.GetText( "ARENA_NOT_GUILD" );
                m_guild_name_text.text = string.Format( LocalizeTable.GetText( m_guild_name_text.text ), not_guild);
			}

			m_avatar_icon.Level = info.Level;
			m_win_text.text = string.Format( LocalizeTable.GetText( m_win_text.text ), info.Win );

            if (m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA)
            {
                m_arena_root.SetActive(false);
                m_grand_arena_root.SetActive(true);

                m_grand_power_text.text = string.Format(LocalizeTable.GetText(m_power_text.text), info.Power);

                // Ranks below 99999 show the number, so rank 150 shows 150; a rank of 99999 or
                // more hides the value and shows the rank_out label instead.
                if (info.Rank < 99999 )
                {
                    m_grand_rank_val_text.gameObject.SetActive(true);
                    m_grand_rank_val_text.text = info.Rank.ToString();
                    m_grand_rank_out_text.gameObject.SetActive(false);
                }
                else
                {
                    m_grand_rank_val_text.gameObject.SetActive(false);
                    m_grand_rank_out_text.gameObject.SetActive(true);
                }


                // UnitInfoGrand needs at least as many rows as there are icon parents, or the
                // index throws; each row may hold any number of units, all placed under that row's
                // parent.
                for (int i = 0; i < m_chricon_parent_list.Count; i++)
                {
                    for (int j = 0; j < info.UnitInfoGrand[i].Length; j++)
                    {
                        addUnitIcon(m_chricon_parent_list[i], info.UnitInfoGrand[i][j].UnitId, info.UnitInfoGrand[i][j].EvolveLv, info.UnitInfoGrand[i][j].PromoteLv, info.UnitInfoGrand[i][j].UnitLv);
                    }
                }

            }
            else
            {
                m_arena_root.SetActive(true);
                m_grand_arena_root.SetActive(false);

                m_power_text.text = string.Format(LocalizeTable.GetText(m_power_text.text), info.Power);

                if ( info.Rank < 99999 )
			    {
				    m_rank_val_text.gameObject.SetActive( true );
				    m_rank_val_text.text = info.Rank.ToString();
				    m_rank_out_text.gameObject.SetActive( false );
			    }
			    else
			    {
				    m_rank_val_text.gameObject.SetActive( false );
				    m_rank_out_text.gameObject.SetActive( true );
			    }

			    // In the normal arena, every unit goes under the single m_chricon_parent.
			    for( int i = 0; i < info.UnitInfo.Length; ++i )
			    {
				    addUnitIcon( this.m_chricon_parent, info.UnitInfo[i].UnitId, info.UnitInfo[i].EvolveLv, info.UnitInfo[i].PromoteLv, info.UnitInfo[i].UnitLv );
			    }
            }

            m_avatar_icon.IconId = info.AvatarIcon;

		}

		/// <summary>
		/// Clones one character icon under the given parent and sets its image and level;
		/// GameParameter derives the icon id from the unit id, evolve level and promote level.
		/// </summary>
		private void addUnitIcon(RectTransform parent, Int32 unitId, Int32 evoLv, Int32 promoLv, Int32 unitLv)
		{
			GameObject go = (GameObject)GameObject.Instantiate( m_chricon_prefab );
			// SetParent keeps the world transform, so the scale is set afterwards to pin the local
			// scale at half size whatever the parent's scale is.
			go.transform.SetParent( parent );
			go.transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
			CharIcon icon = go.GetComponent<CharIcon>();
			icon.SetIcon(GameParameter.GetUnitIconID(unitId,evoLv, promoLv), 0 );
			icon.Lv = unitLv;
		}

		#region Factory.
		public static MenuArenaVsPartyInfo Instantiate( Arg arg )
		{
			// setArg must come before setup, which reads m_arg at once.
			MenuArenaVsPartyInfo result = ( (GameObject)GameObject.Instantiate( arg.PrefabGo ) ).GetComponent<MenuArenaVsPartyInfo>();
			result.setArg( arg );
			result.setup();
			return result;
		}

		public static void Destroy( MenuArenaVsPartyInfo arg )
		{
			GameObject.Destroy( arg.gameObject );
		}
		#endregion

		#region Unity lifecycle.
		public void Awake()
		{
		}

		public void Update()
		{
		}

		public void OnDestroy()
		{
			// Fires whenever the dialog is destroyed, whichever path closed it.
			this.OnFinished.Invoke();
		}

		public void OnClose()
		{
			MenuArenaVsPartyInfo.Destroy( this );
		}

		#endregion

		public void OnCloseButtonClicked()
		{
			MenuArena.PlayButtonSE_Cancel();
			
			// This call resolves to Unity's Object.Destroy on the GameObject, because the static
			// Destroy above takes a MenuArenaVsPartyInfo; the dialog is still destroyed and
			// OnDestroy still fires.
			Destroy(this.gameObject);
		}

		#region Data class.

		[Serializable]
		public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, Int32 myNo)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.MyNo = myNo;
			}

			[SerializeField] private RectTransform m_parent;
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
			[SerializeField] private MenuArena m_manager_class;
			public MenuArena ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }
			[SerializeField]private int m_my_no;
			public int MyNo { get { return m_my_no; } private set { m_my_no = value; } }
			[SerializeField] private GameObject m_prefab;
			public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			/// <summary>
			/// Returns this Arg so registration can be chained onto the constructor call.
			/// </summary>
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				this.OnFinished.AddListener( call );
				return this;
			}
		}

		/// <summary>
		/// 破棄されたあとに呼ばれる関数群
		/// </summary>
		[Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent
		{

		}
		#endregion
	}
}
