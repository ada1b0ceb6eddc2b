/*
 * Plays looping BGM and one-shot SE, looking clips up by name in two arrays, from one instance
 * kept across scenes. Awake destroys later copies, adds two AudioSources and loads the saved
 * on/off flag into both global volumes. The BGM's actual volume is the volume passed to PlayBGM
 * times the global BGM volume. UpdateBGM is where that product is applied and where the loop is
 * started or stopped to follow the global volume. ChangeVolume saves the setting so it is restored
 * on the next launch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// BGM・SE管理（シーンをまたいで残る）。クリップ名はAUDIO_NAMEの値
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager> {
	private const string SAVE_SOUND_ISON = "SAVE_SOUND_ISON";	// サウンド設定 1:ON 0:OFF

	public AudioClip[] bgm_list;
	public AudioClip[] se_list;

	/// <summary>
	/// gameover_0を鳴らした直後か（リザルトで同じボイスを避ける）
	/// </summary>
	public bool IsDuplicate { get; set; }

	private AudioSource bgm_source;
	private AudioSource se_source;
	private float bgm_volume = 1f;		// 全体のBGM音量（0でOFF）
	private float se_volume = 1f;		// 全体のSE音量（0でOFF）
	private float bgm_base_volume = 1f;	// PlayBGMで指定された音量
	private bool bgm_playing;

	void Awake () {
		// Instance finds the first AudioManager, so every later copy sees a different object and
		// destroys itself before doing any setup.
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		bgm_source = gameObject.AddComponent<AudioSource>();
		bgm_source.loop = true;
		se_source = gameObject.AddComponent<AudioSource>();
		// The saved int is 1 or 0, so after loading both volumes are exactly 1 or 0; a missing key
		// counts as on.
		bgm_volume = se_volume = PlayerPrefs.GetInt(SAVE_SOUND_ISON, 1);
	}

	private static AudioClip FindClip (AudioClip[] list, string name) {
		// A null list is treated as empty, null entries are skipped, and the first clip with a
		// matching name wins.
		AudioClip clip = System.Array.Find(list ?? new AudioClip[0], c => c != null && c.name == name);
		if (clip == null) {
			Debug.LogWarning("AudioClip not found: " + name);
		}
		return clip;
	}

	public void PlaySE (string name, float delay = 0f) {
		// While SE are muted the request is dropped entirely and is not queued.
		if (se_volume <= 0f) {
			return;
		}
		AudioClip clip = FindClip(se_list, name);
		if (clip == null) {
			return;
		}
		if (delay > 0f) {
			StartCoroutine(PlaySEDelayed(clip, delay));
		} else {
			se_source.PlayOneShot(clip);
		}
	}

	private IEnumerator PlaySEDelayed (AudioClip clip, float delay) {
		// The wait uses real time, so Time.timeScale 0 during the pause menu does not hold the
		// sound back; the volume is checked again because sound may have been turned off during
		// the wait.
		yield return new WaitForSecondsRealtime(delay);
		if (se_volume > 0f) {
			se_source.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// BGM再生（ループ）。同じ曲が鳴っていれば音量だけ変える
	/// </summary>
	public void PlayBGM (string name, float volume, float delay = 0f) {
		AudioClip clip = FindClip(bgm_list, name);
		if (clip == null) {
			return;
		}
		// The requested volume is stored even when the same clip is already playing, so a later
		// mute and unmute restores it.
		bgm_base_volume = volume;
		// The same clip already playing only has its volume changed and is not restarted; for
		// example, volume 0.5 with the global volume at 1 gives 0.5.
		if (bgm_playing && bgm_source.clip == clip) {
			bgm_source.volume = bgm_base_volume * bgm_volume;
			return;
		}
		// Stopping first clears bgm_playing, so UpdateBGM will start the new clip.
		StopBGM();
		bgm_source.clip = clip;
		UpdateBGM(delay);
	}

	public void StopBGM () {
		if (bgm_playing) {
			bgm_source.Stop();
			bgm_playing = false;
		}
		// The clip is cleared, so a later volume change cannot restart the stopped BGM.
		bgm_source.clip = null;
	}

	/// <summary>
	/// サウンドONか
	/// </summary>
	public bool isBgmVolume () {
		return bgm_volume > 0f;
	}

	/// <summary>
	/// サウンドON/OFF切り替え（設定は保存する）
	/// </summary>
	public void ChangeVolume (float bgm, float se) {
		se_volume = se;
		// Only the BGM value decides the saved flag; the SE volume is not saved on its own.
		PlayerPrefs.SetInt(SAVE_SOUND_ISON, bgm > 0f ? 1 : 0);
		PlayerPrefs.Save();
		ChangeBGMVolume(bgm);
	}

	public void ChangeBGMVolume (float volume) {
		bgm_volume = volume;
		UpdateBGM(0f);
	}

	// 音量0なら止め、音量があって止まっていれば鳴らす
	private void UpdateBGM (float delay) {
		// The volume is applied even while stopped, so it is correct when playback resumes.
		bgm_source.volume = bgm_base_volume * bgm_volume;
		if (bgm_volume <= 0f) {
			if (bgm_playing) {
				bgm_source.Stop();
				bgm_playing = false;
			}
		} else if (!bgm_playing && bgm_source.clip != null) {
			// Playback restarts from the clip's beginning; volume changes pass a delay of 0.
			bgm_source.PlayDelayed(delay);
			bgm_playing = true;
		}
	}
}
