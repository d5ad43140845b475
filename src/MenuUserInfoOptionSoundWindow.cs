/*
 * Edits BGM, sound effect and voice volumes. Instantiate parents the window to a given transform,
 * or else to the front layer. Start loads the three saved volumes into the gauges without
 * notification and then subscribes. After that, each gauge change writes its value to SaveData and
 * AudioManager at once. SaveData is written out only when the close finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Audio;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionSoundWindow : MonoBehaviour
{
	
	/// <summary> UIプレハブのサブフォルダパス.  </summary>
	private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/UserInfoOptionSoundWindow";
	
	[SerializeField]
	private MenuUserInfoOptionSoundVolumeGauge m_bgm_volume;
	
	[SerializeField]
	private MenuUserInfoOptionSoundVolumeGauge m_se_volume;
	
	[SerializeField]
	private MenuUserInfoOptionSoundVolumeGauge m_voice_volume;
	
	private Transform m_parent;

	public static MenuUserInfoOptionSoundWindow Instantiate(Transform parent = null)
	{
		GameObject window = (GameObject)GameObject.Instantiate(Resources.Load(WINDOW_PREFAB_PATH));
		MenuUserInfoOptionSoundWindow script = window.GetComponent<MenuUserInfoOptionSoundWindow>();
		// With no parent given, the window goes on the front layer if one exists.
		if(parent == null){
			GameObject front_object = ResidentUI2D.GetFrontGameObject();
			if(front_object)
			{
				window.GetComponent<Transform>().SetParent(front_object.transform, false);
			}
		}else{
			Transform trans = window.GetComponent<Transform>();
			trans.SetParent(parent, false);
			// Keeps the world x and y after parenting but sets world z to 0.
			trans.position = new Vector3(trans.position.x, trans.position.y, 0);
		}
		script.m_parent = parent;
		return script;
	}
	
	public void OnClose()
	{
		CommonSE.PlayCancel();
		this.GetComponent<BaseWindow>().OnClose();
	}

	public void OnOpenEnd ()
	{
	}
	
	public void OnCloseEnd()
	{
		// One save on close covers every volume change made while the window was open.
		SaveData.Save();
	}
	
	// Use this for initialization
	void Start ()
	{
		SaveData save = SaveData.GetInstance();
		m_bgm_volume.SetVolume(save.AudioVolumeBgm);
		m_se_volume.SetVolume(save.AudioVolumeSe);
		m_voice_volume.SetVolume(save.AudioVolumeVoice);
		// Listeners are added after SetVolume, which raises no event, so the initial load triggers
		// none of the handlers.
		m_bgm_volume.OnValueChanged.AddListener (this.onBgmVolumeChanged);
		m_se_volume.OnValueChanged.AddListener (this.onSeVolumeChanged);
		m_voice_volume.OnValueChanged.AddListener (this.onVoiceVolumeChanged);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void onBgmVolumeChanged()
	{
		float volume = m_bgm_volume.Volume;
		SaveData save = SaveData.GetInstance();
		save.AudioVolumeBgm = volume;
		// Applied at once, so the new BGM level is heard before the window closes; SE and voice
		// follow the same pattern below.
		AudioManager.SetVolume(AudioManager.CategoryType.BGM, volume);
	}
	
	private void onSeVolumeChanged()
	{
		float volume = m_se_volume.Volume;
		SaveData save = SaveData.GetInstance();
		save.AudioVolumeSe = volume;
		AudioManager.SetVolume(AudioManager.CategoryType.SE, volume);
	}
	
	private void onVoiceVolumeChanged()
	{
		float volume = m_voice_volume.Volume;
		SaveData save = SaveData.GetInstance();
		save.AudioVolumeVoice = volume;
	    AudioManager.SetVolume(AudioManager.CategoryType.VOICE, volume);
	}
}
