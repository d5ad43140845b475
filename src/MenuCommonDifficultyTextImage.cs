/*
 * Keeps the required Image showing the sprite for the current difficulty in the current language.
 * Each assignment to Difficulty calls refreshImage, which picks the array for LocalizeInfo's
 * language and indexes it with Difficulty - 1. For example, Difficulty 2 under KR shows
 * m_sprite_kr[1]. Any language outside the five handled leaves the sprite unchanged, and nothing
 * refreshes when only the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;

/// <summary>
/// MenuCommonDifficultyで切り替える用のスクリプト
/// </summary>
[RequireComponent(typeof(Image))]
public class MenuCommonDifficultyTextImage : MonoBehaviour {

    // 1～
    private int m_difficulty;

    [SerializeField]
    private Sprite[] m_sprite_jp = null;
    [SerializeField]
    private Sprite[] m_sprite_kr = null;
    [SerializeField]
    private Sprite[] m_sprite_cn = null;
    [SerializeField]
    private Sprite[] m_sprite_tw = null;
    [SerializeField]
    private Sprite[] m_sprite_hk = null;

    public int Difficulty
    {
        get
        {
            return m_difficulty;
        }
        set
        {
            m_difficulty = value;
            refreshImage();
        }
    }

    // Use this for initialization
    void Start ()
    {
        LocalizeInfo.Language lang = LocalizeInfo.GetLanguage();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    private void refreshImage()
    {
        // The language is read and the Image fetched on every refresh; RequireComponent keeps that
        // Image present on the object.
        var image = GetComponent<Image>();

        switch (LocalizeInfo.GetLanguage())
        {
            case LocalizeInfo.Language.JP:
                image.sprite = m_sprite_jp[m_difficulty - 1];
                break;
            case LocalizeInfo.Language.KR:
                image.sprite = m_sprite_kr[m_difficulty - 1];
                break;

            case LocalizeInfo.Language.CN:
                image.sprite = m_sprite_cn[m_difficulty - 1];
                break;

            case LocalizeInfo.Language.TW:
                image.sprite = m_sprite_tw[m_difficulty - 1];
                break;

            case LocalizeInfo.Language.HK:
                image.sprite = m_sprite_hk[m_difficulty - 1];
                break;

            default:
                break;
        }

    }
}
