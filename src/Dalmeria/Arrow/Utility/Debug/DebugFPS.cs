/*
 * A MonoBehaviour that shows or hides a draw root object as it is enabled or disabled, and removes
 * itself on its first Update. GetFPS always reports 0.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Dalmeria.Arrow.Utility.Debug
{
  public class DebugFPS : MonoBehaviour
  {
    public static float GetFPS() {
      return 0;
    }

    private GameObject m_draw_root = null;

    private Image m_draw_bar = null;

    private Text m_draw_label = null;

    private void Start()
    {
    }

    private void Update()
    {
      Destroy(this);
    }

    public void OnDisable() {
      // Only acts when a root object has been assigned.
      if (m_draw_root != null) {
        m_draw_root.SetActive(false);
      }
    }

    public void OnEnable() {
      if (m_draw_root != null) {
        m_draw_root.SetActive(true);
      }
    }
  }
}
