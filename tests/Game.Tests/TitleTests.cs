/*
 * Checks the title scene: first-run setup, the menu buttons, help before the first load, the sound
 * setting kept across restarts, and Escape handling. Shows counts the recorded ad show events for
 * one spot id; the first test gives AdManager short ids so those counts can be matched exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	static int Shows(string spot) => EngineHost.Events.Count(e => e == "Ad: IMobileSdkAdsUnityPlugin.show(" + spot + ")");

	[Fact]
	public void TitleEntrySetsUpAndMenuLoadsRanking()
	{
		var play = new Play();
		AdManager ad = play.Find<AdManager>();
		// The ids are set before the title frames run, so the title's ad requests already use
		// them.
		ad.I_MOBILE_FULLSCREEN_ID_0 = "inter"; ad.I_MOBILE_TEXTPOPUP_ID = "text";
		play.Do("frames 150");
		Assert.True(play.Saw("Sound: Title (loop)"));
		Assert.Contains("sprite: btn_sound_on", play.Screen);
		Assert.Matches("sprite: title_chara_[0-5]", play.Screen);
		GameManager gm = GameManager.Instance;
		Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_ISFIRST, 0));
		// A first run releases stages 0-2 and nothing beyond.
		Assert.True(gm.IsStageRelease(0) && gm.IsStageRelease(1) && gm.IsStageRelease(2) && !gm.IsStageRelease(3));
		// A press while the fade to Ranking runs does nothing.
		play.Do("press SceneTitle.RankingButtonDown", "press SceneTitle.LineButtonDown", "frames 60");
		Assert.Equal("Ranking", play.Scene);
		Assert.Equal(GameManager.RankingType.TODAY, gm.GetRankingType());
		Assert.False(play.Saw("Share: LINE"));
		// Each title entry asks for an interstitial; the text pop-up only once a run.
		play.Do("load Title", "frames 60");
		// Two title entries give two interstitials, but the text pop-up is counted only once.
		Assert.Equal((2, 1), (Shows("inter"), Shows("text")));
	}

	[Theory]
	[InlineData("StartButtonDown", "StageSelect")]
	[InlineData("EndlessButtonDown", "Main")]
	public void FirstPressShowsHelpThenLoadsLaterPressesLoadStraight(string button, string scene)
	{
		// On the first press the help opens instead of a load, so the scene is still Title.
		var play = new Play().Do("frames 150", "press SceneTitle." + button, "frames 20");
		Assert.Contains("sprite: help_0", play.Screen);
		Assert.Equal("Title", play.Scene);
		play.Do("press HelpManager.PushClose", "frames 60");
		Assert.Equal(scene, play.Scene);
		if (scene == "Main") Assert.Equal(SceneMain.GameMode.Challenge, GameManager.Instance.selectGameMode);
		// A second press in the same run skips the help and loads right away.
		play.Do("load Title", "frames 60", "press SceneTitle." + button, "frames 60");
		Assert.Equal(scene, play.Scene);
	}

	[Fact]
	public void SoundSettingIsKeptAcrossRestart()
	{
		var play = new Play().Do("frames 30", "press SceneTitle.SoundButtonDown");
		Assert.Contains("sprite: btn_sound_off", play.Screen);
		Assert.True(play.Saw("Sound stop: Title"));
		// Restart keeps the saved setting, so the button stays off and the title music is not
		// started.
		play = play.Restart().Do("frames 30");
		Assert.Contains("sprite: btn_sound_off", play.Screen);
		Assert.False(play.Saw("Sound: Title (loop)"));
		play.Do("press SceneTitle.SoundButtonDown");
		Assert.Contains("sprite: btn_sound_on", play.Screen);
		Assert.True(play.Saw("Sound: Title (loop)"));
	}

	[Fact]
	public void EscapeClosesHelpElseAsksToQuit()
	{
		// With the help open, Escape only closes it and opens no quit dialog.
		var play = new Play().Do("frames 150", "press SceneTitle.HelpButtonDown", "frames 20", "key Escape", "frames 30");
		Assert.DoesNotContain("help_0", play.Screen);
		Assert.DoesNotContain("dialog:", play.Screen);
		play.Do("key Escape");
		Assert.Contains("dialog: ゲームを 終了しますか？ [はい | いいえ]", play.Screen);
		// Button 1 declines and closes the dialog; button 0 later quits.
		play.Do("press Tk2dDialogManager.PushButton 1");
		Assert.DoesNotContain("dialog:", play.Screen);
		Assert.False(play.Saw("Quit"));
		play.Do("key Escape", "press Tk2dDialogManager.PushButton 0");
		Assert.True(play.Saw("Quit"));
	}
}
