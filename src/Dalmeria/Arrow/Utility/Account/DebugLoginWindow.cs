/*
 * A debug login dialog that proposes a user ID and reports the chosen one through OnFinished when
 * its object is destroyed. Instantiate loads the prefab and parents it under the front UI object
 * when one exists. Start fills the field with the saved ID, or a random one if the saved ID is 0.
 * OK and Cancel act only while IsTextDisplay is true; each sets the animator's "Exit" flag, and
 * OnCloseEnd then destroys the window, so OnDestroy fires OnFinished with Result, which stays -1
 * after Cancel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Utility.Account
{
public class DebugLoginWindow : MonoBehaviour
{
    private const string PREFAB_PATH = "Utility/Account/DebugLoginWindow";

    [SerializeField]
    private OnFinishedEvent m_on_finished;

    [SerializeField]
    private bool m_is_frame_display;

    [SerializeField]
    private bool m_is_text_display;

    [SerializeField]
    private long m_result;

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private Button m_ok_button;

    [SerializeField]
    private InputField m_input_field;

    [Serializable]
    public class OnFinishedEvent : UnityEvent<long> {}

    private DebugLoginWindow() {}

    public OnFinishedEvent OnFinished
    {
        get { return m_on_finished; }
        set { m_on_finished = value; }
    }

    public bool IsFrameDisplay
    {
        get { return m_is_frame_display; }
        set { m_is_frame_display = value; }
    }

    public bool IsTextDisplay
    {
        get { return m_is_text_display; }
        set { m_is_text_display = value; }
    }

    public long Result
    {
        get { return m_result; }
        private set { m_result = value; }
    }

    public static DebugLoginWindow Instantiate()
    {
        GameObject prefab = Resources.Load(PREFAB_PATH) as GameObject;
        GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        DebugLoginWindow arg = instance.GetComponent<DebugLoginWindow>();
        // Without a front UI object the window stays at the scene root.
        GameObject parent = ResidentUI2D.GetFrontGameObject();
        if (parent)
        {
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            arg.transform.SetParent(parent.transform, false);
        }
        return arg;
    }

    public static void Destroy(DebugLoginWindow arg)
    {
        UnityEngine.Object.Destroy(arg.gameObject);
    }

    public void Awake()
    {
        this.IsFrameDisplay = true;
        this.IsTextDisplay = false; 
        // -1 marks "no ID chosen"; it is only replaced when OK parses the field.
        this.Result = -1;
    }

    public void OnDestroy()
    {
        this.OnFinished.Invoke(this.Result);
        this.IsFrameDisplay = false;
    }

    public void Start()
    {
        long userId = SaveData.GetInstance().UserId;
        if (userId == 0)
        {
            OnRandom();
        }
        else
        {
            m_input_field.text = userId.ToString();
            OnChange();
        }
    }

    public void OnOpenEnd()
    {
        this.IsTextDisplay = true;
    }

    public void OnCloseEnd()
    {
        DebugLoginWindow.Destroy(this);
    }

    public void OnOk()
    {
        if (this.IsTextDisplay == true)
        {
            // Parse cannot fail here because OnChange only enables OK for a positive number.
            this.Result = long.Parse(m_input_field.text);
            this.startFadeout();
        }
    }

    public void OnCancel()
    {
        if (this.IsTextDisplay == true)
        {
            this.startFadeout();
        }
    }

    public void OnChange()
    {
        long userId;
        // Empty, non-numeric, zero or negative text all disable OK.
        if (long.TryParse(m_input_field.text, out userId) && (0 < userId))
        {
            m_ok_button.interactable = true;
        }
        else
        {
            m_ok_button.interactable = false;
        }
    }

    public void OnRandom()
    {
        long userId = DebugLoginWindow.CreateRandomUserId();
        m_input_field.text = userId.ToString();
        OnChange();
    }

    public static long CreateRandomUserId()
    {
        // The int Range overload excludes its maximum, so values run from Int32.MinValue to
        // Int32.MaxValue - 1; subtracting MinValue as a long shifts this to 0 through 4294967294,
        // e.g. -2147483648 gives 0 and 0 gives 2147483648. A 0 result leaves OK disabled.
        return UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue) - (long)Int32.MinValue;
    }

    private void startFadeout()
    {
        m_animator.SetBool("Exit", true);
        this.IsTextDisplay = false;
    }
}

}
