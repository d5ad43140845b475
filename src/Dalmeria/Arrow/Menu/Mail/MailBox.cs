/*
 * Runs the mailbox list. Instantiate parents the box under the front UI layer and requests
 * mailbox/getMail. The reply replaces m_mails, updates the home mailbox badge and rebuilds one
 * MailButton for each mail of the current tab. Deleting and receiving change m_mails or the
 * receipted flags only after the server reports success. MailWindow calls Receive and reads
 * Buttons on this box. Switching tabs refilters the cached list without a new request.
 */
using System.Collections.Generic;
using System.Linq;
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
	/// The mailbox: lists the mails of a tab (mailbox/getMail), deletes one (mailbox/del),
	/// receives all attachments of the bonus tab (mailbox/receipt) and then deletes the received.
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class MailBox : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Mail/MailBox";

		/// <summary>メールボタンを並べる親</summary>
		[SerializeField]
		private Transform m_list;
		/// <summary>メールが無いときの表示</summary>
		[SerializeField]
		private Text m_empty_text;

		private List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> m_mails = new List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs>();
		private List<MailButton> m_buttons = new List<MailButton>();
		/// <summary>
		/// The tab whose mails are shown; RefreshList filters on it.
		/// </summary>
		private TAB_FLAG m_tab = TAB_FLAG.NORMAL;

		public List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> Mails { get { return m_mails; } }
		public List<MailButton> Buttons { get { return m_buttons; } }
		public TAB_FLAG Tab { get { return m_tab; } }

		public static MailBox Instantiate()
		{
			var box = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MailBox>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				box.transform.SetParent(parent.transform, false);
			}
			box.RequestList();
			return box;
		}

		/// <summary>
		/// メール一覧を要求する (mailbox/getMail)
		/// </summary>
		public void RequestList()
		{
			var receive = new ApiArrowMailboxGetMailReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("mailbox/getMail", new ApiArrowMailboxGetMailSend.JSONData(), receive);
			http.OnSuccess.AddListener(x =>
			{
				// The box may be destroyed before the reply arrives; Unity's bool test on this
				// catches that.
				if (!this)
				{
					return;
				}
				// A null list and null entries are dropped, so later lambdas can read mail fields
				// without checks.
				m_mails = (receive.mailboxs ?? new List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs>()).Where(y => y != null).ToList();
				// The badge stays on while any mail, in either tab, is not marked read.
				GameParameter.GetInstance().UserInfo.SetBadge(GameParameter.UserInfoType.BadgeKind.Mailbox, m_mails.Any(y => y.read != (int)MAIL_READ_FLAG.READ));
				RefreshList();
			});
		}

		/// <summary>
		/// 今のタブのメールを並べ直す（新しい順）
		/// </summary>
		public void RefreshList()
		{
			// Rows are rebuilt from scratch on every refresh, so any row reference held elsewhere
			// goes stale.
			m_buttons.ForEach(x => Destroy(x.gameObject));
			m_buttons.Clear();
			foreach (var mail in m_mails.Where(x => x.tab == (int)m_tab).OrderByDescending(x => x.receiveTime))
			{
				MailButton button = MailButton.Instantiate(new MailButton.Arg(mail, this));
				button.gameObject.name = "Mail_" + mail.id;
				button.transform.SetParent(m_list, false);
				// MailNum is the row's position in display order, newest first, starting at 0.
				button.MailNum = m_buttons.Count;
				m_buttons.Add(button);
			}
			// The empty text shows when the current tab has no mails, even if the other tab has
			// some.
			m_empty_text.gameObject.SetActive(m_buttons.Count == 0);
		}

		/// <summary>
		/// タブボタン (0:通常 1:ボーナス)
		/// </summary>
		public void OnTab(int tab)
		{
			CommonSE.PlaySelect();
			// Any value other than the two tabs matches no mail, so the list shows as empty.
			m_tab = (TAB_FLAG)tab;
			RefreshList();
		}

		/// <summary>
		/// メールを1通削除する（保護されたメールは消せない）
		/// </summary>
		public void MailDelete(long id)
		{
			// Unknown ids are ignored without sound or message.
			var mail = m_mails.FirstOrDefault(x => x.id == id);
			if (mail == null)
			{
				return;
			}
			// Protected mail is refused locally, so no request is sent.
			if (mail.protection == (int)PROTECT_FLAG.PROTECTED)
			{
				CommonSE.PlayError();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("MAIL_PROTECTED_NOT_DELETE")));
				return;
			}
			requestDelete(new List<long> { id });
		}

		/// <summary>
		/// 添付をまとめて受け取る（ボーナスタブの、未受取で保護されていないメール）
		/// </summary>
		public void OnAllReceive()
		{
			// Only bonus-tab mails that are not yet receipted and not protected are sent;
			// attachments are not checked here.
			var mails = m_mails.Where(x => x.tab == (int)TAB_FLAG.BONUS && x.receipted == 0 && x.protection != (int)PROTECT_FLAG.PROTECTED).ToList();
			if (mails.Count == 0)
			{
				CommonSE.PlayError();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("MAIL_NO_RECEIVE")));
				return;
			}
			CommonSE.PlayOK();
			Receive(mails);
		}

		/// <summary>
		/// 添付を受け取り (mailbox/receipt)、受け取った物を表示する
		/// </summary>
		public void Receive(List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> mails)
		{
			var send = new ApiArrowMailboxReceiptSend.JSONData();
			// All selected ids go in one request.
			send.ids = mails.Select(x => x.id).ToList();
			HTTPConnection http = HTTPConnection.Run("mailbox/receipt", send, new ApiArrowMailboxReceiptReceive.JSONData());
			http.OnSuccess.AddListener(x =>
			{
				// Receipt is marked locally only after success; the mails stay in the list until
				// they are deleted.
				mails.ForEach(y => y.receipted = 1);
				MailItemWindow.Instantiate(new MailItemWindow.Arg(mails, this).SetTitle(LocalizeTable.GetText("MAIL_RECEIVED_TITLE")));
			});
		}

		/// <summary>
		/// 受け取り済みで保護されていないメールをすべて削除する
		/// </summary>
		public void OnAllMailDelete()
		{
			// This covers both tabs, unlike bulk receipt, and sends nothing when no mail
			// qualifies.
			var ids = m_mails.Where(x => x.receipted != 0 && x.protection != (int)PROTECT_FLAG.PROTECTED).Select(x => x.id).ToList();
			if (ids.Count > 0)
			{
				requestDelete(ids);
			}
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private void requestDelete(List<long> ids)
		{
			var send = new ApiArrowMailboxDelSend.JSONData();
			send.ids = ids;
			HTTPConnection http = HTTPConnection.Run("mailbox/del", send, new ApiArrowMailboxDelReceive.JSONData());
			http.OnSuccess.AddListener(x =>
			{
				if (!this)
				{
					return;
				}
				// Ids are dropped locally only after the server confirms, then the current tab is
				// redrawn.
				m_mails.RemoveAll(y => ids.Contains(y.id));
				RefreshList();
			});
		}
	}
}
