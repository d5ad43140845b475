/*
 * Shows a 3D unit model in a menu through its own camera, with a mask camera and four movable clip
 * objects bounding the visible area. Instantiate loads the prefab from Resources and parents it.
 * StartChrLoad clears the previous model and starts loading a new one. Update then polls every
 * frame: it rebuilds the camera projection, and once the loading character reports that it is
 * initialized, it makes that character current, applies the stored yaw and calls OnLoadFinish.
 * Destroying the object fires OnFinished.
 */
using System;
using Dalmeria.Arrow.Battle;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Common
{
	public class MenuCommonModelChr : MonoBehaviour
	{
		private const String PREFAB_PATH = "Menu/Common/Prefabs/ModelCharDisplay";
		[SerializeField] private Arg m_arg;
		[SerializeField] private GameObject m_camera_go;
		[SerializeField] private GameObject m_mask_camera_go;
		[SerializeField] private GameObject m_model_root_go;
		[SerializeField] private GameObject m_clip_l_go;
		[SerializeField] private GameObject m_clip_r_go;
		[SerializeField] private GameObject m_clip_t_go;
		[SerializeField] private GameObject m_clip_b_go;
		/// <summary>
		/// Holds the character while it loads. chrLoadProc moves it into m_battle_chr_ui_scr and
		/// clears it, so at most one of the two is set at a time.
		/// </summary>
		private BattleCharacterUI m_battle_chr_ui_scr_loading;
		private BattleCharacterUI m_battle_chr_ui_scr;
		/// <summary>
		/// Yaw and horizontal projection offset passed to StartChrLoad; chrLoadProc and cameraProc
		/// apply them later.
		/// </summary>
		private Single m_chr_ang_y;
		private Single m_camera_ofs_x;

		public Transform Parent { get { return this.m_arg.Parent; } }
		/// <summary>
		/// Null until a model has finished loading.
		/// </summary>
		public BattleCharacterUI BattleCharacterUI { get { return this.m_battle_chr_ui_scr; } }
		public OnFinishedEvent OnFinished
		{
			get { return this.m_arg.OnFinished; }
			set { this.m_arg.OnFinished = value; }
		}

		private void setArg( Arg arg )
		{
			m_arg = arg;
		}

		private void setup()
		{
			if( null != Parent )
			{
				this.transform.SetParent( Parent, false );
			}
		}

		private void cameraProc()
		{
			// The matrix is reset every frame before scaling; without the reset, [1,1] would be
			// read back already scaled and would grow each frame.
			m_camera_go.camera.ResetProjectionMatrix();

			float aspect = (float)Screen.height / Screen.width;
			Matrix4x4 projection_matrix = m_camera_go.camera.projectionMatrix;
			float ofs_x = m_camera_ofs_x;
			float ofs_y = 0;
			float scl_x = 1;
			// At 1920x1080 the aspect is 0.5625, so scl_y is about 1.778: the horizontal term
			// takes the original vertical scale, and the vertical term is multiplied by width over
			// height.
			float scl_y = scl_x * (1.0f / aspect);
			float scl = projection_matrix[1, 1];
			projection_matrix[0, 0] = scl * scl_x;
			projection_matrix[1, 1] = scl * scl_y;
			// Column 2 shifts the projected image sideways and vertically; only the horizontal
			// offset from StartChrLoad is non-zero.
			projection_matrix[0, 2] = ofs_x;
			projection_matrix[1, 2] = ofs_y;
			m_camera_go.camera.projectionMatrix = projection_matrix;
		}

		private void chrLoadProc()
		{
			// Polled every Update; clearing the loading reference makes OnLoadFinish fire once per
			// load.
			if( null != m_battle_chr_ui_scr_loading && m_battle_chr_ui_scr_loading.IsInitialized() )
			{
				m_battle_chr_ui_scr = m_battle_chr_ui_scr_loading;
				m_battle_chr_ui_scr_loading = null;
				m_battle_chr_ui_scr.gameObject.transform.localPosition = Vector3.zero;
				// The model's local position is zeroed and its yaw applied only here, after
				// loading has finished.
				m_battle_chr_ui_scr.transform.localEulerAngles = new Vector3( 0, m_chr_ang_y, 0 );
				this.m_arg.OnLoadFinish.Invoke( this );
			}
		}

		public static MenuCommonModelChr Instantiate( Arg arg )
		{
			MenuCommonModelChr result = ( (GameObject)GameObject.Instantiate( Resources.Load( PREFAB_PATH ) ) ).GetComponent<MenuCommonModelChr>();
			result.setArg( arg );
			result.setup();
			return result;
		}

		public static void Destroy( MenuCommonModelChr arg )
		{
			GameObject.Destroy( arg.gameObject );
		}

		#region Unity lifecycle.
		public void Awake()
		{
		}

		public void Update()
		{
			this.cameraProc();
			this.chrLoadProc();
		}

		public void OnDestroy()
		{
			this.OnFinished.Invoke();
		}

		public void OnClose()
		{
			MenuCommonModelChr.Destroy( this );
		}

		#endregion

		public void StartChrLoad( Int32 unitId, Single chrAngY, Vector3 cameraPos, Int32 cameraDepth, Single cameraOfsX )
		{
			// Only the first child of the model root is destroyed, and Unity defers that destroy
			// to the end of the frame.
			if( m_model_root_go.transform.childCount != 0 )
			{
				GameObject.Destroy( m_model_root_go.transform.GetChild( 0 ).gameObject );
			}
			m_battle_chr_ui_scr_loading = m_battle_chr_ui_scr = null;
			// A negative unit id only clears the current model; nothing is loaded and the cameras
			// are not moved.
			if( unitId < 0 )
			{
				return;
			}
			m_battle_chr_ui_scr_loading = Dalmeria.Arrow.Battle.BattleCharacterUI.CreateMenuCharacter( unitId, m_model_root_go );
			m_battle_chr_ui_scr_loading.StartPreload();
			m_chr_ang_y = chrAngY;
			m_camera_go.camera.transform.position = cameraPos;
			m_camera_go.camera.depth = cameraDepth;
			// The mask camera sits one depth below the model camera, so it renders first.
			m_mask_camera_go.camera.depth = cameraDepth - 1;
			m_camera_ofs_x = cameraOfsX;
		}

		public void SetClipRect( Single l, Single r, Single t, Single b )
		{
			// Each clip object moves along one axis only and keeps its other coordinates.
			Vector3 pos_l = new Vector3( l, m_clip_l_go.transform.localPosition.y, m_clip_l_go.transform.localPosition.z );
			Vector3 pos_r = new Vector3( r, m_clip_r_go.transform.localPosition.y, m_clip_r_go.transform.localPosition.z );
			Vector3 pos_t = new Vector3( m_clip_t_go.transform.localPosition.x, t, m_clip_t_go.transform.localPosition.z );
			Vector3 pos_b = new Vector3( m_clip_b_go.transform.localPosition.x, b, m_clip_b_go.transform.localPosition.z );
			m_clip_l_go.transform.localPosition = pos_l;
			m_clip_r_go.transform.localPosition = pos_r;
			m_clip_t_go.transform.localPosition = pos_t;
			m_clip_b_go.transform.localPosition = pos_b;
		}

		public void UnsetClipRect()
		{
			// Pushes the four clip objects out to 1200 local units on each side.
			this.SetClipRect( -1200, 1200, 1200, -1200 );
		}

		#region Data class.

		[Serializable]
		public class Arg
		{
			/// <summary>
			/// The field initializer has already created OnLoadFinish when this body runs, so the
			/// callback can be added here.
			/// </summary>
			public Arg( Transform parent, UnityAction<MenuCommonModelChr> callbackLoadFinish )
			{
				Parent = parent;
				OnLoadFinish.AddListener( callbackLoadFinish );
			}

			[SerializeField] private Transform m_parent;

			public Transform Parent { get { return m_parent; } private set { m_parent = value; } }
			[SerializeField] private OnLoadFinishEvent m_on_load_finish = new OnLoadFinishEvent();

			public OnLoadFinishEvent OnLoadFinish { get { return m_on_load_finish; } set { m_on_load_finish = value; } }
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			public Arg AddOnFinished( UnityAction call )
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
		[Serializable]
		public class OnLoadFinishEvent : UnityEngine.Events.UnityEvent<MenuCommonModelChr>
		{

		}
		#endregion
	}
}
