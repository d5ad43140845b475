/*
 * Runs the tutorial opening. On Start a coroutine waits for the asset cache, loads the voice bank
 * asset and the intro BGM, then raises IsLoaded. StartTutorialOpening shows the display objects,
 * enables the animator and plays the intro BGM. OnCloseEnd, also reached through OnWaitEnd,
 * releases that audio and asset and raises IsEnd. The four public flags are the shared state
 * through which other code can follow the sequence.
 */
using UnityEngine;
using System.Collections;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Battle;

namespace Dalmeria.Arrow.Menu.Tutorial{
	public class TutorialOpening : MonoBehaviour{
		private const string SE_NAME = "JVO_C_01_00";
		private const string SE_ASSET = "Sound/JVO_C_01_00";

		[SerializeField] private Animator		m_animator      = null;
		[SerializeField] private bool			m_is_frame_display;
		[SerializeField] private bool			m_is_text_display;
		[SerializeField] private bool			m_is_loaded;
		[SerializeField] private bool			m_is_end;

		[SerializeField] private TextAsset		m_bank          = null;
		[SerializeField] private GameObject[]	m_disp_objects  = null;

		public bool IsFrameDisplay{
			get{ return m_is_frame_display;}
			set{ m_is_frame_display = value;}
		}
	
		public bool IsTextDisplay{
			get{ return m_is_text_display;}
			set{ m_is_text_display = value;}
		}

		public bool IsLoaded{
			get{ return m_is_loaded;}
			set{ m_is_loaded = value;}
		}

		public bool IsEnd{
			get{ return m_is_end;}
			set{ m_is_end = value;}
		}

		/// <summary>
		/// Resets the flags to the start state: frame shown, text hidden, nothing loaded, not
		/// ended.
		/// </summary>
		public void Awake(){
			this.IsFrameDisplay = true;
			this.IsTextDisplay = false;
			this.IsLoaded = false;
			this.IsEnd = false;
		}

		public void OnDestroy(){
			this.IsFrameDisplay = false;
		}

		public void Start(){
			StartCoroutine(loadAndInit());
		}


		public void OnOpenEnd(){
			IsTextDisplay = true;
		}

		/// <summary>
		/// Releases what loadAndInit loaded (intro BGM, voice clip, bank info and the COMMON-group
		/// asset) before raising IsEnd, so IsEnd being true means this audio has been cleared.
		/// </summary>
		public void OnCloseEnd(){
			AudioManager.ClearClipBGM("BGM_ADV_INTRO");
			AudioManager.ClearClip(SE_NAME);
			AudioManager.ClearBankInfo(SE_NAME);
			AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.COMMON, SE_ASSET);

			IsEnd = true;
		}

		public void OnWaitEnd(){
			OnCloseEnd();
		}

		public void PlayAnimeOpBgm(){
			AudioManager.StopBGM(2.5f);

			BattleSystemManager.GetInstance().PlayBGM(BattleSystemManager.BGM_TYPE.OP_TUTORIAL);
		}
		public void StartTutorialOpening(){
			for(int i = 0; i < m_disp_objects.Length; i++){
				m_disp_objects[i].SetActive(true);
			}
			m_animator.enabled = true;

			AudioManager.PlayBGM("BGM_ADV_INTRO");
		}

		private IEnumerator loadAndInit(){
			while(!AssetCacheManager.IsReady()){
				yield return null;
			}

			AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.COMMON, SE_ASSET);
			// Polls each frame until the download is no longer in progress; any other status,
			// failure included, moves on to the null check below.
			while(AssetCacheManager.GetAssetBundleDLStatus(SE_ASSET) == AssetCacheManager.DLStatus.DOWNLOADING){
				yield return null;
			}

			AssetBundle ab = AssetCacheManager.GetAssetBundle(SE_ASSET);
			if(ab != null){
				TextAsset ta = (TextAsset)Instantiate(ab.mainAsset);
				AudioManager.LoadBankInfo(ta.text);
				AudioManager.LoadClip(ab, SE_NAME);
			}

			// The intro BGM is loaded even when the voice bundle was missing, and IsLoaded is
			// raised either way.
			AudioManager.LoadClipBGM("BGM_ADV_INTRO");

			IsLoaded = true;
			yield break;
		}

		private void playVoice(string cue_name){
			AudioManager.PlayBank(SE_NAME, cue_name, 0);
		}
	}
}
