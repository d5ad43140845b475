/*
 * Scene-persistent root component that owns the game-wide services. Its Awake publishes the static
 * instance, starts localization and audio, adds service components to its own game object, creates
 * the resident UI, and builds the IResident list. It calls OnAwake on each resident once, then
 * OnUpdate on each resident every frame. It also passes application pause and resume to registered
 * listeners, with the time elapsed while suspended.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Dalmeria.Arrow.Utility.Asset;
	using Dalmeria.Arrow.Utility.Effect;
	using Dalmeria.Arrow.Utility.Network;
	using Dalmeria.Arrow.Utility.Audio;
	using Dalmeria.Arrow.Utility.Miscellaneous;
	using Dalmeria.Arrow.Utility.Debug;
	using Dalmeria.Arrow.Plugin;

	public class ResidentManager : MonoBehaviour
	{
		/// <summary>
		/// Arguments are the pause flag and the elapsed time since suspension, which is 0 when
		/// pausing.
		/// </summary>
		sealed class OnPauseEvent : UnityEngine.Events.UnityEvent<bool, long> { }

		private List< IResident > m_resident_list;
		private long m_suspend_time;
		private OnPauseEvent m_on_pause_event = new OnPauseEvent();

		// 静的メンバ
		static private ResidentManager s_regident_manager = null;

		/// <summary>
		/// 存在チェック
		/// </summary>
		static public bool IsExist()
		{
			return s_regident_manager != null;
		}

		/// <summary>
		/// アプリケーション一時停止
		/// </summary>
		/// <param name="action">一時停止時に呼び出されるコールバック関数</param>
		static public bool AddOnPause( UnityEngine.Events.UnityAction<bool, long> action )
		{
			// Before Awake has run, this registers nothing and returns false.
			if ( !IsExist() ){ return false; }

			s_regident_manager.m_on_pause_event.AddListener( action );
			return true;
		}

		/// <summary>
		/// アプリケーション一時停止コールバックを消す
		/// </summary>
		/// <param name="action">一時停止時に呼び出されるコールバック関数</param>
		static public bool DelOnPause( UnityEngine.Events.UnityAction<bool, long> action )
		{
			if ( !IsExist() ){ return false; }

			s_regident_manager.m_on_pause_event.RemoveListener( action );
			return true;
		}

		/// <summary>
		/// 毎フレームの処理
		/// </summary>
		void Update()
		{
			for ( int i = 0; i < m_resident_list.Count; i ++ )
			{
				m_resident_list[i].OnUpdate();
			}

		}

		/// <summary>
		/// 起動時の処理
		/// </summary>
		void Awake()
		{
			// This is assigned first, so IsExist is already true for the rest of Awake and for any
			// later CheckResident.
			s_regident_manager = this;
			LocalizeInfo.Initialize();
			AudioManager.Initialize( 1, 16, 1 );
			// Initialize must come before SetLanguage, which ignores calls when no instance
			// exists; the saved language then replaces the JP default.
			LocalizeInfo.SetLanguage( SaveData.GetInstance().Language );

	        gameObject.AddComponent<SceneManager>();
	        gameObject.AddComponent<AssetCacheManager>();
	        gameObject.AddComponent<EffectManager>();
	        gameObject.AddComponent<HTTPManager>();
	        gameObject.AddComponent<LocalizeTable>();
	        gameObject.AddComponent<Dalmeria.Arrow.Sdk.NotificationManager>();
	        gameObject.AddComponent<InAppPurchaseInternal>();
	        gameObject.AddComponent<GameParameter>();
	        var ui_2d = ResidentUI2D.GetInstance();
			// The UI is instantiated as a separate root object, so it needs its own
			// DontDestroyOnLoad.
			DontDestroyOnLoad( ui_2d.gameObject );
			m_resident_list = new List< IResident >();
			// Residents are added before the loop, so each one gets OnAwake before its first
			// OnUpdate.
			m_resident_list.Add( new CommonInput() );
			for ( int i = 0; i < m_resident_list.Count; i++ )
			{
				m_resident_list[i].OnAwake();
			}

			// ネイティブ情報を更新
			NativeAccessor.UpdateOnChangeScene();
			NativeAccessor.UpdateOnGetUIObject();
			NativeAccessor.UpdateOnHttpConnection();
			PluginParameter.SetSaveFilePath( Application.persistentDataPath );
			Dalmeria.Arrow.Sdk.FacebookController.Initialize();
			Dalmeria.Arrow.Sdk.PurchaseLogManager.GetInstance();
			if ( ! SaveData.GetInstance().FirstBoot ) { Dalmeria.Arrow.Sdk.PartytrackController.Initialize(); }

			gameObject.AddComponent<SmartBeat.SmartBeatBehaviour>();
		}

		/// <summary>
		/// アプリケーション一時停止時の処理
		/// </summary>
		void OnApplicationPause( bool pauseStatus )
		{
			DebugLog.System( "OnApplicationPause:" + pauseStatus, DebugLog.Level.INFO );
			if ( pauseStatus )
			{
				// The suspend time is stored so that the matching resume can compute the elapsed
				// time.
				m_suspend_time = TimeHelper.GetNowUnixTime();
				m_on_pause_event.Invoke( pauseStatus, 0L );
			}
			else
			{
				// If a resume arrives with no earlier pause, m_suspend_time is still 0, and the
				// elapsed value equals the current Unix time.
				long elapsed_time = TimeHelper.GetNowUnixTime() - m_suspend_time;
				m_on_pause_event.Invoke( pauseStatus, elapsed_time );
			}
		}
	}
}
