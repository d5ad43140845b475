/*
 * Shows the caution text that matches the build's region in Awake: all three labels are hidden
 * first, then at most one is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;

public class MenuSplashCaution : MonoBehaviour
{
    [SerializeField]
    private Text m_caution_jp;
    [SerializeField]
    private Text m_caution_kr;
    [SerializeField]
    private Text m_caution_tw;

    public void Awake()
    {
        // Hiding comes first so that, whatever the prefab had active, only the region's own label
        // ends up visible.
        Init();
        setActiveCaution();
    }

    private void Init()
    {
        m_caution_jp.gameObject.SetActive(false);
        m_caution_kr.gameObject.SetActive(false);
        m_caution_tw.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// 地域に合わせて注意文のActiveを設定する。
    /// </summary>
    public void setActiveCaution()
    {
        // The region string is matched exactly, so "jp", "kr" and "tw" each show their own label.
        switch (RomInfo.RegionString)
        {
            case "jp":
                m_caution_jp.gameObject.SetActive(true);
                break;
            case "kr":
                m_caution_kr.gameObject.SetActive(true);
                break;
            case "tw":
                m_caution_tw.gameObject.SetActive(true);
                break;
            // "cn" and any unlisted region leave every label hidden.
            case "cn":
            default:
                break;
        }
    }
    
}
