/*
 * Shows one mail opened from a MailButton. Instantiate fills the fields from the mail, finds the
 * owning MailBox above the button and parents the window under the front UI layer. For an unread
 * mail it sends mailbox/read and tells the row on success. Deleting goes through the row. The
 * protect toggle sends mailbox/protectionOn or mailbox/protectionOff and then updates the matching
 * row. Receiving hands the mail to MailBox.Receive and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Mail
{
	/// <summary>
	/// One mail opened: marks it read (mailbox/read), deletes it, protects it
	/// (mailbox/protectionOn/Off) and receives its attachments.
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class MailWindow : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Mail/MailWindow";

		public class Arg
		{
			public ApiArrowMailboxGetMailReceive.JSONDataMailboxs MailData { get; private set; }
			public MailButton Button { get; private set; }

			public Arg(ApiArrowMailboxGetMailReceive.JSONDataMailboxs mail_data, MailButton button)
			{
				MailData = mail_data;
				Button = button;
			}
		}

		[SerializeField]
		private Text m_title_text;
		[SerializeField]
		private Text m_from_text;
		[SerializeField]
		private Text m_body_text;
		[SerializeField]
		private Toggle m_protect_toggle;
		/// <summary>受け取りボタン（未受取の添付があるときだけ）</summary>
		[SerializeField]
		private GameObject m_receive_button;

		/// <summary>
		/// Holds the mail object shared with the box's list, so flag changes made through the box
		/// are seen here.
		/// </summary>
		private Arg m_arg;
		/// <summary>一覧 (既読で行が作り直されるので, 行はメールから引き直す)</summary>
		private MailBox m_box;

		public ApiArrowMailboxGetMailReceive.JSONDataMailboxs MailData { get { return m_arg.MailData; } }

		public static MailWindow Instantiate(Arg arg)
		{
			var window = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MailWindow>();
			// setArg must run before requestRead, because requestRead reads MailData through
			// m_arg.
			window.setArg(arg);
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				window.transform.SetParent(parent.transform, false);
			}
			window.requestRead();
			return window;
		}

		/// <summary>
		/// 添付があるか（通貨・ソウルストーン・アイテム）
		/// </summary>
		public static bool HasAttachment(ApiArrowMailboxGetMailReceive.JSONDataMailboxs mail)
		{
			// Null parts count as nothing: a null receipt, a null soul stone or a null item list
			// adds no attachment.
			var r = mail.receipt;
			if (r == null)
			{
				return false;
			}
			// For example, a receipt with money 0 and a single item still has an attachment.
			return r.gem > 0 || r.money > 0 || r.moneyArena > 0 || r.moneyGuild > 0
				|| (r.soulStone != null && r.soulStone.num > 0)
				|| (r.items != null && r.items.Count > 0);
		}

		/// <summary>
		/// 削除ボタン
		/// </summary>
		public void OnDelete()
		{
			m_arg.Button.OnMailDelete();
			// The window closes only for unprotected mail, so a protected mail stays open after
			// the row handles the delete.
			if (MailData.protection != (int)PROTECT_FLAG.PROTECTED)
			{
				GetComponent<BaseWindow>().OnClose();
			}
		}

		/// <summary>
		/// 保護トグル
		/// </summary>
		public void OnProtect(bool protect_on)
		{
			CommonSE.PlaySelect();
			var ids = new List<long> { MailData.id };
			HTTPConnection http;
			if (protect_on)
			{
				var send = new ApiArrowMailboxProtectionOnSend.JSONData();
				send.ids = ids;
				http = HTTPConnection.Run("mailbox/protectionOn", send, new ApiArrowMailboxProtectionOnReceive.JSONData());
			}
			else
			{
				var send = new ApiArrowMailboxProtectionOffSend.JSONData();
				send.ids = ids;
				http = HTTPConnection.Run("mailbox/protectionOff", send, new ApiArrowMailboxProtectionOffReceive.JSONData());
			}
			// The row is looked up by reference to this same mail object when the reply arrives,
			// instead of using the one held since Instantiate.
			http.OnSuccess.AddListener(x => m_box.Buttons.Find(y => y.MailData == MailData).OnMailProtection(protect_on));
		}

		/// <summary>
		/// 受け取りボタン
		/// </summary>
		public void OnReceive()
		{
			// This guards against a second receipt and against mails with nothing to receive, the
			// same rule that shows the button in setArg.
			if (MailData.receipted != 0 || !HasAttachment(MailData))
			{
				return;
			}
			CommonSE.PlayOK();
			// The button is hidden at once, and the window closes without waiting for the receipt
			// reply.
			m_receive_button.SetActive(false);
			m_box.Receive(new List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> { MailData });
			GetComponent<BaseWindow>().OnClose();
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;
			// The box is found among the button's ancestors, so the button must sit inside a
			// MailBox hierarchy.
			m_box = arg.Button.GetComponentInParent<MailBox>();
			var mail = arg.MailData;
			m_title_text.text = mail.title;
			m_from_text.text = mail.from;
			m_body_text.text = mail.body;
			// The toggle is set from the mail's flag; if its change event is wired to OnProtect,
			// this may fire a request.
			m_protect_toggle.isOn = mail.protection == (int)PROTECT_FLAG.PROTECTED;
			// The receive button shows only for a mail that is not yet receipted and has an
			// attachment.
			m_receive_button.SetActive(mail.receipted == 0 && HasAttachment(mail));
		}

		private void requestRead()
		{
			// Mail that is already read sends no request.
			if (MailData.read == (int)MAIL_READ_FLAG.READ)
			{
				return;
			}
			var send = new ApiArrowMailboxReadSend.JSONData();
			send.ids = new List<long> { MailData.id };
			HTTPConnection http = HTTPConnection.Run("mailbox/read", send, new ApiArrowMailboxReadReceive.JSONData());
			// The row is told only after the server confirms the read.
			http.OnSuccess.AddListener(x => m_arg.Button.OnRead());
		}
	}
}
