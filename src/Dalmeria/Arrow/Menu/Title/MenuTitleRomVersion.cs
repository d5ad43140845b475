/*
 * Builds version text for the title screen from the app version, platform, revision, the game
 * constants' max version and the asset cache version, and shows it in a UI Text. Start finds the
 * Text if none is assigned, then Apply writes the localized string into it.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Title
{
    public class MenuTitleRomVersion : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text m_text;

        [SerializeField]
        private string m_format;

        static public string GetRomVersion()
        {
            int rom_ver = RomInfo.ApplicationVersion;
            int platform = RomInfo.PlatformNumber;
            // Stays 0 when there is no GameConstParameter instance, and negative values are
            // clamped to 0.
            int max_ver = 0;
            GameConstParameter gcparam = GameConstParameter.GetInstance();
            if(gcparam != null)
            {
                max_ver = Mathf.Max(0, gcparam.MaxVersion);
            }
            int ver = Mathf.Max(0, AssetCacheManager.GetVersion());

            int rev = RomInfo.ApplicationRevision;

            // The five values are passed to the TITLE_ROM_VERSION text in this order.
            string text = LocalizeTable.GetText("TITLE_ROM_VERSION", rom_ver, platform, max_ver, ver, rev);
            return text;
        }

        static public string GetDetailRomVersion()
        {
            int rom_ver = RomInfo.ApplicationVersion;
            int max_ver = 0;
            GameConstParameter gcparam = GameConstParameter.GetInstance();
            if(gcparam != null)
            {
                max_ver = Mathf.Max(0, gcparam.MaxVersion);
            }
            int ver = Mathf.Max(0, AssetCacheManager.GetVersion());
            int rev = RomInfo.ApplicationRevision;

            // Gives a dotted string with a fixed leading 1; for example, rom 3, max 12, cache 40
            // and rev 7 give "1.3.12.40.7".
            string ver_str = "1" + "." + rom_ver + "." + max_ver + "." + ver + "." + rev;

            return ver_str;
        }

        public void Apply()
        {
            if(m_text != null)
            {
                m_text.text = GetRomVersion();
            }
        }

        public void Start()
        {
            // Falls back to a Text on the same GameObject; if none is found, Apply does nothing.
            if(m_text == null)
            {
                m_text = this.GetComponent<UnityEngine.UI.Text>();
            }

            Apply();
        }
    }
}
