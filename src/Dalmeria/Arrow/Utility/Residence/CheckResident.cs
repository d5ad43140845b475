/*
 * On Awake, creates a scene-persistent object holding a ResidentManager unless one already exists,
 * then destroys its own game object on its first Update.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using UnityEngine;

	public class CheckResident : MonoBehaviour
	{
		static public bool IsInitialized()
		{
			return ResidentManager.IsExist();
		}

		void Awake()
		{
			if ( !IsInitialized() )
			{
				GameObject game_object = new GameObject("_ResidentManager");
				DontDestroyOnLoad ( game_object );
				game_object.AddComponent<ResidentManager>();
			}
		}

		void Update()
		{
			Destroy( gameObject );
		}
	}
}
