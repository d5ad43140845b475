/*
 * Tracks which registered window is frontmost in the Transform hierarchy and fires OnFront or
 * OnBack when that changes. All monitors share one static list. Non-base windows join it in Start,
 * and base windows join it only when OnOpenEnd is called. A monitor leaves the list in OnCloseEnd
 * (base windows) or OnDestroy. Every join, leave or sibling-index change calls ListRefresh. It
 * rebuilds each root-to-self trace, sorts the list so the frontmost window comes first, and then
 * updates each window's IsTop flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Common
{
	public class WindowHierarchyMonitor : MonoBehaviour
	{
		[System.Serializable]
		public class OnFrontEvent : UnityEvent
		{
		}
		[System.Serializable]
		public class OnBackEvent : UnityEvent
		{
		}

		public OnFrontEvent OnFront {
			get {
				return m_on_front;
			}
			set {
				m_on_front = value;
			}
		}
		public OnBackEvent OnBack {
			get {
				return m_on_back;
			}
			set {
				m_on_back = value;
			}
		}
		/// <summary>
		/// Starts true, so a window that registers and is not sorted first gets OnBack right away,
		/// and one sorted first gets no OnFront.
		/// </summary>
		private bool IsTop {
			get {
				return m_is_top;
			}
			set {
				m_is_top = value;
			}
		}


		[SerializeField]
		private OnFrontEvent m_on_front = new OnFrontEvent();
		[SerializeField]
		private OnBackEvent m_on_back = new OnBackEvent();
		[SerializeField]
		private bool m_is_base_window = true;

		private List<Transform> m_trace;
		/// <summary>
		/// Sibling index of this transform at the last RefreshTrace; Update compares against it to
		/// notice reordering.
		/// </summary>
		private int m_last_sibling_index = -1;
		private bool m_is_monitoring = false;
		private bool m_is_top = true;

		private static List<WindowHierarchyMonitor> s_monitor_list = null;
		private static List<WindowHierarchyMonitor> GetListInstance()
		{
			if (s_monitor_list == null) {
				s_monitor_list = new List<WindowHierarchyMonitor>();
			}
			return s_monitor_list;
		}
		private static void ListRefresh()
		{
			var list = GetListInstance();
			foreach (var monitor in list) {
				monitor.RefreshTrace();
			}
			// Walks both traces from the root down. At the first level where they differ, the
			// larger sibling index sorts first, because it is drawn later and so appears in front.
			// If one trace runs out first, the deeper window sorts first. Example: siblings with
			// indices 2 and 5 give 2 - 5 = -3 for left = 5, which puts index 5 ahead.
			list.Sort((WindowHierarchyMonitor left, WindowHierarchyMonitor right) => {
				int depth = 0;
				while (true) {
					var left_tracer = (depth < left.m_trace.Count) ?
						left.m_trace[depth] : null;
					var right_tracer = (depth < right.m_trace.Count) ?
						right.m_trace[depth] : null;

					if (left_tracer == null && right_tracer != null) {
						return 1;
					} else if (left_tracer != null && right_tracer == null) {
						return -1;
					} else if (left_tracer == null && right_tracer == null) {
						return 0;
					}

					int ret = right_tracer.GetSiblingIndex() - left_tracer.GetSiblingIndex();
					if (ret != 0) {
						return ret;
					}

					++depth;
				}
			});

			// Only index 0 is top. Events fire only on a change of state, so repeated refreshes
			// with the same order fire nothing.
			for (int i = 0; i < list.Count; ++i) {
				if (i == 0) {
					if (!list[i].IsTop) {
						list[i].OnFront.Invoke();
					}
					list[i].IsTop = true;
				} else {
					if (list[i].IsTop) {
						list[i].OnBack.Invoke();
					}
					list[i].IsTop = false;
				}
			}
		}

		private void Start()
		{
			if (m_is_base_window == true) {
				return;
			}

			// Guards against adding this monitor to the shared list twice.
			if (m_is_monitoring) {
				return;
			}

			m_is_monitoring = true;
			var list = GetListInstance();
			list.Add(this);
			ListRefresh();
		}
		private void Update()
		{
			if (!m_is_monitoring) {
				return;
			}

			//親子関係チェック
			if (m_trace == null) {
				// Any monitor that sees a change refreshes all of them, because one window's move
				// can change which other window is on top.
				ListRefresh();
			} else if (m_trace.Count == 0) {
				ListRefresh();
			} else if ((m_trace.Last().parent != transform.parent) ||
				(transform.GetSiblingIndex() != m_last_sibling_index)) {
				ListRefresh();
			}
		}
		private void OnDestroy()
		{
			if (!m_is_monitoring) {
				return;
			}

			// Clearing the flag before Remove keeps a later OnCloseEnd from removing it again; the
			// refresh then promotes the next window to top.
			m_is_monitoring = false;
			var list = GetListInstance();
			list.Remove(this);
			ListRefresh();
		}

		#region 外部からコントロールされる場合のメソッド
		/// <summary>開く表現終了時に呼ばれる</summary>
		public void OnOpenEnd()
		{
			if (m_is_base_window == false) {
				return;
			}

			if (m_is_monitoring) {
				return;
			}

			m_is_monitoring = true;
			var list = GetListInstance();
			list.Add(this);
			ListRefresh();
		}
		/// <summary>閉じる表現終了時に呼ばれる</summary>
		public void OnCloseEnd()
		{
			if (m_is_base_window == false) {
				return;
			}

			if (!m_is_monitoring) {
				return;
			}

			m_is_monitoring = false;
			var list = GetListInstance();
			list.Remove(this);
			ListRefresh();
		}
		#endregion


		// 親子関係のリストの一番浅いものから深いものの順に並んでいるリストを作る
		private void RefreshTrace()
		{
			if (m_trace == null) {
				m_trace = new List<Transform>();
			}

			m_trace.Clear();

			Transform tracer = transform;
			while (tracer) {
				m_trace.Add(tracer);
				tracer = tracer.parent;
			}

			m_trace.Reverse();
			m_last_sibling_index = transform.GetSiblingIndex();
		}
	}
}
