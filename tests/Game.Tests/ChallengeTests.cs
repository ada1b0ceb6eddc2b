// Challenge (endless) mode: Title's Endless button, Main in Challenge mode, the score sent to the ranking and ResultChallenge.
using System.IO;
using NCMB;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
	const string Fall = "drag 480 700 200 300", Land = "drag 480 700 350 470";

	// Title → Endless (help the first time) → Main in Challenge mode, first section ChallengeData0.
	static Play Start() => new Play().Do("frames 150", "press SceneTitle.EndlessButtonDown", "frames 20",
		"press HelpManager.PushClose", "frames 240");

	static int Score(Play p) => p.Find<SceneMain>().CurrentScore;
	static int Best => PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0);
	static JToken Rows(Play p, string cls) => JObject.Parse(File.ReadAllText(Path.Combine(p.DataDir, "ncmb.json")))[cls];

	[Fact]
	public void ARunSendsItsScoreToTheRankingAndShowsTheResult()
	{
		var play = Start();
		Assert.Equal("Main", play.Scene);
		play.Do(Land, "frames 400");
		int score = Score(play);
		Assert.True(score > 0);
		Assert.Contains("text: チャレンジ", play.Screen);
		play.Do(Fall, "frames 600");
		// No video can be shown on the stand-in, so the fall is game over: the name dialog opens.
		Assert.DoesNotContain("動画", play.Screen);
		Assert.Contains("ランキングに表示する名前を入力してください", play.Screen);
		play.Do("press NameInputDialog.PushOk");
		Assert.Contains("名前が入力されていません", play.Screen);
		play.Do("type Taro", "press NameInputDialog.PushOk", "frames 300");
		Assert.Equal("Taro", (string)Rows(play, "TotalRanking")[0]["fields"]["userName"]);
		Assert.Equal(score, (int)Rows(play, "TotalRanking")[0]["fields"]["score"]);
		Assert.Single(Rows(play, "DayRanking"));
		Assert.Contains("sprite: result_clear_", play.Screen);
		Assert.Contains("sprite: btn_ranking", play.Screen);
		Assert.Equal(score, Best);
	}

	// A send that fails after the server fetch opens the retry dialog: はい sends again, いいえ goes on to
	// the result; the best is kept only when the send succeeded.
	[Theory, InlineData(true), InlineData(false)]
	public void AFailedSendOffersARetryOrGoesOnToTheResult(bool retry)
	{
		var play = Start().Do(Land, "frames 400", Fall, "frames 600", "type Taro", "press NameInputDialog.PushOk");
		while (play.Find<NiftyNetwork>().GetAccessFlg()) play.Do("frames 1");
		NCMBStore.Unreachable = true;
		play.Do("frames 60");
		Assert.Contains("dialog: 通信に失敗しました 再送信しますか? [はい | いいえ]", play.Screen);
		Assert.Equal(0, Best);
		NCMBStore.Unreachable = false;
		play.Do("press Tk2dDialogManager.PushButton " + (retry ? 0 : 1), "frames 300");
		Assert.Contains("sprite: btn_ranking", play.Screen);
		Assert.Equal(retry, Rows(play, "TotalRanking") != null);
		Assert.Equal(retry ? Score(play) : 0, Best);
	}

	// With a video to show, a failed leg offers one retry; the finished video restarts the leg afresh.
	[Fact]
	public void AVideoGivesOneRetryOfTheFailedLeg()
	{
		int clean = Score(Start().Do(Land, "frames 400"));
		var play = Start();
		AndroidJavaObject.StaticAnswers["maiounitysample.maiounitylibrary.MaioBridge.canShow"] = true;
		play.Do("drag 480 700 300 420", "frames 400");
		Assert.Contains("dialog: 動画を視聴して リトライしますか？ [はい | いいえ]", play.Screen);
		play.Do("press Tk2dDialogManager.PushButton 0", "frames 10");
		Assert.True(play.Saw("Java: maiounitysample.maiounitylibrary.MaioBridge.show()"));
		play.Find<AdManager>().gameObject.SendMessage("OnFinishedAdEventHandler", "");
		play.Do("frames 120", Land, "frames 400");
		Assert.Equal(clean, Score(play));
		play.Do(Fall, "frames 600");
		Assert.DoesNotContain("動画", play.Screen);
		Assert.Contains("ランキングに表示する名前を入力してください", play.Screen);
	}

	[Fact]
	public void LeftWindFromProgressTurnsTheWindEffectLeft()
	{
		// From progress 5 the next section draws its wind at random: play until a left wind comes.
		for (int seed = 0; seed < 20; seed++)
		{
			var play = Start();
			Build.Set(play.Find<CharacterManager>(), "current_progress", 4);
			Random.InitState(seed);
			play.Do(Land, "frames 400");
			if (play.Find<GimmickManager>().wind_horizontal >= 0) continue;
			Assert.Equal(-1f, play.Find<SceneMain>().obj_wind_effect.transform.localPosition.x);
			return;
		}
		Assert.Fail("no left wind drawn");
	}
}
