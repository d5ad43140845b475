/*
 * Turns a reverb preset name from sound data into Unity's AudioReverbPreset, matching the name
 * case-insensitively.
 */
using UnityEngine;
using System;

internal partial class DSM : MonoBehaviour
{
	// ---------------------------------------------------------------------------
	// SoundWork の Filter / Reverb_Preset に書かれたプリセット名（"Cave", "Hallway" ...）を
	// AudioReverbPreset に変換する。大文字小文字は区別しない。知らない名前は Off（リバーブなし）
	// ---------------------------------------------------------------------------

	static AudioReverbPreset GetReverbFilter(string preset_name)
	{
		AudioReverbPreset preset;
		// A null or empty name skips the parse, and a name TryParse rejects also leaves the preset
		// Off.
		if (string.IsNullOrEmpty(preset_name) || !Enum.TryParse<AudioReverbPreset>(preset_name, true, out preset))
		{
			preset = AudioReverbPreset.Off;
		}
		return preset;
	}
}
