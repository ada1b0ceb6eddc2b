using Xunit;

public class TitleTests
{
	[Fact]
	public void StartOpensHelpFirstThenStageSelect()
	{
		var play = new Play().Do("frames 150");
		Assert.True(play.Saw("Sound: Title (loop)"));
		play.Do("press SceneTitle.StartButtonDown", "frames 20");
		Assert.Contains("sprite: help_0", play.Screen);
		play.Do("press HelpManager.PushClose", "frames 60");
		Assert.Equal("StageSelect", play.Scene);
	}
}
