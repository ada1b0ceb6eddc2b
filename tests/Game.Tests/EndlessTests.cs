/*
 * Loads the Endless scene directly. The floor takes the colour of the first StageData found among
 * the root objects. The first-help sprite keeps the game paused until FirstButtonDown starts the
 * count to Go. Escape and Resume toggle the pause panel. A screenshot resumes play if it was taken
 * during play, and brings the panel back if it was taken from the pause screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
	[Fact]
	public void EndlessCountsDownToGoAndPauseToggles()
	{
		var play = new Play().Do("frames 10", "load Endless", "frames 1");
		StageData stage = EngineHost.Roots.Select(g => g.GetComponent<StageData>()).First(d => d != null);
		Assert.Equal(stage.GetFloorColor(), play.Find<EndlessScene>().mFloorMesh.material.color);
		Assert.Contains("sprite: first_help", play.Screen);
		Assert.True(Pauser.isPause);

		play.Do("press EndlessScene.FirstButtonDown", "frames 60");
		Assert.Contains("sprite: Count2", play.Screen);
		play.Do("frames 120");
		Assert.Contains("sprite: CountGo", play.Screen);

		play.Do("key Escape");
		Assert.Contains("sprite: pause", play.Screen);
		play.Do("press EndlessScene.Resume");
		Assert.DoesNotContain("sprite: pause", play.Screen);

		// A screenshot pauses for its flash, then play goes on, or the pause panel comes back.
		play.Do("press EndlessScene.ScreenShotButtonDown", "frames 120");
		Assert.False(Pauser.isPause);
		play.Do("key Escape", "press EndlessScene.ScreenShotButtonDown", "frames 120");
		Assert.Contains("sprite: pause", play.Screen);
	}
}
