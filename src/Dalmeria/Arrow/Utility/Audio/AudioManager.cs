/*
 * Static front end for game audio, forwarding to DSM. Setup creates a GameObject carrying a DSM
 * component and loads every SYSTEM_SE clip from Resources. Clips are grouped in banks: bank info
 * is read from JSON, and clips then come from Resources or from an AssetBundle whose main asset is
 * a TextAsset holding that JSON. BGM is spread over two banks. "BGM" is filled from Resources and
 * "BGM_ASSET" from the bundle "Sound/BGM_ASSET", and load, clear and play each check these in a
 * set order. Play calls return an int slot handle, or INVALID_HANDLE when nothing started. The two
 * static fields remember the last PlayBGM so StopBGM and IsPlayingBGM need no handle from the
 * caller.
 */
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Debug;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Audio
{
	public class AudioManager : MonoBehaviour
	{
		/// <summary>
		/// Returned by every play call that starts nothing; Stop and StopBGM treat it as a no-op,
		/// so a failed play's result can be passed straight to them.
		/// </summary>
		public const int INVALID_HANDLE = -1;
        public const int HANDLE_ID_MAX  = 16777215;
		public const float DEFAULT_FADE_TIME = 2.5f;
		
        /// <summary>
        /// Written only by PlayBGM; a new PlayBGM overwrites both fields without stopping the
        /// earlier slot.
        /// </summary>
        private static string s_bgm_cue_name = string.Empty;
        private static int s_bgm_play_id = INVALID_HANDLE;

		public static bool Initialize(int bgm_num, int se_num, int voice_num)
        {
            return InitailizeTanzania();
        }
        public static bool InitailizeTanzania()
        {
            GameObject obj = new GameObject("_AudioManagerTanzania");
            obj.AddComponent<DSM>();
            // With no clip name this loads the whole SYSTEM_SE bank, which PlaySECommon relies on.
            LoadClip("SYSTEM_SE");
            return true;
        }
        public static void LoadBankInfo(string jsonstr)
        {
            DSM.ReadBank(jsonstr);
        }
        public static void ClearBankInfo(string bank_name)
        {
            DSM.RemoveBank(bank_name);
        }
        /// <summary>
        /// Both overloads register the bank first, then read every clip when clip_name is empty or
        /// only the named one otherwise.
        /// </summary>
        public static void LoadClip(string bank_name , string clip_name = "")
        {
            DSM.SetBankWithoutClip(bank_name);
            if (string.IsNullOrEmpty(clip_name))
            {
                DSM.ReadClipsFromResources(bank_name);
            }
            else
            {
                DSM.ReadClipSingleFromResources(bank_name , clip_name);
            }
        }
        public static void LoadClip(AssetBundle asset_bundle, string bank_name, string clip_name = "")
        {
            DSM.SetBankWithoutClip(bank_name);
            if (string.IsNullOrEmpty(clip_name))
            {
                DSM.ReadClipsFromAssetBundle(bank_name , asset_bundle);
            }
            else
            {
                DSM.ReadClipSingleFromAssetBundle(bank_name , clip_name , asset_bundle);
            }
        }
        /// <summary>音声の登録</summary>
        public static void LoadClipBGM(string clip_name)
        {
            // Only the empty string is rejected here; a null clip_name goes on to the bank checks.
            if ( clip_name == string.Empty )
            {
                DebugLog.System( "LoadClipBGM() no clip_name :" + clip_name , DebugLog.Level.WARNING);
                return;
            }
            // Resources first: if the "BGM" bank lists the clip, it loads from there and the
            // bundle is not touched.
            if(DSM.IsReadBankClip( "BGM" , clip_name))
            {
                LoadClip( "BGM" , clip_name );
                return;
            }
            
            // BGM_ASSETが無ければ読み込む
            if( !DSM.IsReadBank( "BGM_ASSET"))
            {
                // Needs the bundle already loaded through AssetCacheManager; if it is not, the
                // method returns without logging.
                AssetBundle asset_bundle = AssetCacheManager.GetAssetBundle( "Sound/BGM_ASSET" );
                
                if ( asset_bundle == null )
                {
                    return;
                }
                // バンク情報取得
				TextAsset text = (TextAsset)Instantiate( asset_bundle.mainAsset );
                // The bank info must be read before LoadClip so DSM knows the BGM_ASSET clip list.
                LoadBankInfo( text.text );
                // クリップ情報登録
                LoadClip( asset_bundle , "BGM_ASSET" , clip_name );
                return;
            }
            // BGM_ASSETが読み込まれていて、指定のクリップがあれば読み込む
            if( DSM.IsReadBankClip( "BGM_ASSET" , clip_name))
            {
                AssetBundle asset_bundle = AssetCacheManager.GetAssetBundle( "Sound/BGM_ASSET" );
                LoadClip( asset_bundle , "BGM_ASSET" , clip_name );
                return;
            }
            DebugLog.System( "LoadClipBGM() no clip_name :" + clip_name , DebugLog.Level.WARNING);
            
        }
        /// <summary>アセットバンドルから音声の登録</summary>
        public static void LoadClipResidentAssetBundle( string asset_bundle_name , string bank_name , string clip_name = "")
        {
            // ウェイト時間の都合で確率的にAssetBundleが読み込まれてないことがあるので個別に判定追加
            AssetBundle asset_bundle = AssetCacheManager.GetAssetBundle( asset_bundle_name );
            // Returning here leaves DSM untouched, so the caller can simply call again once the
            // bundle is present.
            if( asset_bundle == null )
            {
                DebugLog.System( "AssetBundle not loaded :" + asset_bundle_name , DebugLog.Level.WARNING );
                return;
            }
            // 既にバンク情報登録してたらスキップ
            if( !DSM.IsReadBank( bank_name ))
            {
				TextAsset text = (TextAsset)Instantiate( asset_bundle.mainAsset );
                LoadBankInfo( text.text );
            }
            LoadClip( asset_bundle , bank_name , clip_name);
        }

        /// <summary>
        /// Resources loads run asynchronously here; poll IsLoad until it is true before playing.
        /// </summary>
        public static void LoadClipASync(string bank_name , string clip_name = "")
        {
            DSM.SetBankWithoutClip(bank_name);
            if (string.IsNullOrEmpty(clip_name))
            {
                DSM.ReadClipsFromResourcesAsync(bank_name);
            }
            else
            {
                DSM.ReadClipSingleFromResourcesAsync(bank_name , clip_name);
            }
        }
        /// <summary>
        /// Nothing asynchronous happens for bundles: this runs the synchronous LoadClip.
        /// </summary>
        public static void LoadClipASync(AssetBundle asset_bundle, string bank_name, string clip_name = "")
        {
            LoadClip(asset_bundle, bank_name , clip_name);
        }
        public static bool IsLoad()
        {
            // True when DSM reports no load in progress, the inverse of IsLoadNow.
            return !DSM.IsLoadNow();
        }
        public static void ClearClip(string bank_name , string clip_name = "")
        {
            // An empty clip_name clears the whole bank rather than one clip.
            if (string.IsNullOrEmpty(clip_name))
            {
                DSM.ClearBank(bank_name);
            }
            else
            {
                DSM.ClearSingleClip(bank_name , clip_name);
            }
        }
        /// <summary>音声の削除</summary>
        public static void ClearClipBGM(string clip_name)
        {
            if ( clip_name == string.Empty )
            {
                DebugLog.System( "ClearClipBGM() no clip_name :" + clip_name , DebugLog.Level.WARNING);
                return;
            }
            // Checks "BGM" before "BGM_ASSET", the same order as LoadClipBGM; a clip in neither is
            // left alone with no log.
            if( DSM.IsReadBankClip( "BGM" , clip_name))
            {
                ClearClip( "BGM" , clip_name );
                return;
            }
            if( DSM.IsReadBank( "BGM_ASSET"))
            {
                if( DSM.IsReadBankClip( "BGM_ASSET" , clip_name))
                {
                    ClearClip( "BGM_ASSET" , clip_name );
                    return;
                }
            }
        }
        /// <summary>SEの再生</summary>
		public static int PlayBank(string bank_name, string cue_name, float delay_time = 0.0f)
        {
            // Until DSM reports ready, nothing plays and INVALID_HANDLE is returned.
            if (!DSM.IsReady())
            {
                return AudioManager.INVALID_HANDLE;
            }
            return DSM.PlayDelayed(bank_name , cue_name , delay_time);
        }
        /// <summary>BGMの再生</summary>
        public static int PlayBGM(string cue_name, float delay_time = 0.0f)
        {
            // The cue is recorded before playing, so it stays set even when the returned handle is
            // INVALID_HANDLE.
            s_bgm_cue_name = cue_name;

            // A cue listed in BGM_ASSET wins; anything else is sent to the "BGM" bank.
            if( DSM.IsReadBankClip( "BGM_ASSET" , cue_name))
            {
                s_bgm_play_id = PlayBank( "BGM_ASSET" , cue_name , delay_time);
            }
            else
            {
                s_bgm_play_id = PlayBank( "BGM" , cue_name , delay_time);
            }
            return s_bgm_play_id;
        }
        public static int PlayBGMNoRegist(string cue_name, float delay_time = 0.0f)
        {
            // Same bank choice as PlayBGM, but the static fields are left unchanged, so StopBGM
            // and IsPlayingBGM never see this slot.
            int ret = INVALID_HANDLE;

            if( DSM.IsReadBankClip( "BGM_ASSET" , cue_name))
            {
                ret = PlayBank( "BGM_ASSET" , cue_name , delay_time);
            }
            else
            {
                ret = PlayBank( "BGM" , cue_name , delay_time);
            }
            return ret;
        }
        /// <summary>システムSEの再生</summary>
		public static int PlaySECommon(string cue_name, float delay_time = 0.0f)
        {
            return PlayBank( "SYSTEM_SE" , cue_name , delay_time);
        }
        /// <summary>再生してるかチェック</summary>
        public static bool IsPlaying(int slot_id)
        {
            return DSM.IsPlaying(slot_id);
        }
        /// <summary>BGMが再生してるかチェック</summary>
        public static bool IsPlayingBGM()
        {
            // With no recorded BGM handle, DSM is not asked at all.
            if( s_bgm_play_id == INVALID_HANDLE ) return false;
            return DSM.IsPlaying( s_bgm_play_id );
        }
        /// <summary>音楽の左右調節</summary>
        public static void SetPan(float pan_param, int slot_id)
        {
            DSM.Pan(pan_param, slot_id);
        }
        /// <summary>停止</summary>
		public static void Stop (int slot_id, float fade_time = 0.0f)
		{
			if ( slot_id == INVALID_HANDLE ) return;

			// Zero or negative fade times stop at once; only a positive time fades.
			if( fade_time > 0.0f)
			{
				DSM.FadeOutSlot( fade_time , slot_id );
			}
			else
			{
				DSM.Stop( slot_id );
			}
        }
        public static void Stop(int slot_id, string bank_name, string cue_name, float fade_time = 0.0f)
        {
            if (slot_id == INVALID_HANDLE) return;

            // The bank and cue names are used only for the immediate stop; the fade path uses the
            // slot alone.
            if (fade_time > 0.0f)
            {
                DSM.FadeOutSlot(fade_time, slot_id);
            }
            else
            {
                DSM.Stop(bank_name, cue_name, slot_id);
            }
        }
        public static void StopBGM( float fade_time = 0.0f )
        {
            // Does nothing until PlayBGM has run; the fields are not cleared afterward, so
            // IsPlayingBGM then depends on DSM's answer for the old handle.
            if( string.IsNullOrEmpty( s_bgm_cue_name ) || s_bgm_play_id == INVALID_HANDLE )
                return;

            if( fade_time > 0.0f )
            {
                DSM.FadeOutSlot( fade_time , s_bgm_play_id );
            }
            else
            {
                DSM.Stop( s_bgm_play_id );
            }
        }

		public static void StopAll()
		{
			DSM.StopAll ();
		}

		public static void PauseAll()
		{
			DSM.PauseAll ();
		}

		public static void RestartAll()
		{
			DSM.RestartAll ();
		}

		public static void StartFadeInAll(float time)
		{
			DSM.FadeIn (time);
		}

		public static void StartFadeOutAll(float time)
		{
			DSM.FadeOut (time);
		}

		/// <summary>カテゴリー　追加するときは新しくEnum追加</summary>
		public enum CategoryType
		{
			MASTER	= 0,
			BGM		= 1,
			SE		= 2,
            VOICE   = 3,
			NUM
		};

		/// <summary>選択したカテゴリーの音量調節</summary>
		public static void SetVolume (CategoryType type, float volume)
		{
			// MASTER goes to the master volume; the other kinds map to the named DSM categories,
			// and NUM has no case, so it changes nothing.
			switch (type) {
			case CategoryType.MASTER:
				DSM.SetMasterVolume (volume);
				break;
			case CategoryType.BGM:
                DSM.ChangeCategoryVolume("PG_BGM", volume);
				break;
			case CategoryType.SE:
                DSM.ChangeCategoryVolume("PG_SE", volume);
				break;
            case CategoryType.VOICE:
                DSM.ChangeCategoryVolume("PG_VOICE", volume);
                break;
			}
		}
		
		/// <summary>SEの再生</summary>
		public static int PlaySE(string name)
		{
			// PlaySE and PlayVoice play nothing: they only log a message and return
			// INVALID_HANDLE, and PlayBank is the call that plays.
			Dalmeria.Arrow.Utility.Debug.DebugLog.System("PlayBankを使用して下さい。" , Dalmeria.Arrow.Utility.Debug.DebugLog.Level.INFO);
			return INVALID_HANDLE;
		}
		/// <summary>ボイスの再生</summary>
		public static int PlayVoice(string name)
		{
			Dalmeria.Arrow.Utility.Debug.DebugLog.System("PlayBankを使用して下さい。" , Dalmeria.Arrow.Utility.Debug.DebugLog.Level.INFO);
			return INVALID_HANDLE;
		}

		public static void SetMute(bool mute)
		{
			// Acts on the global AudioListener, so it mutes every audio source. Unmuting sets the
			// volume to 1.0, not to any earlier value.
			AudioListener.volume = mute ? 0.0f : 1.0f;
		}

		public static bool IsMute()
		{
			// Reports mute whenever the listener volume is exactly 0, whichever code set it.
			return AudioListener.volume == 0.0f;
		}

		/// <summary>音声リスト</summary>
		public List <AudioClip>audio_clip_list;
	}
}
