/*
 * Debug panel for choosing or typing the API and asset base URLs held in HTTPManager's static
 * properties. Radio toggles map by index onto API_URLS and DATA_URLS. Index 2 is the free-text
 * choice: picking it keeps the input field's text, and edits to the field are pushed only while
 * toggle 2 is on. Update polls for an HTTPManager in the scene, and the first time one is found,
 * connectManager sets the toggles and fields to match the current URLs.
 */
using Dalmeria.Arrow.Utility.Network;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.DebugOptionScene
{
	public class DebugOptionSceneNetwork : MonoBehaviour
	{
		[SerializeField, HideInInspector] HTTPManager m_manager = default(HTTPManager);
		[SerializeField] Toggle[] m_api_url_toggles = default(Toggle[]);
		[SerializeField] InputField m_api_url_input_field = default(InputField);
		[SerializeField] Toggle[] m_data_url_toggles = default(Toggle[]);
		[SerializeField] InputField m_data_url_input_field = default(InputField);

		[SerializeField] Toggle[] m_first_connection_toggles = default(Toggle[]);
		[SerializeField] Toggle[] m_fallback_connection_toggles = default(Toggle[]);

		/// <summary>
		/// Entries line up with ApiUrlToggles by index, and the null at index 2 marks the
		/// custom-URL toggle.
		/// </summary>
		readonly string[] API_URLS = new string[]
		{
			"http://game-server.example/client02/",
			"http://203.0.113.10/arw-china/",
			null,
			"http://game-server.example/planner/",
            "http://game-server.example/client01/",
            "http://game-server.example/client03/"
        };

		/// <summary>
		/// Indexes 0 and 5 hold the same URL, so connectManager's first-match lookup selects toggle
		/// 0 for it; index 3 matches an empty base URL.
		/// </summary>
		readonly string[] DATA_URLS = new string[]
		{
			"http://game-server.example/~data01/AssetBundle01/",
			"http://203.0.113.10/arw-china-data/",
			null,
			String.Empty,
			"file://",
            "http://game-server.example/~data01/AssetBundle01/"
        };

		public HTTPManager Manager
		{
			get { return m_manager; }
			set { m_manager = value; }
		}

		public Toggle[] ApiUrlToggles
		{
			get { return m_api_url_toggles; }
			set { m_api_url_toggles = value; }
		}

		public InputField ApiUrlInputField
		{
			get { return m_api_url_input_field; }
			set { m_api_url_input_field = value; }
		}

		public Toggle[] DataUrlToggles
		{
			get { return m_data_url_toggles; }
			set { m_data_url_toggles = value; }
		}

		public InputField DataUrlInputField
		{
			get { return m_data_url_input_field; }
			set { m_data_url_input_field = value; }
		}

		public Toggle[] FirstConnectionToggles
		{
			get { return m_first_connection_toggles; }
			set { m_first_connection_toggles = value; }
		}

		public Toggle[] FallbackConnectionToggles
		{
			get { return m_fallback_connection_toggles; }
			set { m_fallback_connection_toggles = value; }
		}

		/// <summary>
		/// API URLのラジオボタン.
		/// </summary>
		public void OnApiUrlRadioButton(int index)
		{
			// A null entry leaves the typed text in place, so choosing the custom toggle applies
			// the field's current contents.
			if (API_URLS[index] != null)
			{
				ApiUrlInputField.text = API_URLS[index];
			}
			HTTPManager.ApiUrl = ApiUrlInputField.text;
		}

		/// <summary>
		/// API URLの入力された時.
		/// </summary>
		public void OnApiUrlInputFieldValueChanged()
		{
			// Typing takes effect only while the custom toggle is selected; otherwise the chosen
			// preset stays active.
			if (ApiUrlToggles[2].isOn)
			{
				HTTPManager.ApiUrl = ApiUrlInputField.text;
			}
		}

		public void OnDataUrlRadioButton(int index)
		{
			if (DATA_URLS[index] != null)
			{
				DataUrlInputField.text = DATA_URLS[index];
			}
			HTTPManager.AssetBaseUrl = DataUrlInputField.text;
		}

		public void OnDataUrlInputFieldValueChanged()
		{
			if (DataUrlToggles[2].isOn)
			{
				HTTPManager.AssetBaseUrl = DataUrlInputField.text;
			}
		}

		public void OnFirstConnectionRadioButton(int index)
		{
			switch (index)
			{
				case 0:
					
					break;
				case 2:
					
					break;
				case 3:
					
					break;
			}
		}

		public void OnFallbackConnectionRadioButton(int index)
		{
			switch (index)
			{
				case 0:
					
					break;
				case 2:
					
					break;
				case 3:
					
					break;
			}
		}

		public void Update()
		{
			if (getManager() != null)
			{
				
			}
		}

		HTTPManager getManager()
		{
			// The scene search repeats each frame until a manager is found; after that it is
			// cached, so the UI sync runs once.
			if (Manager == null)
			{
				var manager = FindObjectOfType<HTTPManager>();
				if (manager != null)
				{
					Manager = manager;
					connectManager();
				}
			}
			return Manager;
		}

		void connectManager()
		{
			// Pairs each URL with its index, skips the null custom slot, and takes the first exact
			// match; e.g. a URL equal to entry 3 turns on ApiUrlToggles[3].
			var api_params = API_URLS.Select((x, i) => new { url = x, index = i }).Where(x => x.url != null).Where(x => x.url == HTTPManager.ApiUrl).FirstOrDefault();
			if (api_params != null)
			{
				ApiUrlToggles[api_params.index].isOn = true;
			}
			else
			{
				// With no preset match, the current URL is copied into the field before the custom
				// toggle is turned on.
				ApiUrlInputField.text = HTTPManager.ApiUrl;
				ApiUrlToggles[2].isOn = true;
			}

			var data_params = DATA_URLS.Select((x, i) => new { url = x, index = i }).Where(x => x.url != null).Where(x => x.url == HTTPManager.AssetBaseUrl).FirstOrDefault();
			if (data_params != null)
			{
				DataUrlToggles[data_params.index].isOn = true;
			}
			else
			{
				DataUrlInputField.text = HTTPManager.AssetBaseUrl;
				DataUrlToggles[2].isOn = true;
			}
		}
	}
}
