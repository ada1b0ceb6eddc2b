/*
 * Drives the stage select screen through scripted Play sessions and checks locking, choosing a
 * stage, release by video and which page is shown. Locked and Page read the live scene: a stage
 * button counts as locked while it has a Lock child, and the page is the scroll manager's anchor
 * number. ToStageSelect is the shared entry path that most tests start from. The order of Do steps
 * matters, because the frames let fades, scrolls and reloads finish before the next assertion
 * reads the screen.
 */
using UnityEngine;
using Xunit;

public class StageSelectTests
{
	/// <summary>
	/// GameObject.Find returns only active objects, so a Lock child that exists but is inactive
	/// counts as unlocked here.
	/// </summary>
	static bool Locked(int stage) => GameObject.Find("ButtonStage" + stage + "/Lock") != null;
	static int Page(Play p) => p.Find<StageSelectScene>().mScrollManagerStage.GetNowAnchorNo();

	// Title → help → StageSelect, where help opens again on the first visit.
	static Play ToStageSelect() => new Play().Do("frames 150", "press SceneTitle.StartButtonDown", "frames 20",
		"press HelpManager.PushClose", "frames 60");

	[Fact]
	public void ChoosingAnOpenStageLoadsMainForIt()
	{
		var play = ToStageSelect();
		Assert.Equal("StageSelect", play.Scene);
		Assert.True(play.Saw("Ad: IMobileSdkAdsUnityPlugin.show(, Banner, Center, Bottom, True)"));
		Assert.Contains("sprite: help_0", play.Screen);
		// Three stages are released on a fresh run, and the last stage index is 59, so 60 buttons
		// minus 3 leaves 57 locks.
		Assert.Contains("lock x57", play.Screen);
		// Escape closes the help that StageSelect opens on a first visit, without leaving the
		// scene.
		play.Do("key Escape", "frames 5");
		Assert.DoesNotContain("help_0", play.Screen);
		// Challenge is set on purpose so the assertion after the press shows that choosing a stage
		// switches the mode back to Stage.
		play.Find<GameManager>().selectGameMode = SceneMain.GameMode.Challenge;
		play.Do("press ButtonStage2/StageSelectButton.StageSelect", "frames 240");
		Assert.Equal("Main", play.Scene);
		Assert.Equal(SceneMain.GameMode.Stage, play.Find<GameManager>().selectGameMode);
		// selectStageNo is 0-based, so ButtonStage2 stores 1.
		Assert.Equal(1, play.Find<GameManager>().selectStageNo);
		Assert.Contains("text: ステージ 2", play.Screen);
	}

