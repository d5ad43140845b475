using UnityEngine;

/// <summary>
/// ガチャリストを持つクラス
/// </summary>
public class MenuGachaItemList : MonoBehaviour
{
	/// <summary>
	/// メインリスト
	/// </summary>
	public int[] m_main_item;

	/// <summary>
	/// サブリスト
	/// </summary>
	public int[] m_sub_item;
}
