/*
 * Replaces an Image's sprite at startup with a language-specific texture from the cached
 * Adventure/Images bundle; if the bundle is not cached, the sprite stays unchanged.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Asset;
using System.Text.RegularExpressions;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AdventureImage : MonoBehaviour
{
	private const string ASSET_BUNDLE_NAME = "Adventure/Images";

	// Use this for initialization
	void Start ()
	{
		AssetBundle bundle = AssetCacheManager.GetAssetBundle(ASSET_BUNDLE_NAME); 
		if (bundle == null) {
			return;
		}
		var sprite_name = GetComponent<Image>().sprite.name;
		//日本語部分を動的に差し替える
		var language_string = LocalizeInfo.GetLanguage().ToString().ToLower();

		// Replaces only the two word characters right after '@' with the lowercased language name.
		// For example, logo@jp with language en becomes logo@en.
		var modified_sprite_name = Regex.Replace(sprite_name
		                                         , "(?<=@)\\w{2}"
		                                         ,language_string);
		var texture = bundle.Load("Textures/" + modified_sprite_name, typeof(UnityEngine.Object)) as Texture2D;
		var sprite = Sprite.Create(texture
		                           , new Rect(0, 0, texture.width, texture.height)
		                           , new Vector2(0.5f, 0.5f));
		GetComponent<Image>().sprite = sprite;
	}

	void Update ()
	{
	}
}
