/*
 * Holds one deferred callback, either a SendMessage call by method name on a GameObject or a plain
 * delegate, and runs it on Execute. The setters keep only one kind set at a time, and Execute logs
 * which kind ran or that none was set.
 */
using System;
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class CallbackHelper
	{
		public delegate void Func();
		private Func m_func;
		private GameObject m_target;
		private string m_method;

		public CallbackHelper()
		{
			this.SetTarget(null, string.Empty);
		}
		public CallbackHelper(Func func)
		{
			this.SetFunc(func);
		}
		public CallbackHelper(GameObject target, string method)
		{
			this.SetTarget(target, method);
		}

		public void SetFunc(Func func)
		{
			m_target = null;
			m_method = string.Empty;
			m_func = func;
		}
		public void SetTarget(GameObject target, string method)
		{
			m_target = target;
			m_method = method;
			m_func = null;
		}
		public void Execute(bool is_clear = false)
		{
			// A target with a non-empty method name wins over a delegate. DontRequireReceiver
			// keeps SendMessage from raising an error when no component on the target has that
			// method.
			if (m_target != null && !string.IsNullOrEmpty(m_method)) {
				DebugLog.System(
				 "Callback: target<" + m_target.name + "> method<" + m_method + ">",
				 DebugLog.Level.INFO);
				m_target.SendMessage(m_method, SendMessageOptions.DontRequireReceiver);

			} else if (m_func != null) {
				DebugLog.System(
				"Callback: Func<" + m_func + ">",
				DebugLog.Level.INFO);
				m_func();
			} else {
				DebugLog.System(
				"No Callback>",
				DebugLog.Level.INFO);
			}
			// Clearing happens after the call, so a callback that sets a new callback on this same
			// helper has it wiped when is_clear is true.
			if (is_clear) {
				m_target = null;
				m_method = string.Empty;
				m_func = null;
			}
		}
	}
}
