/*
 * Builds and runs a pop-up list of character icons for the upgrade menu. Instantiate loads a
 * prefab from Resources by the upgrade prefab folder plus the Arg frame type and hands it the Arg.
 * setup then fills the list with one CharIcon per entry of the manager's UnitDataList. Input
 * counts only while IsTextDisplay is true: OnOpenEnd turns it on, and each OK, cancel, close or
 * selection handler records a Result and starts the Exit animation, which turns it off so later
 * presses are ignored. OnCloseEnd destroys the object, and OnDestroy reports Result to the
 * OnFinished listeners.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Upgrade;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Upgrade
{
	public class MenuUpgradeSaintList : MonoBehaviour
	{
		private const string m_prefab_dir = "Menu/Upgrade/Prefabs/";

		[SerializeField]
		private Arg				m_arg;
		[SerializeField]
		private bool			m_is_frame_display	= false;
		[SerializeField]
		private bool			m_is_text_display	= false;
		[SerializeField]
		private Animator		m_animator			= null;
		[SerializeField]
		private GameObject		m_chara_icon_prefab	= null;
		[SerializeField]
		private Transform		m_list_direction	= null;
		[SerializeField]
		private Scrollbar		m_scroll_bar		= null;
		/// <summary>
		/// Starts as CANCEL, so a list destroyed before any handler sets a result reports CANCEL.
		/// </summary>
		[SerializeField]
		private ResultType		m_result			= ResultType.CANCEL;

		public string FrameType { get { return m_arg.FrameType; } }
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

		public bool IsFrameDisplay
		{
			get
			{
				return m_is_frame_display;
			}
			set
			{
				m_is_frame_display = value;
			}
		}
		public bool IsTextDisplay
		{
			get
			{
				return m_is_text_display;
			}
			set
			{
				m_is_text_display = value;
			}
		}

		public MenuUpgradeManager ManagerClass { get { return m_arg.ManagerClass; } set { m_arg.ManagerClass = value; } }
		public ResultType Result { get { return m_result; } private set { m_result = value; } }
		private List<CharIcon> m_chara_icon_list = new List<CharIcon>();
		public static MenuUpgradeSaintList Instantiate(Arg arg)
		{
			string path = MenuUpgradeSaintList.m_prefab_dir + arg.FrameType;
			GameObject prefab = (GameObject)Instantiate(Resources.Load(path));
			MenuUpgradeSaintList result = prefab.GetComponent<MenuUpgradeSaintList>();
			// setArg must come before setup, because setup reads ManagerClass from the Arg to
			// build the list.
			result.setArg(arg);
			result.setup();
			return result;
		}

		private MenuUpgradeSaintList()
		{

		}

		private void setup()
		{
			int count = this.ManagerClass.UnitDataList.Count;
			this.m_chara_icon_list.Clear();

			for(int i=0;i<count;++i)
			{
				GameObject prefab = Instantiate(m_chara_icon_prefab) as GameObject;
				// Names use the index with two digits, e.g. index 7 gives CharIcon_07.
				prefab.name = "CharIcon_" + i.ToString("00");

				// The unit Id is held as a string and must parse as an int, or int.Parse throws.
				int id			=int.Parse(ManagerClass.UnitDataList[i].Id);
				CharIcon icon	=prefab.GetComponent<CharIcon>();
				icon.IconId		=id;
				// The level lookup key drops the id's last two digits, keeps the next three and
				// adds them to 10000000. For example, id 1234567 gives 12345 % 1000 = 345 and key
				// 10000345. Units must contain that key, or the dictionary lookup throws.
				int tmp			=10000000 + ((id / 100) % 1000);
				icon.Lv			=GameParameter.GetInstance().UserInfo.Units[tmp].Level;
				// Icons at indices the manager reports as equipped for upgrade get the FRAME
				// effect, all others NONE.
				icon.Effect		=ManagerClass.getIsEquipUpgradeChara(i) ? CharIcon.EffectType.FRAME : CharIcon.EffectType.NONE;

				prefab.GetComponent<Transform>().SetParent(m_list_direction, false);
				prefab.GetComponent<MenuUpgradeCharaIcon>().SetIconInfo(this,i);
				this.m_chara_icon_list.Add(icon);
			}

			RectTransform transform =m_list_direction.GetComponent<RectTransform>();
			if(transform)
			{
				Vector2 tmp =transform.sizeDelta;
				// Content height grows by 100 for each full six icons, using integer division. For
				// example, 13 icons give 100 + 2 * 100 = 300, and 5 icons give 100.
				tmp.y =100 + (this.m_chara_icon_list.Count / 6) * 100;
				transform.sizeDelta=tmp;
			}

			if(m_scroll_bar)
			{
				m_scroll_bar.value =1.0f;
			}
		}

		public static void Destroy(MenuUpgradeSaintList arg)
		{
			Destroy(arg.gameObject);
		}

		#region UnityMessage

		public void Awake()
		{
			// Awake runs inside Instantiate before setArg, so it only sets the display flags and
			// reparents under the front UI object when one exists.
			IsFrameDisplay = true;
			IsTextDisplay = false;
			GameObject front = ResidentUI2D.GetFrontGameObject();
			if (front)
			{
				transform.SetParent(front.transform, false);
			}
		}

		public void OnDestroy()
		{
			// Reports the stored Result whether the list closed through a handler or was destroyed
			// directly.
			OnFinished.Invoke(Result);
			IsFrameDisplay = false;
		}

		private void Update()
		{
			if (IsFrameDisplay && IsTextDisplay)
			{
			}
		}

		#endregion
		#region Callback

		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		public void OnCloseEnd()
		{
			MenuUpgradeSaintList.Destroy(this);
		}

		public void OnOk()
		{
			if (IsTextDisplay)
			{
				Result = ResultType.OK;
				startFadeout();
			}
		}

		public void OnCancel()
		{
			if (IsTextDisplay)
			{
				Result = ResultType.CANCEL;
				startFadeout();
			}
		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			if (IsTextDisplay)
			{
				Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		public void OnSaintSelect(int index)
		{
			// The manager takes the selection even while input is blocked; only the closing step
			// waits for IsTextDisplay.
			ManagerClass.SelectChar =index;
			ManagerClass.SetCharInfo(index);
			ManagerClass.SetSelectEquipFrame();
			ManagerClass.IsSaintSelect =true;
			CommonSE.PlaySelect();
			if (IsTextDisplay)
			{
				Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		#endregion
		#region Private

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void startFadeout()
		{
			// Clearing IsTextDisplay as soon as Exit is triggered stops a second handler from
			// overwriting Result during the fade.
			m_animator.SetBool("Exit", true);
			IsTextDisplay = false;
		}

		#endregion
		#region Define

		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL,
		}

		[Serializable]
		public class Arg
		{
			#region Serialize Variable

			[SerializeField]
			private MenuUpgradeManager		m_manager_class		= default(MenuUpgradeManager);
			[SerializeField]
			private string					m_frame_type		= "MenuUpgradeSaintList";
			[SerializeField]
			private OnFinishedEvent			m_on_finished		= new OnFinishedEvent();

			#endregion
			#region Constructor

			public Arg()
			{

			}

			public Arg(MenuUpgradeManager manager)
			{
				ManagerClass = manager;
			}

			#endregion
			#region Property

			public string FrameType { get { return m_frame_type; } private set { m_frame_type = value; } }
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }
			public MenuUpgradeManager ManagerClass { get { return m_manager_class; } set { m_manager_class = value; } }

			#endregion
			#region Public

			/// <summary>
			/// Returns the same Arg so calls chain, e.g. new
			/// Arg(manager).SetFrameType(name).AddOnFinished(callback).
			/// </summary>
			public Arg SetFrameType(string frame_type)
			{
				FrameType = frame_type;
				return this;
			}
			public Arg AddOnFinished(UnityAction<ResultType> call)
			{
				OnFinished.AddListener(call);
				return this;
			}

			#endregion
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		#endregion
	}
}
