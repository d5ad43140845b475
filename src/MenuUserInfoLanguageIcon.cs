/*
 * Button image for one language. The serialized language code picks a texture under Resources at
 * Menu/Icon/icon_ plus the code. A click raises OnClickedEvent with that code. ExecuteInEditMode
 * makes Awake load the icon in the editor too, so the image also shows while editing.
 */
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using UnityEngine.UI;


    /// <summary>
    /// 言語設定ウィンドウのボタン.
    /// </summary>
    [RequireComponent(typeof(Image))]
    [ExecuteInEditMode()]
    public class MenuUserInfoLanguageIcon : MonoBehaviour
    {
        [SerializeField] private string m_language_code = null;

        [SerializeField] private OnClickedEvent m_clicked_event = null;

        //! アイコン変更.
        public string LanguageCode
        {
            get { return m_language_code; }
            set {
                if (m_language_code != value) {
                    // The reload runs with the new value before the field is stored, and assigning
                    // the same code again causes no reload.
                    refreshIconImage(value); // 変更があったら自動リフレッシュ
                    m_language_code = value;
                }
            }
        }

        //! 押された時の処理.
        public void OnClicked()
        {
            m_clicked_event.Invoke(m_language_code);
        }

        // Use this for initialization
        void Awake()
        {
            // UnityEventのnull回避
            if (null == m_clicked_event) {
                // A serialized UnityEvent field can be null, and this makes sure OnClicked always
                // has an event to invoke.
                m_clicked_event = new OnClickedEvent();
            }
            refreshIconImage(m_language_code);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// アイコンを設定する
        /// </summary>
        /// <param name="icon_id">アイコンのID</param>
        private void refreshIconImage(string icon_id)
        {
            // 画像読み込み
            Texture2D texture = Resources.Load(ICON_PATH_BASE + icon_id) as Texture2D;

            // アイコンの画像設定
            Image image = GetComponent<Image>();

            // 矩形情報取得
            RectTransform rect_tran = GetComponent<RectTransform>();

            // アイコン矩形を作ってアイコンに設定
            Sprite sprite = null;
            if (texture != null)
            {
                // The sprite covers a rect that starts at the texture's bottom-left corner and has
                // the RectTransform's width and height, with its pivot at the bottom-left; if the
                // texture is missing, the image is cleared.
                sprite = Sprite.Create (
                    texture,
                    new Rect(0.0f, 0.0f, rect_tran.rect.width, rect_tran.rect.height),
                    Vector2.zero
                );
            }
            image.sprite = sprite;
        }

        //! アイコン文字列置き場.
        private const string ICON_PATH_BASE = "Menu/Icon/icon_";

        //! クリックイベント.
        [System.Serializable]
        public class OnClickedEvent : UnityEngine.Events.UnityEvent<string> { }
    }
