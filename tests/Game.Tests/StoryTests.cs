/*
 * Plays stages in Main with scripted drags and frame counts and checks rating, saving, result
 * screens, pause and help. Stage sets the stage index and seeds Unity's random generator before
 * loading Main, so the jumper drawn is fixed by the seed; passing an existing Play keeps one run
 * going, so progress builds up across stages. GM reads the GameManager singleton directly, and
 * some tests read it after Restart to see what was saved. Each drag is a start and an end screen
 * point; the end point sets the aim and therefore the landing and the rating.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static GameManager GM => SingletonMonoBehaviour<GameManager>.Instance;

	// Opens stage `no` (0-based) in Main; seed 1 draws a solo Saito jumper, seed 0 a solo Takashi.
	static Play Stage(int no, int seed = 1, Play play = null)
	{
		// A new run first waits out the 150 title frames before Main is loaded over it.
		play ??= new Play().Do("frames 150");
		GM.selectStageNo = no;
		// The seed is set just before the load so the draw made in Main repeats from run to run.
		Random.InitState(seed);
		return play.Do("load Main", "frames 240");
	}

	[Fact]
	public void StageOneFromTitleIsClearedWithThreeStars()
	{
		var play = new Play().Do("frames 150", "press SceneTitle.StartButtonDown", "frames 20", "press HelpManager.PushClose",
			"frames 60", "press ButtonStage1/StageSelectButton.StageSelect", "frames 240");
		Assert.True(play.Saw("Sound: MainGame1 (loop)"));
		Assert.Contains("text: ステージ 1", play.Screen);
		Assert.Contains("sprite: tutorial_hand", play.Screen);
		// A drag ending at 360,480 gives a three-star jump; 400 frames cover the jump, the landing
		// and the result screen.
		play.Do("drag 480 700 360 480", "frames 400");
		Assert.True(play.Saw("Sound: highscore"));
		Assert.Contains("text: ★★★", play.Screen);
		Assert.Contains("sprite: result_clear_", play.Screen);
		// Clearing unlocks the pose that the jumper played.
		Assert.True(GM.IsPoseUnlock(play.Find<CharacterManager>().char_anim_jumper.CurrentPoseIdx));
		// Restart before reading GM checks saved progress rather than state held only in memory.
		play = play.Restart();
		Assert.True(GM.isUnlockStage[0]);
		Assert.Equal(3, GM.StageValuation[0]);
	}

	[Fact]
	public void LandingBackOnTheStartIsGameOver()
	{
		// A short drag, 40 left and 10 up, brings the jumper down on the start scaffold.
		var play = Stage(0, seed: 0).Do("drag 480 700 440 690", "frames 400");
		Assert.True(play.Saw("Sound: gameover"));
		Assert.Contains("sprite: result_gameover_takashi", play.Screen);
		// Takashi's "gameover_0" on landing is not repeated by the result screen.
		Assert.Single(EngineHost.Events, "Sound: gameover_0");
		Assert.False(GM.isUnlockStage[0]);
		// Retry reloads Main, so "Scene: Main" is recorded twice: the first load and the retry.
		play.Do("press ResultGameOver.OnClickLINE", "press ResultGameOver.OnClickTwitter", "press ResultGameOver.OnClickRetry", "frames 120");
		Assert.True(play.Saw("Share: LINE") && play.Saw("Share: Twitter"));
		Assert.Equal(2, EngineHost.Events.Count(e => e == "Scene: Main"));
		// DoGameOver shows the game-over result directly, without a jump.
		play.Do("press SceneMain.DoGameOver", "frames 60", "press ResultGameOver.OnClickStageSelect", "frames 120");
		Assert.Equal("StageSelect", play.Scene);
	}

	// The ring rates the pose by its distance; the landing rates by distance to the scaffold; the lower counts.
	[Theory]
	[InlineData("390 450", 1, 1)]   // good ring: a great landing does not raise it
	[InlineData("345 465", 3, 2)]   // excellent ring, great landing
	[InlineData("330 465", 3, 1)]   // excellent ring, good landing
	public void RingAndLandingRateTheStage(string to, int afterRing, int stars)
	{
		// No frames follow the drag, so the loop below advances one frame at a time and reads the
		// rate right when the pose sound plays.
		var play = Stage(0).Do("drag 480 700 " + to);
		var cm = play.Find<CharacterManager>();
		while (!play.Saw("Sound: pose")) play.Do("frames 1");
		Assert.Equal(afterRing, cm.CurrentStageRate);
		play.Do("frames 400");
		// Stars are the lower of the two ratings: for "345 465" the ring gives 3 and the landing
		// 2, so 2 is saved.
		Assert.Equal(stars, GM.StageValuation[0]);
	}

	[Fact]
	public void ValuationIsKeptOnlyIfHigherAndTwoClearsReleaseTheNextRow()
	{
		// The first play gives three stars; the second uses the "330 465" aim, which rates 1, and
		// the saved 3 must stay.
		var play = Stage(0).Do("drag 480 700 360 480", "frames 400");
		Stage(0, 1, play).Do("drag 480 700 330 465", "frames 400");
		Assert.Equal(3, GM.StageValuation[0]);
		// One cleared stage in row 0-2 is not enough to release 3-5.
		Assert.False(GM.IsStageRelease(3));
		// Clearing index 1 makes two cleared stages in row 0-2, which releases 3-5 but not 6.
		Stage(1, 1, play).Do("drag 480 700 326 516", "frames 400");
		Assert.True(new[] { 3, 4, 5 }.All(GM.IsStageRelease));
		Assert.False(GM.IsStageRelease(6));
	}

	[Fact]
	public void ClearButtonsAndNextGreyedWithoutAReleasedNextStage()
	{
		// DoClear opens the clear result without playing; stage 0's next stage is released from
		// the start, so Next is enabled.
		var play = Stage(0).Do("press SceneMain.DoClear", "frames 60", "press ResultClear.OnClickLINE", "press ResultClear.OnClickTwitter");
		Assert.True(play.Saw("Share: LINE") && play.Saw("Share: Twitter"));
		Assert.True(GameObject.Find("btn_next").GetComponent<tk2dButton>().enabled);
		play.Do("press ResultClear.OnClickNext", "frames 120");
		Assert.Contains("text: ステージ 2", play.Screen);
		// Index 3's next stage is not released yet, and 59 has no next stage.
		foreach (int no in new[] { 3, 59 })   // unreleased next stage, last stage
		{
			Stage(no, 1, play).Do("press SceneMain.DoClear", "frames 60");
			Assert.False(GameObject.Find("btn_next").GetComponent<tk2dButton>().enabled);
		}
		play.Do("press ResultClear.OnClickTitle", "frames 120");
		Assert.Equal("Title", play.Scene);
	}

	[Fact]
	public void PauseAndHelpFreezeTheJumpUntilClosed()
	{
		// Escape opens pause 15 frames into the jump, while the jumper is still moving.
		var play = Stage(0).Do("drag 480 700 360 480", "frames 15", "key Escape");
		Transform jumper = play.Find<CharacterManager>().obj_jumper.transform;
		Vector3 at = jumper.position;
		play.Do("frames 30");
		// The position is compared exactly, so any motion while paused fails the test.
		Assert.Equal(at, jumper.position);
		play.Do("press LayoutPause.PushResume", "frames 2");
		Assert.NotEqual(at, jumper.position);
		play.Do("press SceneMain.OnClickHelp", "frames 1");
		at = jumper.position;
		play.Do("frames 30");
		Assert.Equal(at, jumper.position);
		play.Do("press HelpManager.PushClose", "frames 2", "press SceneMain.OnClickPauseButton", "press LayoutPause.PushStageSelect", "frames 120");
		Assert.Equal("StageSelect", play.Scene);
		// A time scale of 1 shows that the freeze was undone on leaving through pause.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ADragOnPauseOrHelpAimsNoJump()
	{
		// Drags made while pause or help is open must not aim; 400 frames give any jump time to
		// show up.
		var play = Stage(0).Do("key Escape", "drag 480 700 360 480", "press LayoutPause.PushResume", "frames 400",
			"press SceneMain.OnClickHelp", "frames 30", "drag 480 700 360 480", "press HelpManager.PushClose", "frames 400");
		// SkipWhile drops events until the first "Scene: Main", so only sounds from Main onward
		// count.
		bool Jumped() => EngineHost.Events.SkipWhile(e => e != "Scene: Main").Contains("Sound: jump");
		Assert.False(Jumped());
		play.Do("drag 480 700 360 480", "frames 400");
		Assert.True(Jumped());
	}

	[Fact]
	public void PoseIndexIsTheClipPlayed()
	{
		var anim = Stage(0).Find<CharacterManager>().char_anim_jumper;   // Saito
		// The pose slot list is read by its field name and changed in place below.
		var slots = Build.Get<List<int>>(anim, "list_pose_idx");
		for (int clip = 0; clip < Define.POSE_SAITOU_NUM; clip++)
		{
			// With every slot set to one clip, whichever slot is picked, the clip played is known.
			for (int s = 0; s < slots.Count; s++) slots[s] = clip;   // every pose slot plays this clip
			anim.SetAnim(CharacterAnim.Param.GoPase);
			Assert.Equal(clip, anim.CurrentPoseIdx);
		}
	}

	[Fact]
	public void LeftWindTurnsTheWindEffectLeft()
	{
		var play = Stage(16);   // wind -3
		// A negative wind value puts the effect at x = -1.
		Assert.Equal(-1f, play.Find<SceneMain>().obj_wind_effect.transform.localPosition.x);
	}
}
