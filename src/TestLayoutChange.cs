/*
 * Cycles a scene between three character layouts on each pointer click: far view with a
 * perspective camera, far view with an orthographic camera, and near view. Start checks the scene
 * references, hides the sub characters and sets up the far perspective layout. Start enables
 * layout switching only after all of these steps succeed. Each layout re-parents both character
 * groups onto that layout's anchor objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestLayoutChange : MonoBehaviour {

	private enum LayoutType
	{
		FAR_PERSPECTIVE = 0,
		FAR_ORTHO = 1,
		NEAR_PERSPECTIVE = 2,
		NUM = 3,
	}

	public GameObject		type_far;
	public GameObject		type_far_camera_perspective;
	public GameObject		type_far_camera_ortho;
	public GameObject		type_near;
	public GameObject[]		characters1;
	public GameObject[]		characters2;
	public GameObject[]		characters1_sub;
	public GameObject[]		characters2_sub;
	public GameObject[]		pos_far_perspective_characters1;
	public GameObject[]		pos_far_perspective_characters2;
	public GameObject[]		pos_far_ortho_characters1;
	public GameObject[]		pos_far_ortho_characters2;
	public GameObject[]		pos_near_perspective_characters1;
	public GameObject[]		pos_near_perspective_characters2;
	
	private bool				m_layout_change_enable;
	/// <summary>
	/// Defaults to FAR_PERSPECTIVE (0), matching the layout Start applies.
	/// </summary>
	private LayoutType			m_layout_type;
	
	void Start()
	{
		if (	this.type_far == null
			||	this.type_far_camera_perspective == null
			||	this.type_far_camera_ortho == null
			||	this.type_near == null
			||	this.pos_far_perspective_characters1 == null
			||	this.pos_far_perspective_characters2 == null
			||	this.pos_far_ortho_characters1 == null
			||	this.pos_far_ortho_characters2 == null
			||	this.pos_near_perspective_characters1 == null
			||	this.pos_near_perspective_characters2 == null )
		{
			// Returning here leaves m_layout_change_enable false, so clicks never switch layouts.
			return;
		}
		
		if (this.characters1_sub != null)
		{
			foreach (GameObject gameObject in this.characters1_sub)
			{
				gameObject.SetActive(false);
			}
		}
		if (this.characters2_sub != null)
		{
			foreach (GameObject gameObject in this.characters2_sub)
			{
				gameObject.SetActive(false);
			}
		}

		this.type_far.SetActive(true);
		this.type_far_camera_perspective.SetActive(true);
		this.type_far_camera_ortho.SetActive(false);
		this.setParent(this.characters1, this.pos_far_perspective_characters1);
		this.setParent(this.characters2, this.pos_far_perspective_characters2);
		
		this.type_near.SetActive(false);
		
		this.m_layout_change_enable = true;
	}
	
	void Update()
	{
	}

	public void OnPointerClick(BaseEventData eventData)
	{
		if (this.m_layout_change_enable == false)
		{
			return;
		}

		// Wraps around after the last layout: 0 → 1 → 2 → 0.
		if ((int)(this.m_layout_type + 1) >= (int)LayoutType.NUM)
		{
			this.m_layout_type = LayoutType.FAR_PERSPECTIVE;
		}
		else
		{
			++this.m_layout_type;
		}
		
		switch (this.m_layout_type)
		{
		case LayoutType.FAR_PERSPECTIVE:
			this.type_far.SetActive(true);
			this.type_far_camera_perspective.SetActive(true);
			this.type_far_camera_ortho.SetActive(false);
			this.setParent(this.characters1, this.pos_far_perspective_characters1);
			this.setParent(this.characters2, this.pos_far_perspective_characters2);
			this.type_near.SetActive(false);
			break;
		case LayoutType.FAR_ORTHO:
			this.type_far.SetActive(true);
			this.type_far_camera_perspective.SetActive(false);
			this.type_far_camera_ortho.SetActive(true);
			this.setParent(this.characters1, this.pos_far_ortho_characters1);
			this.setParent(this.characters2, this.pos_far_ortho_characters2);
			this.type_near.SetActive(false);
			break;
		case LayoutType.NEAR_PERSPECTIVE:
			// The far cameras keep their previous active state here; only their parent type_far is
			// hidden.
			this.type_near.SetActive(true);
			this.setParent(this.characters1, this.pos_near_perspective_characters1);
			this.setParent(this.characters2, this.pos_near_perspective_characters2);
			this.type_far.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Sets the speed of every active Animator on root and beneath it; GetComponentsInChildren
	/// includes root itself.
	/// </summary>
	private void setAnimatorSpeed(GameObject root, float speed)
	{
		Animator[] listAnimator = root.GetComponentsInChildren<Animator>();
		foreach (Animator animator in listAnimator)
		{
			animator.speed = speed;
		}
	}
	
	private void setParent(GameObject[] characters, GameObject[] pos_tbl)
	{
		// Pairs characters with anchors by index and stops at the shorter array, so extra entries
		// in either array are left unchanged.
		for (int i = 0; (i < characters.Length && i < pos_tbl.Length); i++)
		{
			characters[i].transform.parent = pos_tbl[i].transform;
			// Assigning parent keeps the world pose, so position and rotation are zeroed
			// afterwards to snap each character onto its anchor.
			characters[i].transform.localPosition = Vector3.zero;
			characters[i].transform.localEulerAngles = Vector3.zero;
		}
	}
}
