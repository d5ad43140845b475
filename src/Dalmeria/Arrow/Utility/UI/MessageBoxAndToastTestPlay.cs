/*
 * Test button that copies the InputField text into a stored Arg when clicked. It then opens either
 * a MessageBox or a Toast from that Arg, depending on the selected mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// メッセージボックスとトーストの確認のためテスト再生ボタン
    /// </summary>
    public class MessageBoxAndToastTestPlay : MonoBehaviour
    {
        /// <summary>
        /// 再生モード
        /// </summary>
        public enum Mode
        {
            MessageBox,
            Toast,
        }

        /// <summary>再生モード</summary>
        [SerializeField]
        private Mode m_mode = default(Mode);

        /// <summary>再生時のメッセージ入力</summary>
        [SerializeField]
        private InputField m_message = default(InputField);

        /// <summary>再生時のメッセージボックスアレグメント</summary>
        [SerializeField]
        private MessageBox.Arg m_message_box_arg = default(MessageBox.Arg);

        /// <summary>再生時のトーストアレグメント</summary>
        [SerializeField]
        private Toast.Arg m_toast_arg = default(Toast.Arg);

        /// <summary>
        /// クリックされたときのコールバック
        /// </summary>
        public void OnClick()
        {
            switch(m_mode)
            {
                case Mode.MessageBox:
                    // The same serialized Arg is reused on every click, so each box created from
                    // it shares that Arg object and any listeners added to its event.
                    m_message_box_arg.SetMessage(m_message.text);
                    MessageBox.Instantiate(m_message_box_arg);
                    break;
                case Mode.Toast:
                    m_toast_arg.SetMessage(m_message.text);
                    Toast.Instantiate(m_toast_arg);
                    break;
            }
        }
    }
}
