using UnityEngine;

/// <summary>
/// シングルトン基底: 最初に見つかったインスタンスを保持し、破棄されたら探し直す
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			// Works inside the first object's Awake too, so a later copy can compare itself with it.
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
