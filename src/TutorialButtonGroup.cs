/*
 * Stores one serialized Hackable flag, true by default, exposed as a read-write property; the
 * class itself never acts on it.
 */
using UnityEngine;
using UnityEngine.UI;


public class TutorialButtonGroup : MonoBehaviour
{
    #region field
    [SerializeField]
    private bool m_hackable = true;
    #endregion field


    #region accessor
    public bool Hackable
    {
        get { return m_hackable; }
        set { m_hackable = value; }
    }
    #endregion accessor
}
