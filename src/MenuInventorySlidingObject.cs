using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class MenuInventorySlidingObject : MonoBehaviour {
	[SerializeField]private Animator	m_animator;
	[SerializeField]
	[Range(-1.0f, 1.0f)]
	private float	m_normalized_x_pos;
	[SerializeField]
	private float	X_POS_LEFT;
	[SerializeField]
	private float	X_POS_CENTER;
	[SerializeField]
	private float	X_POS_RIGHT;
	[SerializeField]
	private float	FADE_LENGTH = 0.15f;


	/// <summary>
	/// Sets the transition destination to center.
	/// </summary>
	public void SetCenter()
	{
		FadeCenter (0.0f);
	}

	/// <summary>
	/// Fades the transition destination to center.
	/// </summary>
	public void FadeCenter()
	{
		FadeCenter (FADE_LENGTH);
	}

	/// <summary>
	/// Fades the transition destination to center.
	/// </summary>
	/// <param name="fade_length">Fade length.</param>
	public void FadeCenter(float fade_length)
	{
		// All three positions cross-fade on animator layer 2; a fade length of 0 switches at once.
		m_animator.CrossFade (Animator.StringToHash("Center"), fade_length, 2);
	}

	/// <summary>
	/// Sets the transition destination to left.
	/// </summary>
	public void SetLeft()
	{
		FadeLeft (0.0f);
	}

	/// <summary>
	/// Fades the transition destination to left.
	/// </summary>
	public void FadeLeft()
	{
		FadeLeft (FADE_LENGTH);
	}

	/// <summary>
	/// Fades the transition destination to left.
	/// </summary>
	/// <param name="fade_length">Fade length.</param>
	public void FadeLeft(float fade_length)
	{
		m_animator.CrossFade (Animator.StringToHash("Left"), fade_length, 2);
	}

	/// <summary>
	/// Sets the transition destination to right.
	/// </summary>
	public void SetRight()
	{
		FadeRight (0.0f);
	}

	/// <summary>
	/// Fades the transition destination to right.
	/// </summary>
	public void FadeRight()
	{
		FadeRight (FADE_LENGTH);
	}

	/// <summary>
	/// Fades the transition destination to right.
	/// </summary>
	/// <param name="fade_length">Fade length.</param>
	public void FadeRight(float fade_length)
	{
		m_animator.CrossFade (Animator.StringToHash("Right"), fade_length, 2);
	}


	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		var pos = GetComponent<RectTransform> ().anchoredPosition;
		// -1 gives X_POS_LEFT, 0 X_POS_CENTER and 1 X_POS_RIGHT; e.g. -0.5 lands halfway between
		// centre and left.
		var x_pos = Mathf.Lerp (X_POS_CENTER, m_normalized_x_pos < 0.0f ? X_POS_LEFT : X_POS_RIGHT, Mathf.Abs(m_normalized_x_pos));
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (x_pos, pos.y);
	}
}
