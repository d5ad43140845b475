using UnityEngine;

public class TestSort : MonoBehaviour {

	private float	m_time;

	// Use this for initialization
	void Start () {
		this.m_time	= 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		this.m_time	+= Time.deltaTime;
		
		if (this.m_time > 2.0f)
		{
			// Every two seconds the last child moves to the front, rotating the sibling order;
			// this needs at least one child.
			Transform transform	= this.transform.GetChild(this.transform.childCount - 1);
			transform.transform.SetSiblingIndex(0);
			this.m_time	= 0.0f;
		}
	}
}
