using UnityEngine;

//
// 時間管理
//
//

public class TimeManager : SingletonMonoBehaviour<TimeManager> {
	#region PublicField宣言
	/// <summary>
	/// Static and shared by every scene; the value carries over after a scene change.
	/// </summary>
	public static float		TimeScale = 1f;			// ゲーム内タイムスケール
	#endregion
	#region DeltaTimeプロパティ宣言
	public static float	 	DeltaTime{
		get{
			// Example: deltaTime 0.016 with TimeScale 0 gives 0, so anything moved by DeltaTime
			// stops during Pause.
			return Time.deltaTime * TimeScale;		// TimeScaleに対応したTime.deltaTimeを返却
		}
	}
	#endregion

	public float			totalTime;				// ゲーム開始からの経過時間
	public System.DateTime	nowTime;				// 得時間

	void Awake () {
		Init ();
	}

	void Init () {

	}

	// Update is called once per frame
	void Update () {
		// Real time since launch, so it keeps counting through Pause and Time.timeScale changes.
		totalTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// ゲーム内経過時間を停止
	/// </summary>
	public static void Pause(){
		TimeScale = 0f;
	}

	/// <summary>
	/// ゲーム内経過時間を再開
	/// </summary>
	public static void Resume(){
		TimeScale = 1f;
	}
}
