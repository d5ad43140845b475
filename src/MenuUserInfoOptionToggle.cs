/*
 * Keeps a toggle's label in sync with its on/off state, picking localization keys by the
 * configured Type. The label is set on Start and again on each change.
 */
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class MenuUserInfoOptionToggle : MonoBehaviour
{
    public enum Type
    {
        Defalut,
        LogIn,
    }

    public bool OffImage
    {
        get
        {
            return m_off_image.enabled;
        }

        set
        {
            m_off_image.enabled = !value;
        }
    }

    [SerializeField]
    Text m_text;

    [SerializeField]
    Type m_type;

    [SerializeField]
    Image m_off_image;

    Toggle m_toggle;

    // Use this for initialization
    void Awake() {
        // Cached in Awake so that refresh can read isOn from both Start and OnToggleChanged.
        m_toggle = GetComponent<Toggle>();
    }

    public void OnToggleChanged() {
        refresh();
    }

    void Start() {
        refresh();
    }

    // Update is called once per frame
    void Update() {

    }

    void refresh() {
        m_text.text = LocalizeTable.GetText(getTextId(m_toggle.isOn));
    }

    /// <summary>
    /// Defalut and any unlisted value give SELECT_ON or SELECT_OFF; LogIn gives the sign-in or
    /// sign-out keys.
    /// </summary>
    string getTextId(bool is_on) {
        switch (m_type) {
            case Type.Defalut:
                {
                    return is_on ? "SELECT_ON" : "SELECT_OFF";
                }
            case Type.LogIn:
                {
                    return is_on ? "USERINFO_SIGN_IN" : "USERINFO_SIGN_OUT";
                }
            default:
                return is_on ? "SELECT_ON" : "SELECT_OFF";
        }
    }
}
