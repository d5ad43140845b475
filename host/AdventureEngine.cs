// The engine's part of the story scene player (AdventureManager), which Unity does from the animator
// controllers its prefabs hold: the animators' entry states (fader Init, portraits OffStage on the base layer
// and Darken on the Effect layer), and the clip-end events its page transitions wait for (the first one
// awaited, a frame after it is asked for). QuestPrefabs puts it on the player's prefabs, so it runs wherever
// the player does (quest map, battle). No game rule lives here.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Arrow.Host
{
	public class AdventureEngine : MonoBehaviour
	{
		private void Start()
		{
			transform.Find("m_fade").GetComponent<Animator>().Play("Base Layer.Init", 0);
			foreach (string side in new[] { "m_left_character", "m_right_character" })
			{
				Animator chara = transform.Find(side).GetComponent<Animator>();
				chara.Play("Base Layer.OffStage", 0);
				chara.Play("Effect.Darken", 1);
			}
		}

		private void Update()
		{
			AdventureManager adv = GetComponent<AdventureManager>();
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			object player = typeof(AdventureManager).GetField("m_player", flags).GetValue(adv);
			object transition = player.GetType().GetField("m_page_transition_manager", flags).GetValue(player);
			Dictionary<string, bool> waits = (Dictionary<string, bool>)transition.GetType().GetProperty("EndWaitEvents", flags).GetValue(transition);
			foreach (string event_name in waits.Keys)
			{
				adv.OnEventEnd(event_name);
				break;
			}
		}
	}
}