	[Fact]
	public void ADialogLeftOpenEndsWithItsScene()
	{
		// Stage 4 is locked on a fresh run, so pressing it opens the video dialog instead of
		// loading Main.
		var play = ToStageSelect().Do("key Escape", "frames 5", "press ButtonStage4/StageSelectButton.StageSelect");
		Assert.Contains("dialog: 動画を見て ステージ4を 解放しますか？ [はい | いいえ]", play.Screen);
		// Escape leaves for Title while the dialog is open; the checks below require the dialog
		// singleton to close with the scene rather than carry over.
		play.Do("key Escape", "frames 60");
		Assert.Equal("Title", play.Scene);
		Assert.False(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
		Assert.DoesNotContain("dialog:", play.Screen);
	}

	/// <summary>
	/// Indices are 0-based and stages form rows of three; for select 4 the row is 4/3*3 = 3, i.e.
	/// 3-5, and two unlocked stages in it release 6-8.
	/// </summary>
	[Theory]
	[InlineData(4, new[] { 3, 5 }, true)]   // middle of row 2, two of it cleared → stages 7-9 released
	[InlineData(5, new[] { 3, 4 }, true)]   // last of the row
	[InlineData(3, new[] { 3 }, false)]     // one of three is not enough
	public void ReleaseNextThreeStage(int select, int[] cleared, bool released)
	{
		// A fresh run releases only 0-2, so any release of 6-8 comes from the call below.
		var gm = new Play().Find<GameManager>();
		foreach (int n in cleared) gm.isUnlockStage[n] = true;
		gm.selectStageNo = select;
		gm.ReleaseNextThreeStage();
		for (int n = 6; n < 9; n++) Assert.Equal(released, gm.IsStageRelease(n));
		// Index 9 starts the row after, so only one row may be released per call.
		Assert.False(gm.IsStageRelease(9));
	}

	[Fact]
	public void ButtonsShowLockAndStarsFromSavedProgress()
	{
		var play = new Play();
		// Keys are the prefix plus a three-digit 0-based index: stages 0, 2 and 3 are marked
		// cleared and stage 0 gets valuation 2.
		PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "000", 1);
		PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "002", 1);
		PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "003", 1);
		PlayerPrefs.SetInt(Define.SAVE_STAGE_VALUATION + "000", 2);
		// Restart and a fresh load make GameManager read the saved keys again.
		play.Restart().Do("load StageSelect", "frames 2");
		// Button numbers are 1-based, so buttons 4-6 are indices 3-5.
		Assert.False(Locked(4) || Locked(6));   // 2 of stages 1-3 cleared
		// Only index 3 of row 3-5 is cleared, so button 7 onward stays locked.
		Assert.True(Locked(7) && Locked(13));   // only 1 of stages 4-6
		Assert.NotNull(GameObject.Find("ButtonStage1/Star1"));
		Assert.Null(GameObject.Find("ButtonStage1/Star2"));
	}

	[Fact]
	public void VideoReleasesALockedStageOnlyWhenTheVideoFinishes()
	{
		// This PushClose shuts the help StageSelect shows on a first visit; scrolling one page
		// right brings ButtonStage13 into reach.
		var play = ToStageSelect().Do("press HelpManager.PushClose", "press StageSelectScene.RightButtonDownStage", "frames 30",
			"press ButtonStage13/StageSelectButton.StageSelect");
		Assert.Contains("dialog: 動画を見て ステージ13を 解放しますか？ [はい | いいえ]", play.Screen);
		// Button 0 accepts the dialog, yet the stage stays locked until the video reports that it
		// finished.
		play.Do("press Tk2dDialogManager.PushButton 0", "frames 60");
		Assert.Equal("StageSelect", play.Scene);
		Assert.False(play.Find<GameManager>().IsStageRelease(12));
		Assert.True(Locked(13));
		// Sends the finish callback by message to the AdManager object, which is what triggers the
		// release and the scene reload.
		play.Find<AdManager>().gameObject.SendMessage("OnFinishedAdEventHandler", "");
		play.Do("frames 60");
		Assert.True(play.Find<GameManager>().IsStageRelease(12));
		Assert.False(Locked(13));
		Assert.Equal(1, Page(play));   // the reload keeps the page
	}

	[Fact]
	public void PageKeptInARunResetOnNextRunAndFromMain()
	{
		// Escape from StageSelect returns to Title within the same run.
		var play = ToStageSelect().Do("press HelpManager.PushClose", "press StageSelectScene.RightButtonDownStage", "frames 30",
			"key Escape", "frames 60");
		Assert.Equal("Title", play.Scene);
		play.Do("press SceneTitle.StartButtonDown", "frames 60");
		// The page scrolled to earlier survives the trip through Title, and no help appears on
		// this second visit.
		Assert.Equal(1, Page(play));
		// A press while the page scrolls does not start a stage.
		play.Do("press StageSelectScene.LeftButtonDownStage", "press ButtonStage1/StageSelectButton.StageSelect", "frames 60");
		Assert.Equal("StageSelect", play.Scene);
		Assert.Equal(0, Page(play));
		// Each right-to-left drag moves one page, so two drags go from page 0 to page 2.
		play.Do("drag 500 500 200 500", "frames 30", "drag 500 500 200 500", "frames 30");
		Assert.Equal(2, Page(play));
		// Restart begins a new run, so the remembered page goes back to 0.
		play = play.Restart().Do("frames 150", "press SceneTitle.StartButtonDown", "frames 60");
		Assert.Equal(0, Page(play));
		// Back from Main, the page of the played stage opens.
		play.Find<GameManager>().selectStageNo = 40;
		// Index 40 falls on page 3, so returning from Main opens the played stage's page instead
		// of the remembered one.
		play.Do("load Main", "frames 60", "press SceneMain.OnClickPauseButton", "press LayoutPause.PushStageSelect", "frames 60");
		Assert.Equal("StageSelect", play.Scene);
		Assert.Equal(3, Page(play));
	}
}
