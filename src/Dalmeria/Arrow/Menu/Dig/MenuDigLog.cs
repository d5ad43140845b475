/*
 * Lists the dig log. Instansiate loads the prefab, places it under Middle and starts initialize.
 * initialize yields RequestCaveLog, stores the reply when the request succeeds, then adds one
 * MenuDigLogInformation per log entry and passes each entry and the manager to it. A failed
 * request only writes a debug message and leaves the list empty.
 */
using System.Collections;
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Dig
{
	/// <summary>
	/// 発掘の記録: cave/log の一覧を MenuDigLogInformation で並べる.
	/// </summary>
	public class MenuDigLog : MonoBehaviour
	{
		public const string prefab_path = "Menu/Dig/Prefabs/DigLog";

		/// <summary>記録を並べる親</summary>
		[SerializeField] private Transform m_parent_obj;

		private ApiArrowCaveLogReceive.JSONData m_log;

		public static MenuDigLog Instansiate(MenuDigBaseManger manager)
		{
			GameObject go = Instantiate(Resources.Load(prefab_path)) as GameObject;
			MenuDigLog script = go.GetComponent<MenuDigLog>();
			GameObject main = ResidentUI2D.GetMainGameObject();
			if (main != null)
			{
				script.GetComponent<RectTransform>().SetParent(main.transform.FindChild("Middle"), false);
			}
			script.StartCoroutine(script.initialize(manager));
			return script;
		}

		private IEnumerator initialize(MenuDigBaseManger manager)
		{
			// The callback runs before the code after this yield, so m_log is already set below if
			// the request succeeded.
			yield return manager.RequestCaveLog((bool success, ApiArrowCaveLogReceive.JSONData received) =>
			{
				if (!success)
				{
					DebugLog.Use9528("NetWorkError", DebugLog.Level.INFO);
					return;
				}
				m_log = received;
			});
			// Covers both a failed request (m_log stays null) and a reply without logs.
			if (m_log == null || m_log.logs == null)
			{
				yield break;
			}
			for (int i = 0; i < m_log.logs.Count; ++i)
			{
				MenuDigLogInformation info = MenuDigLogInformation.Instantiate(m_parent_obj);
				info.SetLogStatus(m_log.logs[i], manager);
			}
		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			Destroy(gameObject);
		}
	}
}
