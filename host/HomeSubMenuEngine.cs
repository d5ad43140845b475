// The engine's part of a Home sub-menu, which Unity does from the sub-menu's animator controller: the open
// clip raises its onOpenEnd event at its end, and the Exit flag moves the animator to the close clip, which
// raises onCloseEnd at its end. The Animator stand-in plays a state through at once, so each event comes on
// the next frame, sent to the animator's object as Unity sends clip events. No game rule lives here.
using UnityEngine;

namespace Arrow.Host
{
	public class HomeSubMenuEngine : MonoBehaviour
	{
		private bool m_opened = false;
		private bool m_closed = false;

		private void Update()
		{
			Animator animator = GetComponent<Animator>();
			if (!m_opened)
			{
				m_opened = true;
				gameObject.SendMessage("onOpenEnd");
			}
			else if (!m_closed && animator != null && animator.GetBool("Exit"))
			{
				m_closed = true;
				gameObject.SendMessage("onCloseEnd");
			}
		}
	}
}
