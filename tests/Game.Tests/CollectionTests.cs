/*
 * Tests the collection screen opened from the title. Open marks the given pose numbers as unlocked
 * through GameManager before the Collection button is pressed. Pressing a stage button then plays
 * that pose on one of the SelectCollectionManager's models and plays its voice. Unlocks are saved
 * across a restart. A locked pose, or a press made while the page scrolls, gives no voice and no
 * pose. Dragging on the model turns it, and the model goes back to its start pose afterwards.
 */
using UnityEngine;
using Xunit;

public class CollectionTests
{
	/// <summary>
	/// Pose numbers count from 0, but stage buttons count from 1, so Open(25) unlocks the pose
	/// behind ButtonStage26, which plays pose_25 further down.
	/// </summary>
	static Play Open(params int[] unlocked)
	{
		var play = new Play().Do("frames 60");
		foreach (int n in unlocked) play.Find<GameManager>().SetPoseUnlock(n, true);
		return play.Do("press SceneTitle.CollectionButtonDown", "frames 90");
	}

	static GameObject Model(Play play, int i) => play.Find<SelectCollectionManager>().GetAllChara()[i];
	static float Y(Play play, int i) => Model(play, i).transform.localPosition.y;
	/// <summary>
	/// Reads the clip that fills the "clear" slot of the model's override controller; the ?. yields
	/// null when that slot holds no clip.
	/// </summary>
	static string Clip(Play play, int i) => ((AnimatorOverrideController)Model(play, i).GetComponent<Animator>().runtimeAnimatorController)["clear"]?.name;
	/// <summary>
	/// voiceButton is a private field of CollectionScene, so it is read through Build.Get.
	/// </summary>
	static bool VoiceButton(Play play) => Build.Get<Component>(play.Find<CollectionScene>(), "voiceButton").gameObject.activeSelf;

	[Fact]
	public void TitleToCollectionPlaysAnUnlockedPoseAndBackReturns()
	{
		var play = Open(25);
		Assert.True(play.Saw("Sound: Collection (loop)"));
		Assert.True(play.Saw("Ad: IMobileSdkAdsUnityPlugin.show(, Banner, Center, Bottom, True)"));
		// Pose 25 is unlocked, so ButtonStage26 is lit while ButtonStage25 (pose 24) stays dark.
		Assert.Contains("dark: ButtonStage25", play.Screen);
		Assert.DoesNotContain("dark: ButtonStage26", play.Screen);

		play.Do("press ButtonStage26/CollectionButton.CharaButtonDown", "frames 5");
		Assert.True(play.Saw("Sound: pose_25"));
		Assert.Contains("pose: takashi pase_0", play.Screen);
		Assert.Equal("takashi_pase_25", Clip(play, 1));
		Assert.True(VoiceButton(play));

		// The log is cleared first, so the pose_25 seen below can only come from the voice button
		// and not from the first press.
		EngineHost.Events.Clear();
		play.Do("press CollectionScene.VoiceButtonDown", "key Escape", "frames 60");
		Assert.True(play.Saw("Sound: pose_25"));
		Assert.Equal("Title", play.Scene);
	}

	[Fact]
	public void APoseUnlockedAndSavedShowsUnlockedAfterARestart()
	{
		var play = new Play().Do("frames 10");
		play.Find<GameManager>().SetPoseUnlock(7, true);
		// Restart saves PlayerPrefs and starts again on the same data folder, so only what was
		// saved can make pose 7 come back unlocked.
		play = play.Restart().Do("frames 10");
		Assert.True(play.Find<GameManager>().IsPoseUnlock(7));
		Assert.False(play.Find<GameManager>().IsPoseUnlock(17));
		play.Do("press SceneTitle.CollectionButtonDown", "frames 90");
		// ButtonStage8 is pose 7, which is unlocked; ButtonStage18 is pose 17, which was never
		// unlocked.
		Assert.DoesNotContain("dark: ButtonStage8", play.Screen);
		Assert.Contains("dark: ButtonStage18", play.Screen);
	}

	[Fact]
	public void TheModelFollowsThePoseNumber()
	{
		var play = Open(0, 23, 24, 35, 36, 39);
		// pose, saitou shown, takashi shown, voice (the 0 and 3 voices are swapped)
		foreach (var (pose, saitou, takashi, voice) in new[] { (0, true, false, 3), (23, true, false, 23), (24, false, true, 24), (35, false, true, 35), (36, true, true, 36), (39, true, true, 39) })
		{
			play.Do($"press ButtonStage{pose + 1}/CollectionButton.CharaButtonDown", "frames 40");
			// A model counts as shown when its local y is -226.
			Assert.Equal(saitou, Y(play, 0) == -226);
			Assert.Equal(takashi, Y(play, 1) == -226);
			Assert.True(play.Saw("Sound: pose_" + voice), "pose " + pose);
		}
	}

	[Fact]
	public void ALockedPoseOrAPressWhileScrollingGivesNoVoice()
	{
		var play = Open(9);
		// The scroll and the button press are sent together, so the press arrives while the page
		// is still moving; pose 9 is unlocked, yet it must give no pose and no voice.
		play.Do("press CollectionScene.RightButtonDownCollection", "press ButtonStage10/CollectionButton.CharaButtonDown", "frames 40");
		Assert.DoesNotContain("pase_", play.Screen);
		Assert.False(play.Saw("Sound: pose_9"));

		// ButtonStage11 is pose 10, which is locked.
		play.Do("press ButtonStage11/CollectionButton.CharaButtonDown", "frames 5");
		// The whole log since start is searched, so no pose voice may have been played at any
		// point.
		Assert.DoesNotContain("Sound: pose_", string.Join("\n", EngineHost.Events));
		Assert.False(VoiceButton(play));
		Assert.NotEqual("saitou", Model(play, 0).GetComponentInChildren<SkinnedMeshRenderer>().material.name);
	}

	[Fact]
	public void DraggingOnTheModelTurnsItAndItReturnsToTheStartPose()
	{
		var play = Open(1).Do("press ButtonStage2/CollectionButton.CharaButtonDown", "frames 60");
		Transform turn = play.Find<SelectCollectionManager>().transform;
		float before = turn.localEulerAngles.y;
		Assert.True(before > 5, "turns by itself");
		play.Do("drag 400 600 250 600", "frames 30");
		// A drag of 150 pixels to the left is expected to add 150 degrees, compared to one decimal
		// place. The scroll anchor staying at 0 shows the drag was not taken as a page scroll.
		Assert.Equal((before + 150) % 360, turn.localEulerAngles.y, 1);
		Assert.Equal(0, play.Find<ScrollManager>().GetNowAnchorNo());
		play.Do("frames 180");
		Assert.Contains("pose: saitou start", play.Screen);
	}
}
