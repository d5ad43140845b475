/*
 * Polls Unity touch input each frame into an array of three per-finger records, and serves it
 * through static queries backed by a single instance. ResidentManager constructs it, calls OnAwake
 * to reset state and set s_instance, then calls OnUpdate every frame. OnUpdate refreshes the
 * finger records by fingerId, and when the gesture state is not WAIT it also classifies a pinch in
 * or out from fingers 0 and 1. SetGestureState switches the state and force-clears all finger
 * records. The static getters return false or zero until OnAwake has run.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using UnityEngine;

	public class CommonInput : IResident
	{
		// パブリック変数
		static public bool	IsInputMulti
		{ 
			set
			{
				Input.multiTouchEnabled = value;
			}

			get
			{
				return Input.multiTouchEnabled;
			}
		}
		/// <summary>
		/// Size of the finger array: touches with fingerId 3 or above are ignored, and IsInput,
		/// IsPush, IsPull and GetPosition treat an index outside 0 to 2 as no input.
		/// </summary>
		public const int INPUT_COUNT_MAX = 3;
		/// <summary>IsInput に渡すタッチの番号（DOWN: 最初のタッチが押されている）</summary>
		public static class Type
		{
			public const int DOWN = 0;
		}
		public enum GestureState
		{
			WAIT = 0,
			DETECT = 1,
		}

		public enum DigitalCrossFlick
		{
			NULL = 0,
			LEFT = 1,
			TOP = 2,
			RIGHT = 3,
			BOTTOM = 4,
		}

		public void OnAwake()
		{
			m_state = GestureState.WAIT;
			m_finger_info = new FingerInfo[INPUT_COUNT_MAX];
			m_is_pinch_in = false;
			m_is_pinch_out = false;
			m_pinch_length = 0f;
			// Turns off Unity multi-touch at start, so only one touch is reported until
			// IsInputMulti is set to true.
			IsInputMulti = false;

			// The static getters depend on this assignment and return false or zero before it.
			s_instance = this;
		}

		public void OnUpdate()
		{
			// FingerInfo is a struct, so a new array starts all-default, and any finger not
			// present this frame reads IsTouched false below.
			FingerInfo[] finger_info = new FingerInfo[m_finger_info.Length];
			for ( int i = 0; i < Input.touchCount; i++ )
			{
				var touch_info = Input.GetTouch(i);
				// fingerId is used directly as the array index.
				if ( touch_info.fingerId < finger_info.Length )
				{
					finger_info[touch_info.fingerId].TouchInputPos = touch_info.position;
				}
			}

			// The TouchInputPos setter compares against this static value, so it must be copied
			// before any position is assigned.
			FingerInfo.s_flick_in_length = this.flick_in_length;
			for ( int i = 0; i < m_finger_info.Length; i++ )
			{
				if ( finger_info[i].IsTouched )
				{
					// Assigning to the array element changes the stored struct in place, and the
					// setter measures the movement from last frame's position.
					m_finger_info[i].TouchInputPos = finger_info[i].TouchInputPos;
				}
				else
				{
					// Clear(false) sets IsPulled for one frame when the finger was touching.
					m_finger_info[i].Clear(false);
				}
			}

			if ( m_state == GestureState.WAIT )
			{
				return ;
			}

			// 各指の状態
			m_is_pinch_in = false;
			m_is_pinch_out = false;
			m_pinch_length = 0f;
			if ( m_finger_info[0].IsTouched && m_finger_info[1].IsTouched )
			{
				if ( m_finger_info[0].IsFlick || m_finger_info[1].IsFlick )
				{
					// If only one finger flicked, the other finger is taken to move opposite to
					// it; a direction is replaced by that finger's own flick only when it passed
					// the threshold.
					var dir_0 = -m_finger_info[1].GetFlickDir();
					var dir_1 = -m_finger_info[0].GetFlickDir();
					if ( m_finger_info[0].IsFlick )
					{
						dir_0 = m_finger_info[0].GetFlickDir();
						m_pinch_length += m_finger_info[0].GetFlickLength();
					}
					if ( m_finger_info[1].IsFlick )
					{
						dir_1 = m_finger_info[1].GetFlickDir();
						m_pinch_length += m_finger_info[1].GetFlickLength();
					}
					// Example: at 60 degrees the cosine is 0.5, so the directions count as opposed
					// when their dot product is below -0.5, more than 120 degrees apart.
					float threshold = Mathf.Deg2Rad * this.pinch_inout_angle;
					if ( Vector2.Dot( dir_0, dir_1 ) < -Mathf.Cos( threshold ) )
					{
						// vn points from finger 0 to finger 1; finger 0 moving toward finger 1
						// (dot >= 0) is a pinch in, otherwise a pinch out.
						var vn = m_finger_info[1].TouchInputPos-m_finger_info[0].TouchInputPos;
						vn.Normalize();
						if ( Vector2.Dot( dir_0, vn ) >= 0f )
						{
							m_is_pinch_in = true;
						}
						else
						{
							m_is_pinch_out = true;
						}
					}
				}
			}
		}
		static public bool SetGestureState( GestureState state )
		{
			if ( s_instance == null ) { return false; }
			s_instance.m_state = state;
			// A forced clear drops all touches without raising IsPulled.
			s_instance.clear();

			return true;
		}

		private void clear()
		{
			for ( int i = 0; i < m_finger_info.Length; i++ )
			{
				m_finger_info[i].Clear( true );
			}
			m_is_pinch_in = false;
			m_is_pinch_out = false;
		}

		static public bool IsInput( int index )
		{
			if ( s_instance == null ) { return false; }
			if ( index < 0 || index >= INPUT_COUNT_MAX ) { return false; }
			return s_instance.m_finger_info[index].IsTouched;
		}
		static public bool IsPush( int index )
		{
			if ( s_instance == null ) { return false; }
			if ( index < 0 || index >= INPUT_COUNT_MAX ) { return false; }
			return s_instance.m_finger_info[index].IsPushed;
		}
		static public bool IsPull( int index )
		{
			if ( s_instance == null ) { return false; }
			if ( index < 0 || index >= INPUT_COUNT_MAX ) { return false; }
			return s_instance.m_finger_info[index].IsPulled;
		}
		static public Vector2 GetPosition( int index )
		{
			if ( s_instance == null ) { return Vector2.zero; }
			if ( index < 0 || index >= INPUT_COUNT_MAX ) { return Vector2.zero; }
			return s_instance.m_finger_info[index].TouchInputPos;
		}
		static public Vector3 GetPosition3D( int index )
		{
			Vector2 pos = GetPosition( index );
			return new Vector3( pos.x, pos.y, 0f );
		}

		/// <summary>
		/// 方向ベクトルをデジタルクロスのフリック情報に変換して返します
		/// </summary>
		static public DigitalCrossFlick GetDigitalCrossFlick()
		{
			return GetDigitalCrossFlick( 0 );
		}
		static public DigitalCrossFlick GetDigitalCrossFlick( int index )
		{
			DigitalCrossFlick digital_cross_flick = DigitalCrossFlick.NULL;

			Vector2 flick_dir;
			float flick_length;

			if ( GetFlick( index, out flick_dir, out flick_length ) )
			{
				// 4方向への切り分け
				if ( FLICK_IN_CROSS_THRESHOLD <= flick_dir.x)
				{
					digital_cross_flick = DigitalCrossFlick.RIGHT;
				}
				else 
				if (flick_dir.x <= -FLICK_IN_CROSS_THRESHOLD)
				{
					digital_cross_flick = DigitalCrossFlick.LEFT;
				}
				else 
				if (FLICK_IN_CROSS_THRESHOLD <= flick_dir.y)
				{
					digital_cross_flick = DigitalCrossFlick.TOP;
				}
				else 
				if (flick_dir.y <= -FLICK_IN_CROSS_THRESHOLD)
				{
					digital_cross_flick = DigitalCrossFlick.BOTTOM;
				}
			}

			return digital_cross_flick;
		}

		#region フリックフリック方向を取得([Method])
		/// <summary>
		/// フリック方向を取得
		/// </summary>
		/// <param name="dir">フリックベクトルNormalize</param>
		/// <param name="length">フリックベクトル長さ</param>
		static public bool GetFlick( out Vector2 dir, out float length )
		{
			return GetFlick( 0, out dir, out length );
		}

		static public bool GetFlick( int index, out Vector2 dir, out float length )
		{
			// index must be between 0 and 2, because it indexes the finger array directly here.
			if ( s_instance == null || s_instance.m_finger_info[index].IsFlick == false )
			{
				dir = Vector2.zero;
				length = 0f;
				return false;
			}
			else
			{
				dir = s_instance.m_finger_info[index].GetFlickDir();
				length = s_instance.m_finger_info[index].GetFlickLength();
			}

			return true;
		}

		static public bool GetPinchIn( out float length )
		{
			if ( s_instance == null || s_instance.m_is_pinch_in == false )
			{
				length = 0f;
				return false;
			}
			else
			{
				// The sum of the flick lengths of the fingers that flicked this frame.
				length = s_instance.m_pinch_length;
			}
			return true;
		}

		static public bool GetPinchOut( out float length )
		{
			if ( s_instance == null || s_instance.m_is_pinch_out == false )
			{
				length = 0f;
				return false;
			}
			else
			{
				length = s_instance.m_pinch_length;
			}
			return true;
		}

		/// <summary>
		/// Per-finger state driven by the TouchInputPos setter and by Clear: the first assignment
		/// sets Pushed and Touched, later ones compute movement since the previous frame, and Clear
		/// ends the touch.
		/// </summary>
		private struct FingerInfo
		{
			public static float s_flick_in_length = 1.0f;

			public Vector2 TouchInputPos
			{
				get{ return touch_input_pos; }
				set{
					// Example with a threshold of 1: on the first frame IsTouched is false, so
					// IsPushed stays true and no flick is computed; on the next frame, 3 units
					// further on, IsPushed becomes false, the length is 3 and IsFlick becomes
					// true.
					IsPulled = false;
					IsPushed = true;
					if ( IsTouched )
					{
						IsPushed = false;
						Vector2 flick_input_vec = value-this.touch_input_pos;
						float flick_input_len = flick_input_vec.magnitude;
						flick_input_vec.Normalize();
						this.flick_input_vec = flick_input_vec;
						this.flick_input_len = flick_input_len;

						// The comparison is strict, so a movement exactly equal to the threshold
						// is not a flick.
						if ( flick_input_len > s_flick_in_length ) { IsFlick = true; }
						else { IsFlick = false; }
					}

					IsTouched = true;

					this.touch_input_pos = value;
				}
			}
			public bool IsTouched
			{
				get{ return is_touched; }
				private set{ is_touched = value; }
			}
			public bool IsPushed
			{
				get{ return is_pushed; }
				private set{ is_pushed = value; }
			}
			public bool IsPulled
			{
				get{ return is_pulled; }
				private set{ is_pulled = value; }
			}
			public bool IsFlick
			{
				get{ return is_flick; }
				private set{ is_flick = value; }
			}
			public void Clear( bool is_force )
			{
				IsPushed = false;
				IsPulled = false;
				// IsPulled is set only for a finger that was touching, and never on a forced
				// clear.
				if ( IsTouched && !is_force ) { IsPulled = true; }
				IsTouched = false;
				IsFlick = false;
			}

			private bool			 	is_touched				    ;
			private bool			 	is_pushed				    ;
			private bool 				is_pulled				    ;
			private Vector2				touch_input_pos			    ;
			private Vector2				flick_input_vec			    ;
			private float				flick_input_len			    ;
			private bool				is_flick				    ;

			public Vector2 GetFlickDir() { return flick_input_vec; }
			public float GetFlickLength(){ return flick_input_len; }
			public Vector2 GetFlickVector() { return flick_input_vec*flick_input_len; }
		}

		public const float	FLICK_IN_CROSS_THRESHOLD = 0.707106f; 

		static private CommonInput	s_instance = null;
		private GestureState		m_state    ;
		private FingerInfo[]		m_finger_info ;
		private bool				m_is_pinch_in;
		private bool				m_is_pinch_out;
		private float				m_pinch_length;

		/// <summary>
		/// Distance a finger must move in one frame, in touch position units, to count as a flick.
		/// </summary>
		public float flick_in_length = 1.0f;
		/// <summary>
		/// Angle tolerance, in degrees, for treating the two fingers' directions as opposed.
		/// </summary>
		public float pinch_inout_angle = 60.0f;
		#endregion
	}		
}
