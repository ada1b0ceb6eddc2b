/*
 * Thin PlayerPrefs helpers: bools are stored as 1 or 0 ints, and Flush saves to disk.
 */
using UnityEngine;

public static class PlayerPrefsFast {
	/// <summary>
	/// boolをint(1/0)で保存（GetIntで読める）
	/// </summary>
	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void Flush() {
		PlayerPrefs.Save();
	}
}
