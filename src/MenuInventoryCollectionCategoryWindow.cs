using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

public class MenuInventoryCollectionCategoryWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnOpenEnd()
	{
	}

	public void OnCloseEnd()
	{
		// When closing ends, the animator gets the "IsExit" trigger.
		GetComponent<Animator>().SetTrigger( "IsExit" );
	}

}
