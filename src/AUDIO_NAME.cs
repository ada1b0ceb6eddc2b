/*
 * Holds the names of the game's background music and sound effect clips as compile-time constants,
 * so code can name a clip through an identifier instead of a string literal. Background music
 * names are capitalized, while each sound effect name is the lower-case suffix of its constant.
 * Many effects come in numbered families, such as clear, gameover, pose and start, whose names
 * equal a prefix joined with an index. Because these are const fields, their values are copied
 * into calling code at compile time, so changing one means rebuilding the code that uses it.
 */
using UnityEngine;

/// <summary>
/// オーディオ名
/// </summary>
public static class AUDIO_NAME {
	// BGM
	public const string BGM_COLLECTION		= "Collection";
	/// <summary>
	/// The five main-game tracks are numbered 1 to 5, unlike the sound effect families, which start
	/// at 0; for example "MainGame" + 3 gives "MainGame3".
	/// </summary>
	public const string BGM_MAINGAME1		= "MainGame1";
	public const string BGM_MAINGAME2		= "MainGame2";
	public const string BGM_MAINGAME3		= "MainGame3";
	public const string BGM_MAINGAME4		= "MainGame4";
	public const string BGM_MAINGAME5		= "MainGame5";
	/// <summary>
	/// BGM_TITLE and BGM_COLLECTION have the same values as SCENE_NAME.SCENE_TITLE and
	/// SCENE_NAME.SCENE_COLLECTION, so a string comparison cannot tell them apart.
	/// </summary>
	public const string BGM_TITLE			= "Title";
	// SE
	public const string SE_APPLAUSE			= "applause";
	/// <summary>
	/// Sound effects are listed in ordinal order of their values rather than numeric order, which
	/// is why index 10 sits between 1 and 2 in each family.
	/// </summary>
	public const string SE_BUTTON			= "button";
	public const string SE_CANCEL			= "cancel";
	/// <summary>
	/// The clear family covers indices 0 to 10 with no gaps, eleven names in all; "clear_" + 7
	/// yields SE_CLEAR_7.
	/// </summary>
	public const string SE_CLEAR_0			= "clear_0";
	public const string SE_CLEAR_1			= "clear_1";
	public const string SE_CLEAR_10			= "clear_10";
	public const string SE_CLEAR_2			= "clear_2";
	public const string SE_CLEAR_3			= "clear_3";
	public const string SE_CLEAR_4			= "clear_4";
	public const string SE_CLEAR_5			= "clear_5";
	public const string SE_CLEAR_6			= "clear_6";
	public const string SE_CLEAR_7			= "clear_7";
	public const string SE_CLEAR_8			= "clear_8";
	public const string SE_CLEAR_9			= "clear_9";
	public const string SE_COLLISION		= "collision";
	public const string SE_COMPLAINT_0		= "complaint_0";
	public const string SE_ENTER			= "enter";
	public const string SE_EXCELLENT_0		= "excellent_0";
	public const string SE_EXCELLENT_1		= "excellent_1";
	/// <summary>
	/// The plain "fall" name stands beside the numbered fall_0 to fall_8 family, so the unnumbered
	/// name is a separate clip name and not index zero.
	/// </summary>
	public const string SE_FALL				= "fall";
	public const string SE_FALL_0			= "fall_0";
	public const string SE_FALL_1			= "fall_1";
	public const string SE_FALL_2			= "fall_2";
	public const string SE_FALL_3			= "fall_3";
	public const string SE_FALL_4			= "fall_4";
	public const string SE_FALL_5			= "fall_5";
	public const string SE_FALL_6			= "fall_6";
	public const string SE_FALL_7			= "fall_7";
	public const string SE_FALL_8			= "fall_8";
	/// <summary>
	/// As with fall, "gameover" stands apart from the numbered gameover_0 to gameover_10 names.
	/// </summary>
	public const string SE_GAMEOVER			= "gameover";
	public const string SE_GAMEOVER_0		= "gameover_0";
	public const string SE_GAMEOVER_1		= "gameover_1";
	public const string SE_GAMEOVER_10		= "gameover_10";
	public const string SE_GAMEOVER_2		= "gameover_2";
	public const string SE_GAMEOVER_3		= "gameover_3";
	public const string SE_GAMEOVER_4		= "gameover_4";
	public const string SE_GAMEOVER_5		= "gameover_5";
	public const string SE_GAMEOVER_6		= "gameover_6";
	public const string SE_GAMEOVER_7		= "gameover_7";
	public const string SE_GAMEOVER_8		= "gameover_8";
	public const string SE_GAMEOVER_9		= "gameover_9";
	public const string SE_GOOD_0			= "good_0";
	public const string SE_GOOD_1			= "good_1";
	public const string SE_GREAT_0			= "great_0";
	public const string SE_GREAT_1			= "great_1";
	/// <summary>
	/// Highscore likewise has a plain name plus indices 0 and 1.
	/// </summary>
	public const string SE_HIGHSCORE		= "highscore";
	public const string SE_HIGHSCORE_0		= "highscore_0";
	public const string SE_HIGHSCORE_1		= "highscore_1";
	public const string SE_JUMP				= "jump";
	public const string SE_LANDING			= "landing";
	public const string SE_NEEDLE			= "needle";
	public const string SE_NUMBER_COUNTER	= "number_counter";
	/// <summary>
	/// The pose family is the largest: a plain "pose" plus pose_0 through pose_39 with every index
	/// present, forty numbered names; for example "pose_" + 25 gives SE_POSE_25.
	/// </summary>
	public const string SE_POSE				= "pose";
	public const string SE_POSE_0			= "pose_0";
	public const string SE_POSE_1			= "pose_1";
	public const string SE_POSE_10			= "pose_10";
	public const string SE_POSE_11			= "pose_11";
	public const string SE_POSE_12			= "pose_12";
	public const string SE_POSE_13			= "pose_13";
	public const string SE_POSE_14			= "pose_14";
	public const string SE_POSE_15			= "pose_15";
	public const string SE_POSE_16			= "pose_16";
	public const string SE_POSE_17			= "pose_17";
	public const string SE_POSE_18			= "pose_18";
	public const string SE_POSE_19			= "pose_19";
	public const string SE_POSE_2			= "pose_2";
	public const string SE_POSE_20			= "pose_20";
	public const string SE_POSE_21			= "pose_21";
	public const string SE_POSE_22			= "pose_22";
	public const string SE_POSE_23			= "pose_23";
	public const string SE_POSE_24			= "pose_24";
	public const string SE_POSE_25			= "pose_25";
	public const string SE_POSE_26			= "pose_26";
	public const string SE_POSE_27			= "pose_27";
	public const string SE_POSE_28			= "pose_28";
	public const string SE_POSE_29			= "pose_29";
	public const string SE_POSE_3			= "pose_3";
	public const string SE_POSE_30			= "pose_30";
	public const string SE_POSE_31			= "pose_31";
	public const string SE_POSE_32			= "pose_32";
	public const string SE_POSE_33			= "pose_33";
	public const string SE_POSE_34			= "pose_34";
	public const string SE_POSE_35			= "pose_35";
	public const string SE_POSE_36			= "pose_36";
	public const string SE_POSE_37			= "pose_37";
	public const string SE_POSE_38			= "pose_38";
	public const string SE_POSE_39			= "pose_39";
	public const string SE_POSE_4			= "pose_4";
	public const string SE_POSE_5			= "pose_5";
	public const string SE_POSE_6			= "pose_6";
	public const string SE_POSE_7			= "pose_7";
	public const string SE_POSE_8			= "pose_8";
	public const string SE_POSE_9			= "pose_9";
	public const string SE_SPRING			= "spring";
	public const string SE_STANDSCORE_0		= "standscore_0";
	public const string SE_STANDSCORE_1		= "standscore_1";
	/// <summary>
	/// Start runs from start_0 to start_10, eleven names, while start_ready has a word suffix and
	/// so cannot be built from an integer index.
	/// </summary>
	public const string SE_START_0			= "start_0";
	public const string SE_START_1			= "start_1";
	public const string SE_START_10			= "start_10";
	public const string SE_START_2			= "start_2";
	public const string SE_START_3			= "start_3";
	public const string SE_START_4			= "start_4";
	public const string SE_START_5			= "start_5";
	public const string SE_START_6			= "start_6";
	public const string SE_START_7			= "start_7";
	public const string SE_START_8			= "start_8";
	public const string SE_START_9			= "start_9";
	public const string SE_START_READY		= "start_ready";
	/// <summary>
	/// Title effects number only 0 to 2, three names.
	/// </summary>
	public const string SE_TITLE_0			= "title_0";
	public const string SE_TITLE_1			= "title_1";
	public const string SE_TITLE_2			= "title_2";
	public const string SE_TOUCH_EXTEND		= "touch_extend";
	public const string SE_TOUCH_SHRINK		= "touch_shrink";
	public const string SE_WIND				= "wind";
}
