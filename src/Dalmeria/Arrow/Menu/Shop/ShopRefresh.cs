/*
 * Shows a shop-refresh confirmation dialog. A static Instantiate loads the prefab from Resources,
 * replaces any earlier dialog of this type under the front UI root, and fills the explanation
 * text, refresh count and coin sprite from Arg. Input is accepted only after OnOpenEnd. OK, Cancel
 * or Close then records a ResultType and starts the exit animation. OnCloseEnd destroys the
 * object, and OnDestroy reports Result to the OnFinished listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Shop
{
	public class ShopRefresh : MonoBehaviour
	{
		/// <summary>
		/// Of these values, this class records only YES, CANCEL and CLOSE; nothing here sets OK or
		/// NO.
		/// </summary>
		public enum ResultType
		{
			OK,
			CLOSE,
			YES,
			NO,
			CANCEL
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		/// <summary>
		/// Settings handed to Instantiate. The dialog keeps this object and forwards IsCancelable
		/// and OnFinished to it, so those properties on ShopRefresh need setArg to have stored it
		/// first.
		/// </summary>
		[Serializable]
		public class Arg
		{
			[SerializeField]
			private string m_frame_type = "ShopRefresh";
			[SerializeField]
			private bool m_is_cancelable = true;
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			[SerializeField]
			private int m_refresh_num = 10;

			[SerializeField]
			private ShopMain.ShopType m_kind;

			public string FrameType
			{
				get
				{
					return m_frame_type;
				}

				private set
				{
					m_frame_type = value;
				}
			}
			public bool IsCancelable
			{
				get
				{
					return m_is_cancelable;
				}

				set
				{
					m_is_cancelable = value;
				}
			}
			public OnFinishedEvent OnFinished
			{
				get
				{
					return m_on_finished;
				}

				set
				{
					m_on_finished = value;
				}
			}

			public ShopMain.ShopType Kind
			{
				get
				{
					return m_kind;
				}

				private set
				{
					m_kind = value;
				}

			}

			public int RefreNum
			{
				get
				{
					return m_refresh_num;
				}

				set
				{
					m_refresh_num = value;
				}

			}



			/// <summary>
			/// The constructor always overwrites the field default of 10. For example, new Arg()
			/// gives Kind SHOP_TYPE_BASE and RefreNum 50, while the 10 survives only when Arg is
			/// deserialized.
			/// </summary>
			public Arg(ShopMain.ShopType kind = ShopMain.ShopType.SHOP_TYPE_BASE,int num=50)
			{
				RefreNum = num;
				Kind = kind;
			}
			/// <summary>
			/// Returns this so a listener can be chained onto construction, as in new Arg(kind,
			/// n).AddOnFinished(cb).
			/// </summary>
			public Arg AddOnFinished(UnityAction<ResultType> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		private ShopRefresh()
		{
		}
		private const string m_prefab_dir = "Menu/Shop/";

		/// <summary>
		/// Stays CANCEL unless a button handler changes it, so a dialog destroyed without any press
		/// reports CANCEL.
		/// </summary>
		[SerializeField]
		private ResultType m_result = ResultType.CANCEL;
		public bool IsCancelable
		{
			get
			{
				return m_arg.IsCancelable;
			}

			set
			{
				m_arg.IsCancelable = value;
			}
		}
		public OnFinishedEvent OnFinished
		{
			get
			{
				return m_arg.OnFinished;
			}

			set
			{
				m_arg.OnFinished = value;
			}
		}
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
		public ResultType Result
		{
			get
			{
				return m_result;
			}

			private set
			{
				m_result = value;
			}
		}

		[SerializeField]
		private Arg m_arg;

		[SerializeField]
		private bool m_is_frame_display;

		[SerializeField]
		private bool m_is_text_display;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private Text m_explanation_text;
		[SerializeField]
		private Text m_num_text;

		[SerializeField]
		private Sprite[] m_refresh_coin;

		[SerializeField]
		private Image m_refersh_Image;

		public static ShopRefresh Instantiate(Arg arg)
		{
			// With the default FrameType this gives the Resources path "Menu/Shop/ShopRefresh".
			string prefabName = m_prefab_dir + arg.FrameType;
			ShopRefresh javelinSelectFrame
			= ((GameObject)Instantiate(Resources.Load(prefabName))).GetComponent<ShopRefresh>();

			// 引数渡し
			javelinSelectFrame.setArg(arg);

			// 子オブジェクトとして配置
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				// This runs before SetParent, so the new dialog is not among the removed ones.
				// Destroy(x) binds to the static Destroy(ShopRefresh) below, which removes each
				// old dialog's whole GameObject, and that dialog's OnFinished still fires.
				parent.GetComponentsInChildren<ShopRefresh>().ForEach(x => Destroy(x));

				javelinSelectFrame.transform.SetParent(parent.transform, false);
			}

			return javelinSelectFrame;
		}

		/// <summary>
		/// Destroys the GameObject rather than only the component, so the whole prefab hierarchy
		/// goes and OnDestroy runs.
		/// </summary>
		public static void Destroy(ShopRefresh arg)
		{
			Destroy(arg.gameObject);
		}

		/// <summary>
		/// Input starts disabled; OnOpenEnd turns it on once the open phase finishes.
		/// </summary>
		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay = false;

		}

		/// <summary>
		/// Every way the dialog ends passes through here, so each listener receives the Result
		/// once, even for a dialog replaced by a newer Instantiate.
		/// </summary>
		public void OnDestroy()
		{
			// 終了を知らせる
			OnFinished.Invoke(Result);
			IsFrameDisplay = false;
		}

		private void Update()
		{
			if (IsFrameDisplay && IsTextDisplay)
			{
			}
		}

		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		public void OnCloseEnd()
		{
			// Calls the static Destroy(ShopRefresh), so the GameObject is removed and OnDestroy
			// then reports Result.
			Destroy(this);
		}

		public void OnOk()
		{
			// Ignored until OnOpenEnd, and ignored again once startFadeout clears IsTextDisplay,
			// so a second press during the exit animation changes nothing. OK records YES here.
			if (IsTextDisplay)
			{
				CommonSE.PlayOK();

				Result = ResultType.YES;
				startFadeout();
			}
		}

		public void OnCancel()
		{
			// Unlike OnClose, this also needs IsCancelable, so a non-cancelable dialog can still
			// be closed but not cancelled.
			if (IsTextDisplay && IsCancelable)
			{
				CommonSE.PlayCancel();

				Result = ResultType.CANCEL;
				startFadeout();
			}
		}
		public void OnClose()
		{
			if (IsTextDisplay)
			{
				CommonSE.PlayCancel();
				Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;
			
			// Each shop kind picks its own localized explanation key. BASE, WHIM, GOROUHOU and any
			// unlisted kind all share the generic text.
			switch (arg.Kind)
			{
				case ShopMain.ShopType.SHOP_TYPE_BASE:
				case ShopMain.ShopType.SHOP_TYPE_WHIM:
				case ShopMain.ShopType.SHOP_TYPE_GOROUHOU:
				m_explanation_text.text = LocalizeTable.GetText("SHOP_REFRESH_EXPLANATION");
				break;
				case ShopMain.ShopType.SHOP_TYPE_ARENA:
				m_explanation_text.text = LocalizeTable.GetText("ARENA_SHOP_REFRESH_EXPLANATION");
				break;
				case ShopMain.ShopType.SHOP_TYPE_GUILD:
				m_explanation_text.text = LocalizeTable.GetText("GUILD_SHOP_REFRESH_EXPLANATION");
				break;
				case ShopMain.ShopType.SHOP_TYPE_CRUSADE:
				m_explanation_text.text = LocalizeTable.GetText("CRUSADE_SHOP_REFRESH_EXPLANATION");
				break;
				case ShopMain.ShopType.SHOP_TYPE_GROUND:
				m_explanation_text.text = LocalizeTable.GetText("GARENA_SHOP_REFRESH_EXPLANATION");
				break;
				default:
				m_explanation_text.text = LocalizeTable.GetText("SHOP_REFRESH_EXPLANATION");
				break;

			}
			// The count label is optional in the prefab; with RefreNum 50 it reads "× 50".
			if (m_num_text)
			{
				m_num_text.text = "× " +m_arg.RefreNum.ToString();
			}
			// The sprite index is the ShopType value minus one, so m_refresh_coin holds one sprite
			// per kind in enum order, and the kind whose value is 1 uses element 0.
			m_refersh_Image.sprite = m_refresh_coin[(int)m_arg.Kind-1];
		}

		private void startFadeout()
		{
			// Sets the Animator's Exit flag and blocks further input; the object itself is
			// destroyed later, in OnCloseEnd.
			m_animator.SetBool("Exit", true);
			IsTextDisplay = false;

		}
	}
}
