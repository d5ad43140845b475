using UnityEngine;
using System;
using UnityEngine.Events;

using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Json;

using Boomlagoon.JSON;

using Debug = UnityEngine.Debug;

namespace Dalmeria.Arrow.Utility.Network
{
	/// <summary>
	/// HTTPConnectionクラス
	/// 通信を保有しているクラス
	/// </summary>
	public class HTTPConnection
	{
        #region 
		[SerializeField]
		protected string m_command;
		
		[SerializeField]
		protected ApiArrowInterface m_send;

		[SerializeField]
		protected int m_result;

        [SerializeField]
		protected ApiArrowHeaderReceive.JSONData m_header;

		[SerializeField]
		protected JSONObject m_responce_json;

		[SerializeField]
		protected ApiArrowInterface m_responce;

		[SerializeField]
		protected HTTPManager.State m_state;

		/// <summary>
		/// コールバックUnityEvent
		/// </summary>
		[Serializable]
		public class OnCompleteEvent : UnityEvent<HTTPConnection> { }
		
		/// <summary>
		/// コールバック
		/// </summary>
		[SerializeField]
		protected OnCompleteEvent m_on_complete = new OnCompleteEvent();
		
		/// <summary>
		/// コールバック
		/// </summary>
		[SerializeField]
		protected OnCompleteEvent m_on_success = new OnCompleteEvent();
		
		/// <summary>
		/// コールバック
		/// </summary>
		[SerializeField]
		protected OnCompleteEvent m_on_error = new OnCompleteEvent();

        public enum ResponseMessageType
        {
            NULL,
            INFORMATION,
            ERROR,
        }

		/// <summary>
		/// 割り込みエラーデータ
		/// </summary>
		public class InterruptErrorData
		{
			public int Result;
            public ResponseMessageType MessageType;
			public string Message;
			
			public InterruptErrorData(int Result, ResponseMessageType MessageType, string Message)
			{
				this.Result = Result;
                this.MessageType = MessageType;
				this.Message = Message;
			}
			public InterruptErrorData(int Result) : this(Result, ResponseMessageType.NULL, string.Empty)
			{
			}

			public InterruptErrorData():this(0, ResponseMessageType.NULL, string.Empty)
			{
			}
			/// <summary>
			/// 処理止める
			/// </summary>
			public void Success()
			{
				Result = 0;
                MessageType = ResponseMessageType.NULL;
				Message = string.Empty;
			}
		}

		/// <summary>
		/// 割り込みエラー時用ハンドルUnityEvent
		/// </summary>
		[Serializable]
		public class OnInterruptErrorEvent : UnityEvent<HTTPConnection, InterruptErrorData> {}

		/// <summary>
		/// 割り込みエラー時用ハンドル
		/// </summary>
		[SerializeField]
		protected OnInterruptErrorEvent m_on_interrupt_error;

		/// <summary>
		/// JSONBufferdObject用のコールバック
		/// </summary>
		[SerializeField]
		protected UnityAction<JSONBufferedObject> m_json_buffered_callback;
		
		#endregion 
		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected HTTPConnection()
		{
		}


        #region public関数
		/// <summary>
		/// 送り先
		/// </summary>
		public string Command
		{
			get{ return m_command; }
		}
		/// <summary>
		/// 送るクラス情報
		/// </summary>
		public ApiArrowInterface Send
		{
			get { return m_send; }
		}

		/// <summary>
		/// 準備中
		/// </summary>
		public bool IsReady
		{
			get{ return HTTPManager.State.WAIT == m_state; }
		}
		/// <summary>
		/// 通信中
		/// </summary>
		public bool IsConnection
		{
			get{ return HTTPManager.State.CONNECT == m_state; }
		}
		public bool IsComplete
		{
			get{ return IsSuccess || IsError; }
		}
		/// <summary>
		/// 成功
		/// </summary>
		public bool IsSuccess
		{
			get{ return HTTPManager.State.COMPLETE == m_state; }
		}
		/// <summary>
		/// 失敗
		/// </summary>
		public bool IsError
		{
			get{ return HTTPManager.State.ERROR == m_state; }
		}
		/// <summary>
		/// 通信結果
		/// </summary>
		public long Result
		{
            get
            {
                return m_header != null ? m_header.result : m_result;
            }
		}
		
		/// <summary>
		/// 通信結果情報
		/// </summary>
		public ApiArrowHeaderReceive.JSONData Header
		{
			get{ return m_header; }
		}

		/// <summary>
		/// 通信結果JSON
		/// </summary>
		public JSONObject ResponceJson
		{
			get{ return m_responce_json; }
		}
		
		/// <summary>
		/// 通信結果クラス
		/// </summary>
		public ApiArrowInterface Responce
		{
			get{ return m_responce; }
		}

		/// <summary>
		/// 完了時コールバック
		/// </summary>
		public OnCompleteEvent OnComplete
		{
			get { return m_on_complete; }
			set { m_on_complete = value; }
		}

		/// <summary>
		/// 成功時コールバック
		/// </summary>
		public OnCompleteEvent OnSuccess
		{
			get { return m_on_success; }
			set { m_on_success = value; }
		}

		/// <summary>
		/// 失敗時コールバック
		/// </summary>
		public OnCompleteEvent OnError
		{
			get { return m_on_error; }
			set { m_on_error = value; }
		}
		
		/// <summary>
		/// 割り込みエラー時用ハンドル
		/// </summary>
		public OnInterruptErrorEvent OnInterruptError
		{
			get
			{
				if(m_on_interrupt_error == null)
				{
					m_on_interrupt_error = new OnInterruptErrorEvent();
				}
				return m_on_interrupt_error;
			}
			set { m_on_interrupt_error = value; }
		}

		/// <summary>
		/// JSONBufferedObject用のコールバック
		/// </summary>
		public UnityAction<JSONBufferedObject> OnJSONBufferedObjectCallback
		{
			get { return m_json_buffered_callback; }
			set { m_json_buffered_callback = value; }
		}
		

		/// <summary>
		/// リクエストを開始(data送信あり)
		/// </summary>
		/// <param name="command">コマンド</param>
		/// <param name="send">送信</param>
		/// <param name="response">受信先クラス</param>
		public static HTTPConnection Run(string command, ApiArrowInterface send = null, ApiArrowInterface response = null)
		{
			return HTTPManager.Run(command, send, response);
		}

		/// <summary>
		/// リクエストを開始(data送信あり)
		/// </summary>
		/// <param name="command"></param>
		/// <param name="send"></param>
		/// <returns></returns>
		public static HTTPConnection Run(string command, JSONObject send)
		{
			return HTTPManager.Run(command, send);
		}

		/// <summary>
		/// モック情報
		/// 検証用
		/// </summary>
		public enum MockModeType
		{
			NONE,
			/// <summary>
			/// フォルダに置いとくと返送されるモード
			/// </summary>
			DUMMY_FILE_DOWNLOAD,

            /// <summary>
            /// FileMocks/DummyAssets にいれておく type assets_name
            /// </summary>
            DUMMY_RECEIVE_ASSETS,
		}

		/// <summary>
		/// モックモードオプション
		/// </summary>
		/// <param name="mock_mode"></param>
        [System.Diagnostics.Conditional("UNITY_DEBUG")]
		public void SetMockMode(MockModeType mock_mode)
		{
			#if UNITY_DEBUG
			HTTPManager.MockMode = mock_mode;
			#endif
		}
		
		#endregion
	}
}
