/*
 * Holds one sprite in a serialized field and assigns it to the Image on the same GameObject at
 * Start. m_sprite is the property over that field.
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
    /// Imageコンポーネントにアセットの名称を設定し、スプライトにアセットバンドルの中身を設定する（リージョン別）
    /// </summary>
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("UI/ProjectOrderMade/Image (Region)", 101)]
    public class RegionImage : MonoBehaviour
    {
        // 使用スプライト
        [SerializeField]
        private Sprite m_sprite_jp;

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
        /// Gives each active Image under go, including its own, a RegionImage seeded with its
        /// current sprite, so Start reassigns the same picture.
        /// </summary>
        public static void AddComponentsInChildren(GameObject go)
        {
            if(go)
            {
                foreach(var const_target in go.GetComponentsInChildren<Image>())
                {
                    var target = const_target; // m_target is interrupted for lambda

                    // RegionImageへの置き換え
                    target.gameObject.AddComponent<RegionImage>().m_sprite = target.sprite;
                }
            }
        }

        /// <summary>使用する画像</summary>
        public Sprite m_sprite
        {
            get{ return m_sprite_jp; }
            set{ m_sprite_jp = value; }
        }

        private void applySprite()
        {
            var target = GetComponent<Image>();
            // Null is assigned as it is and clears the Image.
            target.sprite = m_sprite;
        }
    }
}
