using UnityEngine;

/// <summary>
/// 縦、横FOV変換コンポーネント
/// v=vertical
/// h=horizontal
/// </summary>
public class fovConverter : MonoBehaviour {

		Camera _camera;

		/// <summary>
		/// This expects a Camera on this object or one of its children; LateUpdate uses it every
		/// frame.
		/// </summary>
		void Awake()
		{
				_camera = GetComponentInChildren<Camera>();
		}

		bool latch;
		Quaternion latchRotation;
		Vector3 latchPosition;

		void Update()
		{
				// The pose is captured at the frame scale.x turns negative, and then LateUpdate
				// holds it until scale.x becomes positive again. Scale exactly 0 keeps the current
				// state.
				if (!latch)
				{
						if (transform.localScale.x < 0)
						{
								latch = true;
								latchRotation = transform.localRotation;
								latchPosition = transform.localPosition;
						}
				}

				if (latch)
				{
						if (transform.localScale.x > 0)
						{
								latch = false;
						}
				}

		}

		void LateUpdate()
		{
				// The z scale is read as a horizontal FOV in degrees, which is the value animated
				// here, and it is converted to the camera's vertical FOV each frame.
				_camera.fieldOfView = ConvH2VFieldOfView(transform.localScale.z);
				if (latch)
				{
						transform.localRotation = latchRotation;
						transform.localPosition = latchPosition;

				}
		}


		/// <summary>
		/// 横基準でfovを算出
		/// FOVを代入したいカメラのAspectからfovを割り出す。
		/// 引数は、プレイヤー取得カメラのfovを指定。
		/// </summary>
		/// <returns>The V2H field of view.</returns>
		/// <param name="vertical">Vertical.</param>
		public static float ConvV2HFieldOfView(float vertical)
		{
				return convFieldOfView(vertical, Screen.height, Screen.width);
		}

		/// <summary>
		/// 縦基準でfovを算出
		/// </summary>
		/// <returns>The H2V field of view.</returns>
		/// <param name="horizontal">Horizontal.</param>
		public static float ConvH2VFieldOfView(float horizontal)
		{
				return convFieldOfView(horizontal, Screen.width, Screen.height);
		}

		/// <summary>
		/// The result is 2·atan((b/2)/((a/2)/tan(f/2))). With f=90 on a 1920x1080 screen, the
		/// vertical FOV is about 58.7. An f of 0 divides by zero.
		/// </summary>
		static float convFieldOfView(float field_of_view, float size_a, float size_b)
		{
		float aspect	= field_of_view / 2;
				// 半視角から導く等辺と底辺を求める（この時点では誓願はおかしくなっている）
				// なぜなら、長方形の高さと幅は違うので同じ数値を当ててはいけないからだ。
				// cosの値は一辺の長さ。それをaspectの半分で割る。割ることによってsize_aの客視角を導く
				// size_aの半分の長さによる値となる。つまり、返還させたい視覚は計算できるが、変換したくない視角も
				// 同時に算出されている。変換したくない視角を0にだせば誓願に近くなる。
				// なぜなら必要なのは、半視角ではなく全視角だからだ。
		
		float base_length = Mathf.Sin((90 - aspect) * Mathf.Deg2Rad) * ((size_a / 2) / Mathf.Sin(aspect * Mathf.Deg2Rad));
		// system.atan2は(横/縦)で算出するので、高さの部分を考慮する場合は垂直部分だけ
		// ｎ倍して長くする。換算したいFoVは、返還したいのでbase_lengthが変換したいFoVとなる。
				// 次に、三角形の辺が算出できているので、求めたい(求める領域は同じアスペクトではない)
		// アスペクトを換算するため、新しい長さの辺同士で除算してやればよい。
		// そしてAtan2でアスペクトを求める。
		float aspect_a = Mathf.Atan2(size_b / 2, base_length) * 2 * Mathf.Rad2Deg;

		// 円錐の一辺の長さ  f(aspect)/2 (底辺の長さ)  sin((90-f(aspect))* deg2rad)/cos((90 - f(aspect)* deg2rad)
		
		return aspect_a;

		}

}
