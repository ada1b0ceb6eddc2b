/*
 * Holds shared constants: rating levels, PlayerPrefs key strings, stage and hand limits, pose
 * counts per group and character counts; IsEnglishLanguage returns false unconditionally.
 */
using UnityEngine;

public class Define : MonoBehaviour {
	
	/// <summary>
	/// Rating levels in ascending order, from 0 to 2.
	/// </summary>
	public const int RATE_GOOD = 0;
	public const int RATE_GREAT = 1;
	public const int RATE_EXCELLENT = 2;

	public static string SAVE_ISFIRST = "SAVE_ISFIRST";
	/// <summary>
	/// Used as a prefix: StageSelectScene appends the stage index as three digits, so index 5 is
	/// stored under this value plus "005".
	/// </summary>
	public static string SAVE_STAGE_ISUNLOCK = "SAVE_AREA_ISUNLOCK";
	public static string SAVE_STAGE_VALUATION = "SAVE_StAGE_VALUATION";
	public static string SAVE_POSE_ISUNLOCK = "SAVE_POSE_ISUNLOCK";
	public static string SAVE_POINT = "SAVE_POINT";
	public static string SAVE_SELECT_HAND = "SAVE_SELECT_HAND";
	public static string SAVE_SELECT_STAGE = "SAVE_SELECT_STAGE";
	public static string SAVE_SELECT_STAGE_NO = "SAVE_SELECT_STAGE_NO";
	public static string SAVE_ENDLESS_SCORE = "SAVE_ENDLESS_SCORE";
	public static string SAVE_ISFIRST_CHALLENGE = "SAVE_ISFIRST_CHALLENGE";
	public static string SAVE_STAGE_RELEASE = "SAVE_STAGE_RELEASE";

	/// <summary>
	/// Matches StageSelectScene's layout of 12 stages per page over pages 0 to 4 (60 / 12 = 5
	/// pages).
	/// </summary>
	public static int MAX_STAGE = 60;
	public static int MAX_HAND = 16;

	/// <summary>
	/// The three pose groups total 40 (24 + 12 + 4), the count StageSelectScene.DebugButtonDown
	/// unlocks.
	/// </summary>
	public const int POSE_SAITOU_NUM = 24;
	public const int POSE_TAKASHI_NUM = 12;
	public const int POSE_PAIR_NUM = 4;

	public static int CHAR_NUM_CLEAR_S_S = 9;
	public static int CHAR_NUM_CLEAR_S_T = 4;
	public static int CHAR_NUM_CLEAR_M = 5;
	public static int CHAR_NUM_GAMEOVER_S_S = 9;
	public static int CHAR_NUM_GAMEOVER_S_T = 4;
	public static int CHAR_NUM_GAMEOVER_M = 6;

	public const int APP_VERSION_NO_ANDROID = 1;
	public const int APP_VERSION_NO_IOS = 1;

	public const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";
	public const int REVIEW_VERSION_NO = 0;

	public static string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";

	public static string TEXTURE_ENGLISH_NAME = "_english";

	public static bool IsEnglishLanguage ()
	{
		return false;
	}
}
