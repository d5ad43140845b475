/*
 * Shows a popup with a rating before and after a battle. Instantiate loads the prefab and stores
 * the Arg; setup then parents the popup under the front UI object and writes both rates into their
 * texts through one localized format string. The Arg carries the two rates and the OnFinished
 * event. OnDestroy invokes that event, so listeners hear of every destroy, whether it comes from
 * the OK button or from the static Destroy.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Result
{
	//--------------------------------------------------------------------------

	public class MenuResultRateMessage : MonoBehaviour
	{
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private int							m_before_rate	=	0;
			[SerializeField]
			private int							m_after_rate	=	0;
			[SerializeField]
			private MenuResultRateMessage.OnFinishedEvent
												m_on_finished	=	new MenuResultRateMessage.OnFinishedEvent();
			
			//----------------------
			
			public Arg( int befRate, int aftRate )
			{
				BeforeRate = befRate;
				AfterRate = aftRate;
			}
			
			//--------------------
			
			public MenuResultRateMessage.OnFinishedEvent OnFinished
			{
				get{ return m_on_finished; }
				set{ m_on_finished = value; }
			}
			public int BeforeRate
			{
				get{ return m_before_rate; }
				set{ m_before_rate = value; }
			}
			public int AfterRate
			{
				get{ return m_after_rate; }
				set{ m_after_rate = value; }
			}

			//----------------------
			
			public Arg AddOnFinished( UnityEngine.Events.UnityAction call )
			{
				OnFinished.AddListener( call );
				return this;
			}
		}
		
		//--------------------------------------------------------------------------
		// Static.
		//--------------------------------------------------------------------------
		
		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent { }
		
		//--------------------------------------------------------------------------
		// Private.
		//--------------------------------------------------------------------------

		[SerializeField]
		private MenuResultRateMessage.Arg	m_arg = null;
		
		//--------------------------------------------------------------------------
		
		[SerializeField]
		private UnityEngine.UI.Text m_before_rate_text = null;
		[SerializeField]
		private UnityEngine.UI.Text m_after_rate_text = null;

		//--------------------------------------------------------------------------
		// Public aacess.
		//--------------------------------------------------------------------------

		public MenuResultRateMessage.OnFinishedEvent OnFinished
		{
			// The event lives in the Arg, so the window has no event of its own and these
			// accessors need m_arg set first.
			set { m_arg.OnFinished = value; }
			get { return m_arg.OnFinished; }
		}

		//--------------------------------------------------------------------------
		// Private methods.
		//--------------------------------------------------------------------------

		private void setArg( MenuResultRateMessage.Arg arg )
		{
			m_arg = arg;
		}
		
		//--------------

		private void setup()
		{
			// Without a front UI object, the popup stays at the scene root.
			if( ResidentUI2D.GetFrontGameObject() )
			{
				transform.SetParent( ResidentUI2D.GetFrontGameObject().transform, false );
			}

			// The same localized format fills both texts, with the rate as its first argument; for
			// example a rate of 1500 fills the placeholder with 1500.
			m_before_rate_text.text = string.Format( LocalizeTable.GetText( "GARENA_RATE" ), m_arg.BeforeRate.ToString() );
			m_after_rate_text.text = string.Format( LocalizeTable.GetText( "GARENA_RATE" ), m_arg.AfterRate.ToString() );
		}

		//--------------------------------------------------------------------------
		// Static public methods.
		//--------------------------------------------------------------------------
		
		public static MenuResultRateMessage Instantiate( MenuResultRateMessage.Arg arg )
		{
			MenuResultRateMessage ret = ( Instantiate(Resources.Load("Menu/Result/MenuResultRateMessage")) as GameObject ).GetComponent<MenuResultRateMessage>();
			// setArg must run before setup, which reads both rates from the Arg.
			ret.setArg( arg );
			ret.setup();
			return ret;
		}
		
		//--------------
		
		public static void Destroy( MenuResultRateMessage arg )
		{
			GameObject.Destroy( arg.gameObject );
		}

		//--------------------------------------------------------------------------
		// MonoBehaviour's methods.
		//--------------------------------------------------------------------------

		// 初回起動かつ非アクティブでもOnenableされる.
		public void Awake() 
		{
		}

		// 非アクティブならされない.
		public void Update()
		{
		
		}

		public void OnDestroy()
		{
			// Runs on every destroy path, so OnFinished fires once per popup whichever way it
			// closes.
			OnFinished.Invoke();
		}

		//--------------------------------------------------------------------------

		public void OnOkButtonClicked()
		{
			CommonSE.PlaySceneChange();
			// Destroying the object triggers OnDestroy, which in turn invokes OnFinished.
			GameObject.Destroy( gameObject );
		}
	}
}
