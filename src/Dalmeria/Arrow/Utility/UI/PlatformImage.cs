/*
 * Holds one sprite in a serialized field and copies it onto the Image on the same GameObject at
 * Start. m_sprite is the property through which that field is read and written.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// Imageコンポーネントにアセットの名称を設定し、スプライトにアセットバンドルの中身を設定する（Platform別）
    /// </summary>
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("UI/ProjectOrderMade/Image (Platform)", 201)]
    public class PlatformImage : MonoBehaviour
    {
        // 使用スプライト
        [SerializeField]
        private Sprite m_sprite_android;

        public Sprite sprite
        {
            get{ return this.GetComponent<Image>().sprite; }
        }

        // Use this for initialization
        public void Start()
        {
            applySprite();
        }

        /// <summary>
        /// Adds a PlatformImage to each Image that GetComponentsInChildren returns, which means the
        /// active ones, including go's own. Each new component is seeded with that Image's current
        /// sprite, so Start later reassigns the same sprite.
        /// </summary>
        public static void AddComponentsInChildren(GameObject go)
        {
            if(go)
            {
                foreach(var const_target in go.GetComponentsInChildren<Image>())
                {
                    var target = const_target; // m_target is interrupted for lambda

                    // PlatformImageへの置き換え
                    target.gameObject.AddComponent<PlatformImage>().m_sprite = target.sprite;
                }
            }
        }

        /// <summary>使用する画像</summary>
        public Sprite m_sprite
        {
            get{ return m_sprite_android; }
            set{ m_sprite_android = value; }
        }

        private void applySprite()
        {
            var target = GetComponent<Image>();
            // The sprite is assigned even when it is null, which clears the Image.
            target.sprite = m_sprite;
        }
    }
}
