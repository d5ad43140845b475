/*
 * Sends queued API commands to the server one at a time from a coroutine that Awake starts, with
 * the manager reached through a lazily created singleton. Run wraps a command and its send and
 * receive objects in an HTTPConnectionResult and enqueues it. The loop posts each one as encrypted
 * form data, then unpacks the reply (gzip, decryption, JSON) and lets interrupt hooks and the
 * world and version checks set Result. setError then shows a dialog and retries, resets to Title,
 * quits or carries on before OnSuccess or OnError and then OnComplete run. The session from each
 * reply header goes into the next request header, so request order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Plugin;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Utility.Network
{
	/// <summary>
	/// Static members reach the single live component through getInstance, which creates one when
	/// none exists, so any static call can bring the manager into being.
	/// </summary>
	public class HTTPManager : MonoBehaviour
	{
		#region TestData
		#endregion // TestData

		#region TestScene
		#endregion // TestScene

		/// <summary>
		/// Automatic resends after a transport error: RetryCount starts at 0 and goes 1, 2, 3 on
		/// failed sends, so a request is sent at most four times before the fourth failure resets
		/// to Title.
		/// </summary>
		private const int RETRY_COUNT_MAX = 3;
		/// <summary>
		/// Prefix that GetAssetBaseURL swaps for the streaming assets folder.
		/// </summary>
		private const string LOCAL_FILE_PROTOCOL = "file://";
		/// <summary>
		/// Resources path of the loading icon that waitTransfer shows once a transfer has taken
		/// over a second.
		/// </summary>
		private const string LOADING_ICON_PREFAB_PATH = "Menu/Common/Prefabs/CMN_Loading";

		[SerializeField]
		private Coroutine m_www_coroutine = null;
		[SerializeField]
		private string m_api_url;
		[SerializeField]
		private string m_session = string.Empty;
		[SerializeField]
		private string m_asset_base_url = string.Empty;
		[SerializeField]
		private string m_view_url = string.Empty;

		/// <summary>
		/// Lets a raw JSONObject stand in for an ApiArrowInterface, so Run(command, JSONObject)
		/// goes through the same path as typed requests; ToJSONObject hands back the stored object
		/// itself.
		/// </summary>
		private class VersatileSend : ApiArrowInterface
		{
			private JSONObject m_json;

			public VersatileSend()
			{
				m_json = new JSONObject();
			}

			public VersatileSend(JSONObject json)
			{
				Read(json);
			}

			public void Read(JSONObject json)
			{
				m_json = json;
			}

			public JSONObject ToJSONObject()
			{
				return m_json;
			}
		}

		/// <summary>
		/// The per-request record: it sits in CommandQueue, is returned to the caller of Run as
		/// HTTPConnection, and collects the header, parsed param, result code and state as the
		/// request is processed.
		/// </summary>
		private class HTTPConnectionResult : HTTPConnection
		{
			[SerializeField]
			private int m_retry_count;

			public HTTPConnectionResult( string command, ApiArrowInterface send, ApiArrowInterface responce )
			{
				Command = command;
				Send = send;
				Responce = responce;
				RetryCount = 0;
			}

			public string Command
			{
				get
				{
					return m_command;
				}

				set
				{
					m_command = value;
				}
			}

			public ApiArrowInterface Send
			{
				get
				{
					return m_send;
				}

				set
				{
					m_send = value;
				}
			}

			public int RetryCount
			{
				get
				{
					return m_retry_count;
				}

				set
				{
					m_retry_count = value;
				}
			}

			public State State
			{
				get
				{
					return m_state;
				}

				set
				{
					m_state = value;
				}
			}

			public ApiArrowHeaderReceive.JSONData Header
			{
				get
				{
					return m_header;
				}

				set
				{
					m_header	= value;
					// Copying the header's result keeps Result the same whichever field it reads;
					// a null header leaves the last m_result as is.
					if (null != value)
					{
						m_result	= value.result;
					}
				}
			}

			public int Result
			{
				get
				{
					// Once a header is parsed the server's code wins: executeWWW sets 0, then a
					// header with result 500 makes Result read 500, which setError treats as
					// MAINTENANCE.
					return (null != m_header ? m_header.result : m_result);
				}

				set
				{
					// Writes both stores so the getter returns the new value with or without a
					// header.
					if (null != m_header)
					{
						m_header.result	= value;
					}
					m_result	= value;
				}
			}

			public JSONObject ResponceJson
			{
				get
				{
					return m_responce_json;
				}

				set
				{
					m_responce_json = value;
				}
			}

			public ApiArrowInterface Responce
			{
				get
				{
					return m_responce;
				}

				set
				{
					m_responce = value;
				}
			}

			public OnInterruptErrorEvent OnInterruptError
			{
				get
				{
					return m_on_interrupt_error;
				}

				set
				{
					m_on_interrupt_error = value;
				}
			}
		}

		/// <summary>
		/// Values from 2000000000 up are set by this class itself; setError matches the smaller
		/// values against whatever the header result or an interrupt hook leaves in Result.
		/// </summary>
		public enum ErrorResult
		{
			SUCCESS		=	0,

			RETRY		=	2000000000,
			HTTP_UNKNOWN_ERROR		=	2000000001,
			NONE_RESPONSE			=	2000000002,
			RESPONSE_PARSE_ERROR	=	2000000003,
			OLD_APPLICATION_VERSION	=	2000000004,
			OLD_MASTER_DATA			=	2000000005,
			OLD_RESOURCE_DATA		=	2000000006,
			CHANGE_WORLD_ID			=	2000000007,

			CHANGE_SERVER_URL	=	1,
			ROLLBACK_ERROR		=	4,

			NOUSER_ERROR	=	200,
			SERVER_ERROR	=	400,
			MAINTENANCE		=	500,

			AUTHENTICATION_ERROR			=	900,
			SHORTAGE_OF_GEM					=	901,
			SHORTAGE_OF_STAMINA				=	902,
			SHORTAGE_OF_MONEY				=	903,
			SHORTAGE_OF_CHALLENGE_RIGHTS	=	904,
			STAMINA_PURCHASE_LIMIT			=	905,
			SHORTAGE_OF_TICKET				=	910,

			NO_DATA			=	1001,
			FAIL_MONEY		=	1101,
			FAIL_GEM		=	1102,
			FAIL_PARAMETER	=	1103,
			PROCESSING		=	1105,
			BAN_USER		=	1106
		}

		private enum ErrorType
		{
			CLOSE,
			RESET,
			END,
			RETRY
		}


		/// <summary>
		/// executeWWW sets CONNECT when an attempt starts and COMPLETE or ERROR just before the
		/// callbacks; a request put back by retry stays CONNECT until its next attempt.
		/// </summary>
		public enum State
		{
			WAIT,
			CONNECT,
			ERROR,
			COMPLETE
		}

		/// <summary>
		/// Each accessor goes through getInstance, so even reading a URL can create the manager.
		/// </summary>
		public static string ApiUrl { get { return getInstance().m_api_url; } set { getInstance().m_api_url = value; } }
		public static string AssetBaseUrl { get { return getInstance().m_asset_base_url; } set { getInstance().m_asset_base_url = value; } }
		public static string ViewUrl { get { return getInstance().m_view_url; } set { getInstance().m_view_url = value; } }
		public static string Session { get { return getInstance().m_session; } set { getInstance().m_session = value; } }

		/// <summary>
		/// The request is only queued here; the queue coroutine sends it on a later frame, so
		/// callbacks set on the returned object right after this call are in place when it runs.
		/// </summary>
		public static HTTPConnection Run( string command, ApiArrowInterface send = null, ApiArrowInterface response = null )
		{
			NativeAccessor.UpdateOnHttpConnection();
			HTTPManager.HTTPConnectionResult queue = new HTTPManager.HTTPConnectionResult( command, send, response );
			HTTPManager instance = HTTPManager.getInstance();
			instance.CommandQueue.Enqueue( queue );
			return queue;
		}

		/// <summary>
		/// No response object is given, so the parsed param is available only through ResponceJson.
		/// </summary>
		public static HTTPConnection Run( string command, JSONObject send )
		{
			return Run( command, new VersatileSend(send), null );
		}

		/// <summary>
		/// Awake also calls this, so a new manager starts from the ROM server URL with empty asset
		/// and view URLs.
		/// </summary>
		public static void ResetURL()
		{
			ApiUrl = RomInfo.ServerURL;
			AssetBaseUrl = string.Empty;
			ViewUrl = string.Empty;
		}

		public static string GetAssetBaseURL( bool is_download, bool with_platform )
		{
			string url = getInstance().m_asset_base_url;
			if (false == is_download)
			{
				url = LOCAL_FILE_PROTOCOL;
			}
			// IndexOf equal to 0 means the URL starts with the prefix; an empty base gives -1 and
			// is left unchanged.
			if (0 == url.IndexOf(LOCAL_FILE_PROTOCOL))
			{
				string streaming_assets_path = UnityEngine.Application.streamingAssetsPath + "/";
				url = streaming_assets_path + url.Remove(0, LOCAL_FILE_PROTOCOL.Length);
			}
			if (with_platform)
			{
				url = url + "Android/";
			}
			return url;
		}

		#region TestMethod
		/// <summary>
		/// Because of the Conditional attribute, calls to these three are removed from builds
		/// without UNITY_DEBUG.
		/// </summary>
		[System.Diagnostics.Conditional( "UNITY_DEBUG" )]
		public static void SetMockMode( HTTPConnection.MockModeType mode )
		{
		}
		[System.Diagnostics.Conditional( "UNITY_DEBUG" )]
		public static void SetFallbackMockMode( HTTPConnection.MockModeType mode )
		{
		}
		[System.Diagnostics.Conditional( "UNITY_DEBUG" )]
		public static void SetMockMode( HTTPConnection http, HTTPConnection.MockModeType mode )
		{
		}
		#endregion // TestMethod

		/// <summary>
		/// The queue must exist before StartCoroutine, because the coroutine runs up to its first
		/// yield at once and reads CommandQueue.Count.
		/// </summary>
		public void Awake()
		{
			s_instance = this;
			ResetURL();
			CommandQueue = new Queue<HTTPManager.HTTPConnectionResult>();
			#region TestData
			#endregion // TestData
			#region TestScene
			#endregion // TestScene
			m_www_coroutine = StartCoroutine( executeWWWQueue() );
		}

		/// <summary>
		/// Stopping the loop and dropping the queue discards pending requests without calling their
		/// callbacks; s_instance is cleared only when it still points here, so a newer manager
		/// stays registered.
		/// </summary>
		public void OnDestroy()
		{
			#region TestData
			#endregion // TestData
			StopCoroutine( m_www_coroutine );
			CommandQueue = null;
			if (this == s_instance)
			{
				s_instance = null;
			}
		}

		#region Variable
		/// <summary>
		/// Set by the latest Awake; read by every static member through getInstance.
		/// </summary>
		private static HTTPManager	s_instance = null;
		#endregion // Variable

		#region Accessor
		[field: SerializeField]
		private Queue<HTTPManager.HTTPConnectionResult> CommandQueue
		{
			get;
			set;
		}
		#endregion // Accessor

		private static HTTPManager getInstance()
		{
			HTTPManager instance = s_instance;
			// Awakeを保障しない
			if (null == instance)
			{
				// Attaches the manager to the first ResidentManager found.
				ResidentManager rm = UnityEngine.Object.FindObjectsOfType<ResidentManager>().FirstOrDefault();
				if( rm )
				{
					// For an active object, AddComponent runs Awake at once, so s_instance and
					// CommandQueue are set before Run enqueues.
					instance = rm.gameObject.AddComponent<HTTPManager>();
				}
			}
			// ResidentManagerが見つからないかAddComponentできない
			if (null == instance)
			{
				// Fallback host object made when no ResidentManager gave an instance.
				instance = new GameObject( "_HTTPConnection", typeof( HTTPManager ) ).GetComponent<HTTPManager>();
			}
			return instance;
		}

		/// <summary>
		/// The transparent cover is made when the queue stops being empty and destroyed only after
		/// it drains, including requests added or retried meanwhile. Each executeWWW is awaited, so
		/// requests never overlap.
		/// </summary>
		private IEnumerator<object> executeWWWQueue()
		{
			while( true )
			{
				while (CommandQueue.Count == 0)
				{
					yield return null;
				}

				GameObject transparent_cover = createTransparentCover();

				while (0 < CommandQueue.Count)
				{
					HTTPManager.HTTPConnectionResult queue = CommandQueue.Dequeue();
					yield return StartCoroutine(executeWWW(queue));
				}

				UnityEngine.Object.Destroy(transparent_cover);
			}
		}

		private IEnumerator<object> executeWWW( HTTPManager.HTTPConnectionResult queue )
		{
			// Result goes back to SUCCESS on every attempt so a retried request does not start
			// with RETRY.
			queue.State	= State.CONNECT;
			queue.Result	= (int)ErrorResult.SUCCESS;

			using( WWW http = createWWW(queue) )
			{
				DebugLog.System(string.Format("HTTPManager executeWWW:{0}", http.url), DebugLog.Level.INFO);
				yield return StartCoroutine( waitTransfer(http) );
				DebugLog.System("HTTPManager executeWWW Done", DebugLog.Level.INFO);

				// Order matters: the reply sets Result, the hooks and checks may change it, and
				// setError acts on the final value before any callback sees it.
				applyResponce(queue, http);
				interruptErrors(queue);

				yield return StartCoroutine( setError(queue) );
				// RETRY means retry put this request back in the queue, so callbacks wait for its
				// last attempt; after reset or nop the error callbacks still run.
				if( queue.Result != (int)ErrorResult.RETRY )
				{
					if( queue.Result == (int)ErrorResult.SUCCESS )
					{
						queue.State = State.COMPLETE;
						// Catching each callback's exception keeps OnComplete and the queue loop
						// going when a handler throws; debugMessageBox does nothing without
						// UNITY_DEBUG.
						try
						{
							queue.OnSuccess.Invoke( queue );
						}
						catch( Exception e )
						{
							debugMessageBox( 0, "OnSuccess", e );
						}
					}
					else
					{
						queue.State	= State.ERROR;
						try
						{
							queue.OnError.Invoke( queue );
						}
						catch( Exception e )
						{
							debugMessageBox( 0, "OnError", e );
						}
					}
					try
					{
						queue.OnComplete.Invoke( queue );
					}
					catch( Exception e )
					{
						debugMessageBox( 0, "OnComplete", e );
					}
				}
			}
		}

		/// <summary>
		/// Wraps a fresh header and the param (an empty object when there is nothing to send) as
		/// {"header","param"}, encrypts the whole text through NativeAccessor and posts it as form
		/// field "data". The command is added to m_api_url with no separator, so the base URL must
		/// end where command paths begin.
		/// </summary>
		private WWW createWWW( HTTPManager.HTTPConnectionResult queue )
		{
			string command	= queue.Command;
			JSONObject send = new JSONObject();
			send[ "header" ] = getSendHeader().ToJSONObject();
			send[ "param" ] = ( null != queue.Send ? queue.Send.ToJSONObject() : new JSONObject() );
			DebugLog.ReleaseLog( "send["+command+"]"+send[ "param" ].ToString() );
			string path = m_api_url;
			WWWForm form = new WWWForm();
			string encrypto = NativeAccessor.EncryptoToServer( send.ToString() );
			form.AddField("data", encrypto);
			path = path + command;
			WWW http; if (null != form) http = new WWW(path, form); else http = new WWW(path);
			return http;
		}

		/// <summary>
		/// Counts frame time until more than one second has passed (about 61 frames at 60 fps),
		/// then shows the loading icon under the front UI and yields the WWW itself until done; the
		/// icon is destroyed once the transfer ends.
		/// </summary>
		private IEnumerator<object> waitTransfer( WWW http )
		{
			GameObject loading_icon = null;
			float loading_time = 0.0f;
			while( false == http.isDone )
			{
				if( null == loading_icon )
				{
					loading_time+= Time.deltaTime;
					if( 1.0f < loading_time )
					{
						loading_icon = (GameObject)UnityEngine.Object.Instantiate( Resources.Load( LOADING_ICON_PREFAB_PATH, typeof( GameObject ) ) );
						GameObject ui_2d_front = ResidentUI2D.GetFrontGameObject();
						if( ui_2d_front )
						{
							loading_icon.transform.SetParent( ui_2d_front.transform, false );
						}
					}
					yield return null;
				}
				else
				{
					yield return http;
				}
			}
			if( loading_icon != null )
			{
				UnityEngine.Object.Destroy( loading_icon );
			}
		}

		/// <summary>
		/// Each early return leaves one client code in Result and only a parsed object reaches
		/// applyResponceJson. On a transport error the response object is kept for the next attempt
		/// and dropped only once RetryCount has reached RETRY_COUNT_MAX, when setError resets
		/// instead.
		/// </summary>
		private void applyResponce( HTTPManager.HTTPConnectionResult queue, WWW http )
		{
			if (!string.IsNullOrEmpty(http.error))
			{
				DebugLog.System(http.error, DebugLog.Level.INFO);
				queue.Result = (int)ErrorResult.HTTP_UNKNOWN_ERROR;
				if (RETRY_COUNT_MAX <= queue.RetryCount)
				{
					queue.Responce = null;
				}
				return;
			}

			string result	= getResponceString(http);
			if (string.IsNullOrEmpty(result))
			{
				queue.Result = (int)ErrorResult.NONE_RESPONSE;
				queue.Responce = null;
				return;
			}

			DebugLog.ReleaseLog("receive[" + queue.Command + "]");
			JSONObject jobj = null;
			// With a buffered callback the param section goes to the callback and jobj holds only
			// header and common, so Responce.Read is never called for this request.
			if (null != queue.OnJSONBufferedObjectCallback)
			{
				jobj = parseJsonWithCallbackParam(result, queue.OnJSONBufferedObjectCallback);
			}
			else
			{
				jobj = JSONObject.Parse(result);
			}

			if (jobj == null)
			{
				queue.Result = (int)ErrorResult.RESPONSE_PARSE_ERROR;
				queue.Responce = null;
				return;
			}

			applyResponceJson(queue, jobj);
		}

		/**
		 * @brief    callbackにjsonのparam箇所のみを渡すように調整したパーサ
		 * @param    jsonString : パースするjson値
		 * @param    callback : param以下のobjectで呼び出すコールバック
		 * @return   パース結果
		 */
		private JSONObject parseJsonWithCallbackParam(string jsonString, UnityAction<JSONBufferedObject> callback)
		{
			// The callback gets param before header and common are checked, so it runs even for
			// replies that then count as a RESPONSE_PARSE_ERROR because one of them is missing.
			JSONObject jobj = null;

			JSONBufferedObject buffered_obj = new JSONBufferedObject(jsonString);

			if (buffered_obj.ContainsKey("header") && buffered_obj.ContainsKey("common"))
			{
				jobj = new JSONObject();
				jobj.Add("header", buffered_obj.GetValue("header"));
				jobj.Add("common", buffered_obj.GetValue("common"));
			}

			if (buffered_obj.ContainsKey("param"))
			{
				callback(buffered_obj.GetBufferedObject("param"));
			}

			return jobj;
		}

		/// <summary>
		/// Gzip bodies and bodies with empty text are decoded as ASCII from bytes, where any byte
		/// above 127 becomes '?'; otherwise http.text is used. The chosen text then goes through
		/// NativeAccessor decryption.
		/// </summary>
		private string getResponceString( WWW http )
		{
			string result = null;
			if( string.IsNullOrEmpty( http.error ) )
			{
				bool is_decode;
				byte[] text = decodeGZip( http.bytes, out is_decode );
				if( string.IsNullOrEmpty( http.text ) || is_decode)
				{
					result	= System.Text.Encoding.ASCII.GetString( text );
				}
				else
				{
					result	= http.text;
				}
			}
			result	= NativeAccessor.DecryptoToServer( result );
			return result;
		}

		/// <summary>
		/// The header is applied first so Result holds the server's code before param is read;
		/// session and base time are taken from every header, whatever its result. Read runs only
		/// on SUCCESS with a response object, and a throwing Read becomes RESPONSE_PARSE_ERROR. A
		/// reply without param drops the response object. Common parse failures are logged and
		/// leave it null, and UpdateInfo runs in all cases, error results included.
		/// </summary>
		private void applyResponceJson( HTTPManager.HTTPConnectionResult queue, JSONObject jobj )
		{
			if( jobj.ContainsKey( "header" ) )
			{
				ApiArrowHeaderReceive.JSONData header = ApiArrowHeaderReceive.ParseOne( jobj.GetObject( "header" ) );
				setSendHeader( header );
				TimeHelper.SetBaseTime( header.date );
				queue.Header	= header;
			}
			if( jobj.ContainsKey( "param" ) )
			{
				JSONObject param = jobj.GetObject( "param" );
				queue.ResponceJson = param;
				if( ( queue.Result == (int)ErrorResult.SUCCESS )&&( queue.Responce != null ) )
				{
					try
					{
						queue.Responce.Read( param );
					}
					catch( Exception e )
					{
						queue.Result	= (int)ErrorResult.RESPONSE_PARSE_ERROR;
						queue.Responce	= null;
						DebugLog.System( "Responce.Read faild. "+e.Message, DebugLog.Level.INFO );

					}
				}
			}
			else
			{
				queue.Responce	= null;
			}

			ApiArrowCommonReceive.JSONData common = null;
			if( jobj.ContainsKey( "common" ) )
			{
				try
				{
					common = ApiArrowCommonReceive.ParseOne( jobj.GetObject( "common" ) );
				}
				catch( Exception e )
				{
					DebugLog.System( "CommonResponce.Read faild. "+e.Message, DebugLog.Level.INFO );
				}
			}
			GameParameter.GetInstance().UpdateInfo( queue, common );
		}

		/// <summary>
		/// Splits appVer into five numbers: 0 against the constant 1, 1 against ApplicationVersion,
		/// 2 as contents version, 3 against the master data version, 4 against ApplicationRevision.
		/// The first mismatch in the if-chain sets Result; nothing here sets it back to SUCCESS.
		/// </summary>
		private void verifyVersion( HTTPManager.HTTPConnectionResult queue )
		{
			if( null != queue.Header )
			{
				const int		use_application_version	= 1;
				int		application_version	= RomInfo.ApplicationVersion;
				int		resource_version	= GameConstParameter.GetInstance().MaxVersion;
				if( resource_version < 0 )
				{
					// A negative local version becomes int.MaxValue so its check can never fire.
					resource_version	= int.MaxValue;
				}
				int		master_data_version	= AssetCacheManager.GetVersion();
				if( master_data_version < 0 )
				{
					master_data_version	= int.MaxValue;
				}
				int		application_revision	= RomInfo.ApplicationRevision;
				// Fields missing from appVer or not numeric stay at int.MinValue, which no local
				// value is below, so they never fail a check.
				int		major_version_number	= int.MinValue;
				int		minor_version_number	= int.MinValue;
				int		contents_version	= int.MinValue;
				int		application_patch_no	= int.MinValue;
				int		configuration_revision	= int.MinValue;
				// Field 2 of appVer replaces paramVer when it parses.
				contents_version			= queue.Header.paramVer;
				//Header.appVerは"0.1.0.0.0"のような値
				if ( false == string.IsNullOrEmpty ( queue.Header.appVer ))
				{
					string[]	version_numbers	= queue.Header.appVer.Split ( new char[]{'.', } );
					int		result_number;
					if ( ( 0 < version_numbers.Length ) &&( true == int.TryParse ( version_numbers[ 0 ], out result_number ) ))
					{
						major_version_number	= result_number;
					}
					if ( ( 1 < version_numbers.Length ) &&( true == int.TryParse ( version_numbers[ 1 ], out result_number ) ))
					{
						minor_version_number	= result_number;
					}
					if ( ( 2 < version_numbers.Length ) &&( true == int.TryParse ( version_numbers[ 2 ], out result_number ) ))
					{
						contents_version	= result_number;
					}
					if ( ( 3 < version_numbers.Length ) &&( true == int.TryParse ( version_numbers[ 3 ], out result_number ) ))
					{
						application_patch_no	= result_number;
					}
					if ( ( 4 < version_numbers.Length ) &&( true == int.TryParse ( version_numbers[ 4 ], out result_number ) ))
					{
						configuration_revision	= result_number;
					}
				}
				// Example: appVer "1.5.3.7.2" with ApplicationVersion 4 gives 4 < 5 and
				// OLD_APPLICATION_VERSION; with ApplicationVersion 5, MaxVersion 3 and master
				// version 6, contents 3 passes and 6 < 7 gives OLD_RESOURCE_DATA.
				if ( ( use_application_version < major_version_number )||
					( application_version < minor_version_number )||
					( application_revision < configuration_revision ) )
				{
					//アプリケーションバージョンが一致しない
					queue.Result	= (int)ErrorResult.OLD_APPLICATION_VERSION;
				}
				else if ( resource_version < contents_version )
				{
					//コンテンツバージョンが一致しない
					queue.Result	= (int)ErrorResult.OLD_MASTER_DATA;
				}
				else if ( master_data_version < application_patch_no )
				{
					//リソースバージョンが一致しない
					queue.Result	= (int)ErrorResult.OLD_RESOURCE_DATA;
				}
			}
		}

		/// <summary>
		/// The new world is stored in the account before the error is raised, so requests sent
		/// after the reset already carry it.
		/// </summary>
		private void verifyWorldId( HTTPManager.HTTPConnectionResult queue )
		{
			if( null != queue.Header )
			{
				ApiArrowHeaderReceive.JSONData	header	= queue.Header;
				GameParameter.AccountInfoType	info	= GameParameter.GetInstance().AccountInfo;
				if( info.WorldId != header.world )
				{
					info.WorldId	= header.world;
					queue.Result	= (int)HTTPManager.ErrorResult.CHANGE_WORLD_ID;
				}
			}
		}

		/// <summary>
		/// The hook sees every result first, even SUCCESS. The world and version checks run only
		/// while Result is SUCCESS, and each failure gives the hook another chance to clear it; if
		/// the hook turns CHANGE_WORLD_ID into SUCCESS, the version check still runs.
		/// </summary>
		private void interruptErrors( HTTPManager.HTTPConnectionResult queue )
		{
			interruptError( queue );
			if( queue.Result != (int)HTTPManager.ErrorResult.SUCCESS )
			{
				return;
			}
			verifyWorldId( queue );
			if( queue.Result != (int)HTTPManager.ErrorResult.SUCCESS )
			{
				interruptError( queue );
				if( queue.Result != (int)HTTPManager.ErrorResult.SUCCESS )
				{
					return;
				}
			}
			verifyVersion( queue );
			if( queue.Result != (int)HTTPManager.ErrorResult.SUCCESS )
			{
				interruptError( queue );
				if( queue.Result != (int)HTTPManager.ErrorResult.SUCCESS )
				{
					return;
				}
			}
		}

		/// <summary>
		/// Passes the result and, with a header, its message type and localized message to the
		/// hook, then copies back whatever the hook left; a null message comes back as empty, and
		/// the Result setter also writes the header's result.
		/// </summary>
		private void interruptError( HTTPManager.HTTPConnectionResult queue )
		{
			if( null != queue.OnInterruptError )
			{
				HTTPConnection.InterruptErrorData data = new HTTPConnection.InterruptErrorData( queue.Result );
				if( null != queue.Header )
				{
					data.MessageType = (HTTPConnection.ResponseMessageType)queue.Header.messageType;
					data.Message = getMessage( queue.Header );
				}
				queue.OnInterruptError.Invoke( queue, data );
				queue.Result	= data.Result;
				if( null != queue.Header )
				{
					queue.Header.messageType	= (int)data.MessageType;
					queue.Header.message		= data.Message ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Each case shows its dialog and waits until it closes before acting: retry puts the
		/// request back at the front, reset clears the queue and goes to Title, end quits, and nop
		/// leaves it to the caller's OnError. Codes not listed fall to default, which shows
		/// NETWORK_ERROR_&lt;code&gt; and follows a header jump without a reset.
		/// </summary>
		private IEnumerator<object> setError( HTTPManager.HTTPConnectionResult queue )
		{
			switch( (HTTPManager.ErrorResult)queue.Result )
			{
			case ErrorResult.HTTP_UNKNOWN_ERROR:
				if( queue.RetryCount < HTTPManager.RETRY_COUNT_MAX )
				{
					queue.RetryCount ++;
					yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_NETWORK_ERROR_RETRY" ) ) );
					retry( queue );
				}
				else
				{
					yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_NETWORK_ERROR_GOTO_TITLE" ) ) );
					reset( queue );
				}
				break;
			case ErrorResult.NONE_RESPONSE:
			case ErrorResult.RESPONSE_PARSE_ERROR:
				yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_RESPONSE_ERROR" ) ) );
				reset( queue );
				break;
			case ErrorResult.OLD_APPLICATION_VERSION:
				yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_OLD_APPLICATION_VERSION" ),
					delegate( MessageBox.ResultType obj ) { Application.OpenURL( RomInfo.ApplicationStoreURL ); } ) );
				end( queue );
				break;
			case ErrorResult.OLD_MASTER_DATA:
				yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_OLD_MASTER_DATA" ) ) );
				reset( queue );
				break;
			case ErrorResult.OLD_RESOURCE_DATA:
				yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_OLD_RESOURCE_DATA" ) ) );
				reset( queue );
				break;
			case ErrorResult.CHANGE_WORLD_ID:
				yield return StartCoroutine( dispErrorMessage( LocalizeTable.GetText( "NETWORK_ERROR_CHANGE_WORLD_ID" ) ) );
				reset( queue );
				break;
			// Resends at once with no dialog and clears RetryCount, so the transport-error budget
			// starts again.
			case ErrorResult.CHANGE_SERVER_URL:
				// 現状はゲーム内でのURL切替を実装予定はない。
				queue.RetryCount = 0;
				retry( queue );
				break;
			case ErrorResult.MAINTENANCE:
				yield return StartCoroutine( dispMaintenanceMessage() );
				end( queue );
				break;
			case ErrorResult.BAN_USER:
				// BANメッセージ表示
				yield return StartCoroutine( dispBanUserMessage() );
				end( queue );
				break;
			case ErrorResult.AUTHENTICATION_ERROR:
			case ErrorResult.ROLLBACK_ERROR:
			case ErrorResult.NOUSER_ERROR:
			case ErrorResult.SERVER_ERROR:
				yield return StartCoroutine( dispErrorMessage( getErrorMessage( queue.Result ) ) );
				reset( queue );
				break;
			// Gameplay refusals only show a message; the queue carries on and the request's
			// OnError handles the rest.
			case ErrorResult.SHORTAGE_OF_GEM:
			case ErrorResult.SHORTAGE_OF_STAMINA:
			case ErrorResult.SHORTAGE_OF_MONEY:
			case ErrorResult.SHORTAGE_OF_CHALLENGE_RIGHTS:
			case ErrorResult.STAMINA_PURCHASE_LIMIT:
			case ErrorResult.SHORTAGE_OF_TICKET:
			case ErrorResult.FAIL_MONEY:
			case ErrorResult.FAIL_GEM:
			case ErrorResult.FAIL_PARAMETER:
			case ErrorResult.PROCESSING:
			case ErrorResult.NO_DATA:
				yield return StartCoroutine( dispErrorMessage( getErrorMessage( queue.Result ) ) );
				nop( queue );
				break;
			// A successful reply can still hold a message: INFORMATION shows a toast and ERROR a
			// blocking dialog. A jump string then changes scene. With no header (a reply without one,
			// or a network error an interrupt hook cleared) there is neither.
			case ErrorResult.SUCCESS:
				if( null == queue.Header )
				{
					break;
				}
				switch( (HTTPConnection.ResponseMessageType)( queue.Header.messageType ) )
				{
				case HTTPConnection.ResponseMessageType.INFORMATION:
					Toast.Instantiate( new Toast.Arg( getMessage( queue.Header ) ) );
					break;
				case HTTPConnection.ResponseMessageType.ERROR:
					yield return StartCoroutine(dispErrorMessage(getMessage(queue.Header)));
					break;
				case HTTPConnection.ResponseMessageType.NULL:
				default:
					break;
				}
				if( false == string.IsNullOrEmpty( queue.Header.jump ) )
				{
					changeScene( queue.Header.jump );
				}
				break;
			default:
				yield return StartCoroutine( dispErrorMessage( getErrorMessage( queue.Result ) ) );
				if( ( null != queue.Header )&&( false == string.IsNullOrEmpty( queue.Header.jump ) ) )
				{
					changeScene( queue.Header.jump );
				}
				break;
			}
		}

		/// <summary>
		/// YES quits the application; NO or any other result opens the maintenance web page through
		/// EventInfoManager. end is called after this returns and quits as well.
		/// </summary>
		private IEnumerator<object> dispMaintenanceMessage()
		{
			MessageBox.Arg arg = new MessageBox.Arg( getErrorMessage( (int)ErrorResult.MAINTENANCE ) )
				.SetFrameType( "BasicYesNo" )
				.SetYesButtonLabel( LocalizeTable.GetText( "SELECT_APPLICATION_QUIT" ) )
				.SetNoButtonLabel( LocalizeTable.GetText( "SELECT_DETAIL" ) )
				.SetCancelable( false )
				.SetAutoFadeoutStart( false );
			arg.AddOnFinished( delegate( MessageBox.ResultType x )
			{
				switch( x )
				{
				// アプリケーション終了ボタン
				case MessageBox.ResultType.YES:
					Application.Quit();
					break;
				// 詳細ボタン
				case MessageBox.ResultType.NO:
				default:
					RectTransform rect = GetComponent<RectTransform>();
					GameObject ui2D = ResidentUI2D.GetFrontGameObject();
					if( ui2D != null )
					{
						RectTransform uiRect = ui2D.GetComponent<RectTransform>();
						if( uiRect != null )
						{
							rect = uiRect;
						}
					}
					EventInfoManager.Instantiate( new EventInfoManager.Arg( EventInfoManager.WebType.MAINTENANCE ) );
					break;
				}
			} );
			MessageBox mb = MessageBox.Instantiate( arg );
			TutorialButtonGroup tutorial_button_group = mb.gameObject.AddComponent<TutorialButtonGroup>();
			tutorial_button_group.Hackable = false;
			// Yields at least one frame before reading IsFrameDisplay and then waits until it
			// turns false, so the caller acts only after the box has closed.
			do 
			{
				yield return null;
			}while( mb.IsFrameDisplay );
		}

		/// <summary>
		/// YES quits; any other result opens the official website before end quits.
		/// </summary>
		private IEnumerator<object> dispBanUserMessage()
		{
			MessageBox.Arg arg = new MessageBox.Arg( LocalizeTable.GetText( "BAN_ACCOUNT_MESSAGE" ) )
				.SetFrameType( "BasicYesNo" )
				.SetYesButtonLabel( LocalizeTable.GetText( "SELECT_APPLICATION_QUIT" ) )
				.SetNoButtonLabel( LocalizeTable.GetText( "BAN_ACCOUNT_GO_HP" ) )
				.SetCancelable( false )
				.SetAutoFadeoutStart( false );
			arg.AddOnFinished( delegate( MessageBox.ResultType x )
			{
				switch( x )
				{
				// アプリケーション終了ボタン
				case MessageBox.ResultType.YES:
					Application.Quit();
					break;
				// オフィシャルへ
				case MessageBox.ResultType.NO:
				default:
					Application.OpenURL( RomInfo.OfficialWebsiteURL );
					break;
				}
			} );
			MessageBox mb = MessageBox.Instantiate( arg );
			TutorialButtonGroup tutorial_button_group = mb.gameObject.AddComponent<TutorialButtonGroup>();
			tutorial_button_group.Hackable = false;
			do 
			{
				yield return null;
			}while( mb.IsFrameDisplay );
		}

		/// <summary>
		/// Error codes map to text keys by number: 903 looks up "NETWORK_ERROR_903".
		/// </summary>
		private string getErrorMessage( int error )
		{
			string str = "NETWORK_ERROR_" + error;
			string message = LocalizeTable.GetText( str );
			return message;
		}

		/// <summary>
		/// A single OK, non-cancelable box; onFinished is passed only for the old-version case,
		/// which opens the store page when it closes.
		/// </summary>
		private IEnumerator<object> dispErrorMessage( string message, UnityAction<MessageBox.ResultType> onFinished = null )
		{
			MessageBox.Arg arg = new MessageBox.Arg( message ).SetFrameType( "BasicOk" ).SetCancelable( false );
			if( onFinished != null )
			{
				arg.AddOnFinished( onFinished );
			}
			MessageBox mb = MessageBox.Instantiate( arg );
			TutorialButtonGroup tutorial_button_group = mb.gameObject.AddComponent<TutorialButtonGroup>();
			tutorial_button_group.Hackable = false;
			do 
			{
				yield return null;
			}while( mb.IsFrameDisplay );
		}

		/// <summary>
		/// Puts the request at the head of the queue: with [B, C] waiting and A retried, count is
		/// 2, the enqueue gives [B, C, A], and two rotations give [A, B, C], so A is sent next.
		/// </summary>
		private void retry( HTTPManager.HTTPConnectionResult queue )
		{
			DebugLog.System( "HTTPManager::retry", DebugLog.Level.INFO );
			int count = CommandQueue.Count;
			queue.Result	= (int)ErrorResult.RETRY;
			CommandQueue.Enqueue( queue );
			for (int i = 0; i < count; i++)
			{
				HTTPManager.HTTPConnectionResult temp = CommandQueue.Dequeue();
				CommandQueue.Enqueue( temp );
			}
		}

		private void end( HTTPManager.HTTPConnectionResult queue )
		{
			//メンテナンス/BANアカウント時はアプリケーション終了する
			DebugLog.System( "HTTPManager::end", DebugLog.Level.INFO );
			Application.Quit();
		}

		/// <summary>
		/// Pending requests are dropped without callbacks; the current one still gets OnError and
		/// OnComplete in executeWWW.
		/// </summary>
		private void reset( HTTPManager.HTTPConnectionResult queue )
		{
			DebugLog.System( "HTTPManager::reset", DebugLog.Level.INFO );
			CommandQueue.Clear();
			AudioManager.StopAll();
			SceneManager.ChangeScene( "Title", null );
		}

		private void nop( HTTPManager.HTTPConnectionResult queue )
		{
			DebugLog.System( "HTTPManager::nop", DebugLog.Level.INFO );
		}

		private bool isReset()
		{
			return "Title".CompareTo( SceneManager.GetSceneName() ) != 0;
		}

		/// <summary>
		/// Built fresh for every request so it carries the current user, world, session and locale.
		/// </summary>
		private ApiArrowHeaderSend.JSONData getSendHeader()
		{
			ApiArrowHeaderSend.JSONData header = new ApiArrowHeaderSend.JSONData();
			header.userId = GameParameter.GetInstance().AccountInfo.UserId;
			header.world = GameParameter.GetInstance().AccountInfo.WorldId;
			header.session = m_session;
			header.platform = RomInfo.PlatformString;
			header.locale = LocalizeTable.UseCodeLower;
			return header;
		}

		private void setSendHeader( ApiArrowHeaderReceive.JSONData header )
		{
			// A null session is stored as empty so the next header sends an empty string.
			m_session	= header.session ?? string.Empty;
		}

		/// <summary>
		/// Decompresses only when there are more than two bytes and the first two match the gzip
		/// signature, reading 4096-byte chunks; other input is returned unchanged with is_decode
		/// false, and null stays null.
		/// </summary>
		private byte[] decodeGZip( byte[] bin, out bool is_decode )
		{
			is_decode	= false;
			if( null == bin )
			{
				return null;
			}
			if( ( 2 < bin.Length )&& ( bin[ 0 ] == 0x1F )&& ( bin[ 1 ] == 0x8B ) )
			{
				byte[] result = null;
				using( System.IO.MemoryStream ms_in = new System.IO.MemoryStream(bin) )
				{
					using( System.IO.Compression.GZipStream gz_in = new System.IO.Compression.GZipStream(ms_in, System.IO.Compression.CompressionMode.Decompress) )
					{
						using( System.IO.MemoryStream ms_out = new System.IO.MemoryStream() )
						{
							byte[] buffer = new byte[ 4096 ];
							int read_size;
							while( 0 < ( read_size = gz_in.Read( buffer, 0, buffer.Length ) ) )
							{
								ms_out.Write( buffer, 0, read_size );
							}
							result = ms_out.ToArray();
						}
					}
				}
				is_decode	= true;
				return result;
			}
			return bin;
		}

		/// <summary>
		/// Zero to one anchors with zero offsets stretch the cover over its parent; alpha 0 keeps
		/// it invisible while the Image still takes pointer hits meant for UI behind it.
		/// </summary>
		private static GameObject createTransparentCover()
		{
			// 2Dの前面最上位に配置する表示物(イベント受付を無効化する)
			GameObject cover = new GameObject( "_HTTPManagerTransparentCover", typeof( RectTransform ), typeof( Image ) );
			RectTransform rect = cover.GetComponent<RectTransform>();
			rect.anchorMin = Vector2.zero; rect.anchorMax = Vector2.one;
			rect.offsetMin = Vector2.zero; rect.offsetMax = Vector2.zero;
			rect.anchoredPosition3D = Vector3.zero;
			rect.pivot = new Vector2( 0.5f, 0.5f );
			GameObject ui_2d_front = ResidentUI2D.GetFrontGameObject();
			if( ui_2d_front )
			{
				rect.transform.SetParent( ui_2d_front.transform, false );
			}
			Image image = cover.GetComponent<Image>();
			image.color	= new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			return cover;
		}

		/// <summary>
		/// A message like "903,10" looks up NETWORK_ERROR_903 with the parameter "10", then "903"
		/// as a key, then falls back to the raw message; a message without commas tries
		/// NETWORK_ERROR_ plus the message, then the message as a key. Never returns null.
		/// </summary>
		private static string getMessage( ApiArrowHeaderReceive.JSONData header )
		{
			string result = header.message;
			if( false == string.IsNullOrEmpty( result ) )
			{
				string[] messages = result.Split( ',' );
				if (1 < messages.Length)
				{
					string key = "NETWORK_ERROR_" + messages[ 0 ];
					string[] parameters = messages.Skip( 1 ).ToArray();
					result = LocalizeTable.GetText( key, parameters );
					if (true == string.IsNullOrEmpty( result ))
					{
						key = messages[ 0 ];
						result = LocalizeTable.GetText( key, parameters );
					}
				}
				else
				{
					string key = "NETWORK_ERROR_" + result;
					result = LocalizeTable.GetText( key );
					if (true == string.IsNullOrEmpty( result ))
					{
						key = header.message;
						result = LocalizeTable.GetText( key );
					}
				}
				if (true == string.IsNullOrEmpty( result ))
				{
					result = header.message;
				}
			}
			if( string.IsNullOrEmpty( result ) )
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// A jump like "Home/Shop" stores "Shop" in OpenHomeWindow and loads Home; any other name
		/// loads that scene directly. Audio stops either way.
		/// </summary>
		private static void changeScene( string sceneName )
		{
			if( false == sceneName.StartsWith( "Home/" ) )
			{
				AudioManager.StopAll();
				SceneManager.ChangeScene( sceneName );
			}
			else
			{
				GameParameter gp = GameParameter.GetInstance();
				if( gp != null )
				{
					gp.OpenHomeWindow = sceneName.Substring( "Home/".Length );
				}
				AudioManager.StopAll();
				SceneManager.ChangeScene( "Home" );
			}
		}

		[System.Diagnostics.Conditional( "UNITY_DEBUG" )]
		private void debugMessageBox( int delay, string message, Exception e )
		{
		}
	}

}
