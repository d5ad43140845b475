/*
 * Turns an array of buttons into a single-choice group. Start wires each button's click to select
 * its index and raise OnSelectedChanged. Every change of the selection sets each button Animator's
 * "Selected" flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Utility.UI
{
    public class RadioButton : MonoBehaviour
    {
        [SerializeField] UnityEngine.UI.Button[] m_buttons;
        [SerializeField] int m_selected = 0;
        
        OnSelectedChangedEvent m_on_selected_changed = new OnSelectedChangedEvent();
        /// <summary>
        /// This field is not serialized, so listeners must be added from code.
        /// </summary>
        public OnSelectedChangedEvent OnSelectedChanged{ get{ return m_on_selected_changed; } set{ m_on_selected_changed = value; } }
        
        public int Selected
        {
            get{ return m_selected; }
            set
            {
                if(value < 0) return;
                // Values outside 0 to SelectionCount-1 are ignored, so with 3 buttons, setting 3
                // or -1 keeps the old selection. Setting this property does not raise
                // OnSelectedChanged.
                if(SelectionCount <= value) return;

                m_selected = value;

                refreshButtonsDisplay();
            }
        }
        /// <summary>
        /// This is the raw array length, so null slots count too.
        /// </summary>
        public int SelectionCount{ get{ return m_buttons.Length; } }

        /// <summary>
        /// ボタンのハンドリングを設定する
        /// 回りくどいが、スコープが適切でなくPositionでは要素にアクセスできなかった
        /// </summary>
        private void Start()
        {
            for (int i = 0;i < m_buttons.Length;++i)
            {
                if(m_buttons[i] == null) continue;

                // A per-iteration copy is captured so that each listener keeps its own index
                // instead of the final loop value.
                int index = i;
                m_buttons[i].onClick.AddListener(() =>
                {
                    onButtonClicked(index);
                    // Raised on every click, even when the clicked index is already selected.
                    OnSelectedChanged.Invoke(index);
                });
            }
            refreshButtonsDisplay();
        }
        
        private void onButtonClicked(int index)
        {
            CommonSE.PlaySelect();
            
            Selected = index;
        }
        
        /// <summary>
        /// ボタンの種類別の表示を更新する
        /// </summary>
        private void refreshButtonsDisplay()
        {
            for (int i = 0;i < m_buttons.Length;++i)
            {
                if(m_buttons[i] == null) continue;
                var animator = m_buttons[i].GetComponent<Animator>();
                if(animator == null) continue;
                animator.SetBool("Selected", (i == m_selected));
            }
        }
        
		private void Update()
		{
			
		}
        
        /// <summary>
        /// UnityEventを定義する
        /// 定義しないとプロパティに反映されない
        /// </summary>
        public class OnSelectedChangedEvent : UnityEngine.Events.UnityEvent<int>
        {    
        }
    }
}
