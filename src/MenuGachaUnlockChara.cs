/*
 * Frames a character model for display. Once a transform named "Waist" is found anywhere under the
 * model, the camera root and background are moved to its x and y while keeping their own z. Every
 * frame the script also turns a camera-relative offset into a light direction and writes it to the
 * model's first SkinnedMeshRenderer material as _LitDir.
 */
using UnityEngine;

/// <summary>
/// ガチャアンロックキャラを表すコンポーネント
/// </summary>
public class MenuGachaUnlockChara : MonoBehaviour {
	/// <summary>
	/// モデルの背景オブジェクトのトランスフォーム
	/// </summary>
	[SerializeField] private Transform m_background;

	/// <summary>
	/// モデルのトランスフォーム
	/// </summary>
	[SerializeField] private Transform m_model;

	/// <summary>
	/// モデルの腰のトランスフォーム
	/// </summary>
	private Transform m_waist;

	/// <summary>
	/// カメラの親となるオブジェクトのトランスフォーム
	/// </summary>
	[SerializeField] private Transform m_camera_root;

	/// <summary>
	/// カメラのトランスフォーム
	/// </summary>
	[SerializeField] private Transform m_camera;

	/// <summary>
	/// ライトのオフセット
	/// </summary>
	[SerializeField] private Vector3 m_light_offset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The search repeats each frame until Waist exists, so a model whose hierarchy appears
		// later is still found. The centering then happens only once.
		if (m_waist == null) {
			m_waist = findChildByName (m_model, "Waist");
			if (m_waist == null) {
				return;
			}
			m_camera_root.transform.position = new Vector3 (m_waist.transform.position.x, m_waist.transform.position.y, m_camera_root.transform.position.z);
			m_background.transform.position = new Vector3 (m_waist.transform.position.x, m_waist.transform.position.y, m_background.transform.position.z);
		}

		// The offset is rotated into camera orientation and then subtracted from the camera's
		// forward vector; the result is normalized before it is set.
		var light_offset = m_camera.transform.rotation * m_light_offset;
		var renderer_ = m_model.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		light_offset = m_camera.transform.forward - light_offset;
		if (renderer_ != null) {
			renderer_.material.SetVector("_LitDir", light_offset.normalized);
		}
	}

	/// <summary>
	/// 名前から子供のトランスフォームを検索する
	/// </summary>
	/// <returns>発見した子供のトランスフォーム。見つからない場合はnull。</returns>
	private static Transform findChildByName(Transform node, string name) {
		// Depth-first search: the node itself is checked first, then each child in index order
		// along with its whole subtree, and the first match is returned.
		if (node.gameObject.name == name) {
			return node;
		}

		for (int i = 0; i < node.childCount; i++) {
			var child = node.GetChild(i);
			if (child.gameObject.name == name) {
				return child;
			}

			var found_child = findChildByName(child, name);
			if (found_child != null) {
				return found_child;
			}
		}
		return null;
	}
}
