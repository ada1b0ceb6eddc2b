/*
 * Runs an action after a delay using a coroutine on this component; WaitForSeconds follows
 * Time.timeScale, so a timeScale of 0 holds it.
 */
using UnityEngine;
using System.Collections;

public class MonoBehaviourExtension : MonoBehaviour {
	/// <summary>
	/// 指定秒数後に処理を実行（Unityの時間で待つ。TimeManager.TimeScaleの影響は受けない）
	/// </summary>
	public void WaitAfterExec(float seconds, System.Action action) {
		StartCoroutine(WaitAfterExecCoroutine(seconds, action));
	}

	private IEnumerator WaitAfterExecCoroutine(float seconds, System.Action action) {
		yield return new WaitForSeconds(seconds);
		action();
	}
}
