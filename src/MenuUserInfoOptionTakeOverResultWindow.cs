/*
 * Shows a result window that closes itself after a short delay, using m_opened_time as a nullable
 * timer. Start sets the timer to null, so nothing counts until OnOpenEnd starts it at zero when
 * the opening animation ends. From then on, Update adds each frame's delta and closes the window
 * once m_window_wait_time has passed. Skip can close it earlier, once m_skip_enable_time has
 * passed.
 */
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionTakeOverResultWindow : MonoBehaviour
{
    public const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionTakeOverResultWindow";

    [SerializeField]
    public Text m_title_text;
    [SerializeField]
    public Text m_body_text;

    [SerializeField]
    float m_window_wait_time = 2f;
    [SerializeField]
    float m_skip_enable_time = 1f;
    float? m_opened_time = 0f;

    /// <summary>
    /// Loads the prefab from Resources and clones it. When a front UI object exists, the clone is
    /// parented there with worldPositionStays false, so it keeps its local layout.
    /// </summary>
    public static MenuUserInfoOptionTakeOverResultWindow Instantiate() {
        var prefab = Resources.Load(PREFAB_PATH) as GameObject;
        var obj = Instantiate(prefab) as GameObject;
        var result = obj.GetComponent<MenuUserInfoOptionTakeOverResultWindow>();
        var parent_obj = Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetFrontGameObject();
        if(parent_obj) {
            obj.transform.SetParent(parent_obj.transform, false);
        }
        return result;
    }

    public void OnOpenEnd() {
        m_opened_time = 0f;
    }

    public void Skip() {
        if(!m_opened_time.HasValue) {
            return;
        }

        // Adds one frame's delta on top of what Update has already counted. With the defaults, a
        // Skip after about 1 s of open time closes the window; earlier calls only advance the
        // timer.
        m_opened_time += Time.deltaTime;

        if(m_skip_enable_time < m_opened_time) {
            GetComponent<BaseWindow>().OnClose();
        }
    }

    void Start () {
        m_opened_time = null;
    }
	
	// Update is called once per frame
	void Update () {
		if(!m_opened_time.HasValue) {
            return;
        }

        m_opened_time += Time.deltaTime;

        if(m_window_wait_time < m_opened_time) {
            GetComponent<BaseWindow>().OnClose();
        }
	}

}
