using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The recipe panel of the create window: hides and shows it by animation and passes on the
/// animation's end event.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuInventoryCreateContentController : MonoBehaviour
{
	public class OnAnimationEndEvent : UnityEvent<string> {}

	public OnAnimationEndEvent AnimationEndEvent { get; private set; }

	MenuInventoryCreateContentController()
	{
		AnimationEndEvent = AnimationEndEvent ?? new OnAnimationEndEvent();
	}

	public void Show()
	{
		GetComponent<Animator>().SetTrigger("Show");
	}

	public void Hide()
	{
		GetComponent<Animator>().SetTrigger("Hide");
	}

	/// <summary>
	/// Animation event at the end of the hide and show animations.
	/// </summary>
	public void OnAnimationEnd(string animation_name)
	{
		AnimationEndEvent.Invoke(animation_name);
	}
}
