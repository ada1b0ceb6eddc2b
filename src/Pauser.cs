/*
 * Each Pauser registers itself, and the static Pause and Resume calls reach every registered one.
 * Pausing disables each enabled Behaviour on the same object, except the Pauser itself, and
 * remembers which ones it disabled. Resuming re-enables only those. A null list means "not
 * paused", so repeated Pause or Resume calls do nothing extra.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ポーズ管理: このコンポーネントを付けたオブジェクトのBehaviourをまとめて停止・再開する
/// </summary>
public class Pauser : MonoBehaviour {
	private static List<Pauser> targets = new List<Pauser>();	// ポーズ対象
	public static bool isPause;

	private List<Behaviour> pauseBehavs;	// 停止させたBehaviour

	void Start () {
		// Registration happens in Start, so an object that has not started yet is not reached by
		// Pause.
		targets.Add(this);
	}

	void OnDestroy () {
		targets.Remove(this);
	}

	void OnPause () {
		if (pauseBehavs != null) {
			return;
		}
		pauseBehavs = new List<Behaviour>();
		foreach (Behaviour b in GetComponents<Behaviour>()) {
			// Behaviours that were already disabled are not recorded, so Resume leaves them
			// disabled.
			if (b != this && b.enabled) {
				b.enabled = false;
				pauseBehavs.Add(b);
			}
		}
	}

	void OnResume () {
		if (pauseBehavs == null) {
			return;
		}
		foreach (Behaviour b in pauseBehavs) {
			if (b != null) {
				b.enabled = true;
			}
		}
		pauseBehavs = null;
	}

	public static void Pause () {
		isPause = true;
		foreach (Pauser p in targets) {
			if (p != null) p.OnPause();
		}
	}

	public static void Resume () {
		isPause = false;
		foreach (Pauser p in targets) {
			if (p != null) p.OnResume();
		}
	}

	/// <summary>
	/// シーン切り替え前に登録を消す
	/// </summary>
	public static void PauseObjClear () {
		targets.Clear();
	}
}
