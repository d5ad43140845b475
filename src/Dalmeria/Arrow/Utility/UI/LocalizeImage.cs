/*
 * Chooses a sprite for the Image on the same GameObject and assigns it, using one of three sources
 * in order of precedence: a per-language array of sprite references, a Resources load by sprite
 * name, or a sprite taken by name from a cached asset bundle. When localization is on, the two
 * characters after an '@' in the bundle path and sprite name are replaced by the current language
 * code. Each public setter and SetSprite resolve the sprite at once through getSprite and
 * applySprite. Start does the same only when a source is configured. The extension methods let an
 * Image find or add the component and set its sprite in one call.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// Imageコンポーネントにアセットの名称を設定し、スプライトにアセットバンドルの中身を設定する
    /// </summary>
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("UI/ProjectOrderMade/Image (Localize)", 1)]
    public class LocalizeImage : MonoBehaviour
    {
        /// <summary>呼び出し元がResourcesから直接アクセスしているためプロパティに代入できない</summary>
        private const string RESOURCES_ASSETS_ROOT_PATH = "";
        /// <summary>呼び出し元がAndroidファイルシステム向けにファイルパスを組み立てている都合で定数で済ませてある</summary>
        private const string STREAMING_ASSETS_ROOT_PATH = "Assets/StreamingAssets/";
        /// <summary>呼び出し元がAndroidファイルシステム向けにファイルパスを組み立てている都合で定数で済ませてある</summary>
        private const string ASSET_BUNDLE_ROOT_PATH = "";

        // アセットバンドル設定ファイル
        [SerializeField]
        private UiIconAssetBundleConfig m_asset_bundle_config;

        // アセットバンドルパス
        [SerializeField]
        private string m_asset_bundle_path;

        // スプライト名
        [SerializeField]
        private string m_sprite_name;

        // ローカライズ適用
        [SerializeField]
        private bool m_localize;

        // ローカライズ用スプライト参照
        [SerializeField]
        private Sprite[] m_localize_sprite_references = new Sprite[0];

        public Sprite sprite
        {
            get{ return this.GetComponent<Image>().sprite; }
        }

        // アセットバンドル設定ファイル
        public UiIconAssetBundleConfig AssetBundleConfig
        {
            get{ return m_asset_bundle_config; }
            set{ m_asset_bundle_config = value; }
        }

        // アセットバンドルパス
        public string AssetBundlePath
        {
            get{ return m_asset_bundle_path; }
            // アセットローディング版のみ
            set
            {
                m_asset_bundle_path = value;
                // Every setter here resolves the sprite straight away, so setting path, name and
                // flag one at a time can load up to three times. SetSprite assigns all fields
                // first and then resolves once.
                applySprite();
            }
        }

        // アセットバンドルパス
        public string LocalizedAssetBundlePath
        {
            get
            {
                string path = AssetBundlePath;
                if(Localize)
                {
                    // The lookbehind matches the two word characters right after each '@'. With
                    // UseCode "EN", the path "ui@jp" becomes "ui@en". A path without '@' comes
                    // back unchanged. Regex.Replace throws on a null input.
                    path = Regex.Replace(path, "(?<=@)\\w{2}", LocalizeTable.UseCode.ToLower());
                }
                return path;
            }
        }

        // スプライト名
        public string SpriteName
        {
            get{ return m_sprite_name; }
            // アセットローディング版のみ
            set
            {
                m_sprite_name = value;
                applySprite();
            }
        }

        // スプライト名
        public string LocalizedSpriteName
        {
            get
            {
                string name = SpriteName;
                if(Localize)
                {
                    // This is the same substitution as LocalizedAssetBundlePath, applied to the
                    // sprite name that both the Resources lookup and the bundle lookup use.
                    name = Regex.Replace(name, "(?<=@)\\w{2}", LocalizeTable.UseCode.ToLower());
                }
                return name;
            }
        }

        // ローカライズ適用
        public bool Localize
        {
            get{ return m_localize; }
            // アセットローディング版のみ
            set
            {
                m_localize = value;
                applySprite();
            }
        }

        // ローカライズ用スプライト参照
        public Sprite[] LocalizeSpriteReferences
        {
            get{ return m_localize_sprite_references; }
            // Replacing the array also resolves the sprite again. A non-empty array takes
            // precedence over both name-based sources in getSprite.
            set{ m_localize_sprite_references = value; applySprite(); }
        }

        /// <summary>
        /// スプライト差し替え（アセットローディング版）
        /// </summary>
        /// <param name="asset_bundle_path">アセットバンドルパス</param>
        /// <param name="sprite_name">スプライト名</param>
        public void SetSprite(string asset_bundle_path, string sprite_name, bool localize)
        {
	        // Null arguments become empty strings, so the Regex.Replace in the Localized getters
	        // never receives null.
	        m_asset_bundle_path = ( ! string.IsNullOrEmpty(asset_bundle_path)? asset_bundle_path : string.Empty );
            m_sprite_name       = ( ! string.IsNullOrEmpty(sprite_name)?       sprite_name : string.Empty );
            m_localize          = localize;

            applySprite();
        }
        /// <summary>
        /// スプライト差し替え（アセットローディング版）
        /// </summary>
        /// <param name="asset_bundle_path">アセットバンドルパス</param>
        /// <param name="sprite_name">スプライト名</param>
        public void SetSprite(string asset_bundle_path, string sprite_name)
        {
            // localize test
            System.Func<string,bool> localize = (string text)=>
            {
                if(string.IsNullOrEmpty(text)) return false;
                return (-1 != text.IndexOf("@"));
            };

            // Localization is inferred: it is on when either string contains '@'. For example,
            // ("bundle", "icon@jp") gives true and ("bundle", "icon") gives false.
            SetSprite(asset_bundle_path, sprite_name, localize(asset_bundle_path) || localize(sprite_name));
        }

        // Use this for initialization
        public void Start()
        {
            // The sprite is applied only when some source is configured. A freshly added component
            // with empty fields therefore leaves the sprite already on the Image untouched.
            if(0 < LocalizeSpriteReferences.Length || !string.IsNullOrEmpty(AssetBundlePath) || !string.IsNullOrEmpty(SpriteName))
                applySprite();
        }
	
        public void OnDestroy()
        {
        }
        // Update is called once per frame
        public void Update()
        {
        }

        /// <summary>
        /// Adds a LocalizeImage beside each Image that GetComponentsInChildren returns, which means
        /// the active ones, including go's own. The new components start empty, so their Start
        /// keeps the existing sprites. AddComponent is called whether or not a LocalizeImage is
        /// already present.
        /// </summary>
        public static void AddComponentsInChildren(GameObject go)
        {
            if(go)
            {
                foreach(var const_target in go.GetComponentsInChildren<Image>())
                {
                    var target = const_target; // m_target is interrupted for lambda

                    // LocalizeImageへの置き換え
                    target.gameObject.AddComponent<LocalizeImage>();
                }
            }
        }

        private Sprite getSprite()
        {
            Sprite selected_sprite = null;

            // Precedence: any sprite references win. Next comes Resources when there is no bundle
            // path, and otherwise the asset bundle cache.
            if(0 < LocalizeSpriteReferences.Length)
            {
	            var local_index = (int)LocalizeInfo.GetLanguage();
	            // The language value is clamped into the array bounds. With 3 references, a value
	            // of 5 picks index 2 and a negative value picks index 0.
	            local_index = Mathf.Clamp(local_index, 0, LocalizeSpriteReferences.Length-1);
                selected_sprite = LocalizeSpriteReferences[local_index];
            }
            // バンドル名がない場合、Resourcesから読み込んだモノを適応
            else if(string.IsNullOrEmpty(AssetBundlePath))
            {
                // [Hack] UNetを使った場合に値が再参照されるバグを防ぐ
                if(null == selected_sprite)
                {
                    // 置き換えるリソース名をパス化
                    var path = RESOURCES_ASSETS_ROOT_PATH + LocalizedSpriteName;

                    // Resources.Load returns null when nothing matches. That null then clears the
                    // Image's sprite in applySprite.
                    selected_sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                }
            }
            // 新システム | アセットバンドル名がある場合、キャッシュを参照したモノを適応
            else
            {
                // [Hack] UNetを使った場合に値が再参照されるバグを防ぐ
                if(null == selected_sprite)
                {
                    // 置き換えようとしているアセットバンドルのパスを組み立てる
                    var asset_bundle_path = LocalizedAssetBundlePath;

                    // Both the bundle path and the sprite name go through the '@' substitution
                    // before the cache lookup.
                    selected_sprite = AssetCacheManager.GetAssetBundleContent<Sprite>(asset_bundle_path, LocalizedSpriteName);
                }
            }

            return selected_sprite;
        }

        private void applySprite()
        {
            Sprite temp = getSprite();

            Image local_image = GetComponent<Image>();
            // The sprite is assigned even when it is null, so a failed lookup leaves the Image
            // with no sprite.
            local_image.sprite = temp;
        }
    }

    public static class LocalizeImageExtensionMethods
    {
        public static void spriteAssetBundle(this Image image, string asset_bundle_path, string sprite_name, bool localize)
        {
            var localize_image = image.GetComponent<LocalizeImage>();
            // An existing LocalizeImage is reused before a new one is added, so repeated calls on
            // the same Image don't stack components.
            if(localize_image == null) localize_image = image.gameObject.AddComponent<LocalizeImage>();
            localize_image.SetSprite(asset_bundle_path, sprite_name, localize);
        }
        public static void spriteAssetBundle(this Image image, string asset_bundle_path, string sprite_name)
        {
            var localize_image = image.GetComponent<LocalizeImage>();
            if(localize_image == null) localize_image = image.gameObject.AddComponent<LocalizeImage>();
            // This works like the overload above, but SetSprite infers the localize flag from '@'
            // in either string.
            localize_image.SetSprite(asset_bundle_path, sprite_name);
        }
    }
}
