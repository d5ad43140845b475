using UnityEngine;

using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// Holds references to the home screen's 3D background: camera, model, animations, corner and
	/// centre transforms, and fire transforms. It has no behaviour of its own, so every property
	/// only reads or replaces the serialized field.
	/// </summary>
	public class MenuHome3d : MonoBehaviour
	{
		/// <summary>
		/// Canvas.
		/// </summary>
		[SerializeField]
		public Canvas m_canvas = default( Canvas );

		/// <summary>
		/// Canvas.
		/// </summary>
		public Canvas Canvas
		{
			// Returns the field set in the inspector, or null when nothing was assigned.
			get { return this.m_canvas; }
			set { this.m_canvas = value; }
		}

		/// <summary>
		/// Camera.
		/// </summary>
		[SerializeField]
		private Camera m_bg_camera = default( Camera );

		/// <summary>
		/// Camera.
		/// </summary>
		public Camera BgCamera
		{
			// The field is private but serialized, so a value set here is not saved with the scene
			// unless it is also set in the inspector.
			get { return this.m_bg_camera; }
			set { this.m_bg_camera = value; }
		}

		/// <summary>
		/// 背景・親.
		/// </summary>
		[SerializeField]
		private RectTransform m_bg_parent = null;

		/// <summary>
		/// 背景・親.
		/// </summary>
		public RectTransform BgParent
		{
			get { return this.m_bg_parent; }
			set { this.m_bg_parent = value; }
		}

		/// <summary>
		/// 背景・アニメーション.
		/// </summary>
		[SerializeField]
		private Animation m_bg_animation = null;

		/// <summary>
		/// 背景・アニメーション.
		/// </summary>
		public Animation BgAnimation
		{
			get { return this.m_bg_animation; }
			set { this.m_bg_animation = value; }
		}

		/// <summary>
		/// 3Dモデル.
		/// </summary>
		[SerializeField]
		private GameObject m_model = null;

		/// <summary>
		/// 3Dモデル.
		/// </summary>
		public GameObject Model
		{
			get { return this.m_model; }
			set { this.m_model = value; }
		}

		/// <summary>
		/// 3Dモデル・アニメーション.
		/// </summary>
		[SerializeField]
		private Animation m_model_animation = null;

		/// <summary>
		/// 3Dモデル・アニメーション.
		/// </summary>
		public Animation ModelAnimation
		{
			get { return this.m_model_animation; }
			set { this.m_model_animation = value; }
		}

		/// <summary>
		/// 3Dモデル・中心座標.
		/// </summary>
		[SerializeField]
		private Transform m_model_center = null;

		/// <summary>
		/// 3Dモデル・中心座標.
		/// </summary>
		public Transform ModelCenter
		{
			// The centre, front corner and back corner are Transforms, so their positions follow
			// the model whenever it moves.
			get { return this.m_model_center; }
			set { this.m_model_center = value; }
		}

		/// <summary>
		/// 3Dモデル・フロントコーナー.
		/// </summary>
		[SerializeField]
		private Transform m_model_front_corner = null;

		/// <summary>
		/// 3Dモデル・フロントコーナー.
		/// </summary>
		public Transform ModelFrontCorner
		{
			get { return this.m_model_front_corner; }
			set { this.m_model_front_corner = value; }
		}

		/// <summary>
		/// 3Dモデル・バックコーナー.
		/// </summary>
		[SerializeField]
		private Transform m_model_back_corner = null;

		/// <summary>
		/// 3Dモデル・バックコーナー.
		/// </summary>
		public Transform ModelBackCorner
		{
			get { return this.m_model_back_corner; }
			set { this.m_model_back_corner = value; }
		}

		/// <summary>
		/// 3Dモデル・炎.
		/// </summary>
		[SerializeField]
		private Transform[] m_model_fires = null;

		/// <summary>
		/// 3Dモデル・炎.
		/// </summary>
		public Transform[] ModelFires
		{
			// May be null or empty when no fires are assigned, so callers that loop over it must
			// check first.
			get { return this.m_model_fires; }
			set { this.m_model_fires = value; }
		}

		/// <summary>
		/// 3Dモデル・回転終了から炎が完全に消えるまでの秒数.
		/// </summary>
		[SerializeField]
		private float m_model_u_turn_second = default( float );

		/// <summary>
		/// 3Dモデル・回転終了から炎が完全に消えるまでの秒数.
		/// </summary>
		public float ModelUTurnSecond
		{
			// A time in seconds: how long after the turn ends the fire takes to fully fade out.
			get { return this.m_model_u_turn_second; }
			set { this.m_model_u_turn_second = value; }
		}
	}
}
