/*
 * Seeds other players' rows straight into the store (ncmb.json in the data folder) and sets
 * ServerData fields. The player's own score is sent through the game's
 * GameManager.SendScoreRanking command. The tests then open the Ranking scene and compare the
 * printed rows, where scores show in full-width digits followed by 点. Network failures are made by
 * setting NCMBStore.Unreachable, timed by watching the file until the NowTime value changes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>
	/// Japan time (UTC+9), read once when the class is first used; the day and month keys below are
	/// built from it.
	/// </summary>
	static readonly DateTime Jst = DateTime.UtcNow.AddHours(9);
	/// <summary>
	/// Each entry is (id, name, total score, today's score, yesterday's score); id "x" is hidden in
	/// the test whose banId lists it.
	/// </summary>
	static readonly (string, string, int, int, int)[] Others = {
		("a", "Alice", 900, 50, 70), ("b", "Bob", 800, 40, 80), ("c", "Carol", 100, 30, 0), ("x", "Banned", 5000, 90, 90) };

	/// <summary>
	/// The invariant culture keeps the month key Gregorian, whatever culture the test sets.
	/// </summary>
	static string Month(DateTime d) => d.ToString("yyyy/MM", CultureInfo.InvariantCulture);
	/// <summary>
	/// Builds consecutive "  text: " screen lines, so a Contains check also proves the cells appear
	/// in this order.
	/// </summary>
	static string Rows(params string[] cells) => string.Concat(cells.Select(c => "  text: " + c + "\n"));

	// Other players' rows as the game writes them, saved through the store's client: a total row, and month rows
	// with every day column (0 = none) holding the scores of the day now and the day before.
	static Play Seed(Play play, DateTime now, params (string id, string name, int total, int today, int yesterday)[] players)
	{
		// When yesterday falls in an earlier month, the yesterday score goes in its own month row.
		// For example, if now is 1 March and y is 28 February, the February row gets 28days =
		// yesterday, and the March row gets 1days = today and 28days = 0.
		DateTime y = now.AddDays(-1);
		foreach (var p in players)
		{
			Save("TotalRanking", p.id, p.name, "score", p.total);
			if (Month(y) != Month(now)) Save("DayRanking", p.id, p.name, "month", Month(y), y.Day + "days", p.yesterday);
			Save("DayRanking", p.id, p.name, "month", Month(now), now.Day + "days", p.today, y.Day + "days", Month(y) == Month(now) ? p.yesterday : 0);
		}
		return play.Do("frames 2");
	}

	static void Save(string cls, string id, string name, params object[] kv)
	{
		var o = new NCMBObject(cls);
		o["creatorId"] = id; o["userName"] = name;
		// Every day column starts at 0 so that unset days read as no score; the pairs from kv then
		// overwrite the columns they name.
		if (cls == "DayRanking") for (int d = 1; d <= 31; d++) o[d + "days"] = 0;
		for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = kv[i + 1];
		o.SaveAsync(null);
	}

	static Play Server(Play play, int maxRanking, string banId, int android = 1)
	{
		// Edits the first ServerData row and saves it again without a callback; the two frames
		// give the store time to write.
		new NCMBQuery<NCMBObject>("ServerData").FindAsync((l, e) => {
			l[0]["maxRanking"] = maxRanking; l[0]["banId"] = banId; l[0]["android"] = android; l[0].SaveAsync(null); });
		return play.Do("frames 2");
	}

	// The player's own score, sent by the game's send path.
	static Play Send(Play play, int score) => play.Do("press GameManager.SendScoreRanking Me " + score, "frames 30");

	// Runs frames until the board fetch has saved NowTime (the server clock), then n more, then cuts the store off:
	// n = 0 fails the board query, n = 1 the own-rank count.
	static Play CutAfterClock(Play play, int n)
	{
		// The Clock text changes when the game saves NowTime. The loop gives up after 600 frames,
		// then runs n more frames before the store is cut off.
		string f = Path.Combine(play.DataDir, "ncmb.json"), t = Clock(f);
		for (int i = 0; i < 600 && t == Clock(f); i++) play.Do("frames 1");
		play.Do("frames " + n);
		NCMBStore.Unreachable = true;
		return play.Do("frames 30");
	}
	/// <summary>
	/// Takes the raw JSON text after the "NowTime" key up to the first ']'; only whether it changes
	/// matters.
	/// </summary>
	static string Clock(string f) => File.ReadAllText(f).Split("\"NowTime\"")[1].Split(']')[0];

	[Fact]
	public void TitleToRankingShowsTodayAndYesterdayBoards()
	{
		// Own score 45 among Alice 50, Bob 40 and Carol 30 puts the player second on today's
		// board.
		var play = Send(Seed(new Play().Do("frames 150"), Jst, Others.Take(3).ToArray()), 45);
		play.Do("press SceneTitle.RankingButtonDown", "frames 120");
		Assert.Equal("Ranking", play.Scene);
		Assert.True(play.Saw("Ad: IMobileSdkAdsUnityPlugin.show(, Banner, Center, Bottom, True)"));
		Assert.Contains("sprite: text_today_ranking", play.Screen);
		Assert.Contains(Rows("1", "Alice", "５０点", "2", "Me", "４５点", "3", "Bob", "４０点", "4", "Carol", "３０点", "2", "あなたの順位", "４５点"), play.Screen);

		play.Do("press RankingScene.YesterdayRankingButtonDown", "frames 120");
		Assert.Contains("sprite: text_yesterday_ranking", play.Screen);
		// Carol's yesterday score is 0 and does not appear. The player sent nothing yesterday, so
		// the own row reads 未登録 with ０点.
		Assert.Contains(Rows("1", "Bob", "８０点", "2", "Alice", "７０点", "未登録", "０点"), play.Screen);

		play.Do("press RankingScene.PrivacyPolicyButtonDown", "key Escape", "frames 60");
		Assert.True(play.Saw("URL: https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html"));
		Assert.Equal("Title", play.Scene);
	}

	[Theory]
	[InlineData("TotalRankingButtonDown", 500, "1,Alice,９００点,2,Bob,８００点,3,あなたの順位,５００点")]
	[InlineData("TodayRankingButtonDown", 20, "1,Alice,５０点,2,Bob,４０点,4,あなたの順位,２０点")]
	public void BoardsKeepScoreOrderLimitAndBanListAndCountOwnRankAbove(string board, int mine, string rows)
	{
		// maxRanking 2 shows two rows and banId "x,zz" hides Banned. Own rank counts every
		// unbanned row above it, even the ones cut off: a today score of 20 is below Alice, Bob
		// and Carol, so it ranks 4. A total of 500 ranks 3, because Banned's 5000 is not counted.
		// The android value 2 leads to the new-version dialog checked at the end.
		var play = Send(Server(Seed(new Play().Do("frames 150"), Jst, Others), 2, "x,zz", android: 2), mine);
		play.Do("press SceneTitle.RankingButtonDown", "frames 120", "press Tk2dDialogManager.PushButton 0", "press RankingScene." + board, "frames 120");
		Assert.Contains(Rows(rows.Split(',')), play.Screen);
		Assert.DoesNotContain("Banned", play.Screen);
		Assert.Contains("dialog: 新しいアプリの バージョンがあります", play.Screen);
	}

	[Fact]
	public void DayBoardsFollowTheServerDayAcrossAMonthEndInAnyCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// ar-SA does not use the Gregorian calendar by default, so day keys built with the current
		// culture would not match the server's.
		CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
		try
		{
			var play = new Play().Do("frames 150");
			// Noon on the first day of next month. debugTime shifts the game clock, first to the
			// eve of that day for the send and then to the day itself.
			DateTime first = new DateTime(Jst.Year, Jst.Month, 1, 12, 0, 0).AddMonths(1);
			var nn = play.Find<NiftyNetwork>();
			Build.Set(nn, "debugTimeFlg", true);
			Build.Set(nn, "debugTime", first.AddDays(-1) - Jst);
			Send(Server(Seed(play, first, Others.Take(3).ToArray()), 1, ""), 60);
			Build.Set(nn, "debugTime", first - Jst);

			play.Do("press SceneTitle.RankingButtonDown", "frames 120");
			// With maxRanking 1, only Alice shows for the 1st, and the player, who sent nothing
			// that day, is unregistered.
			Assert.Contains(Rows("1", "Alice", "５０点", "未登録", "０点"), play.Screen);
			play.Do("press RankingScene.YesterdayRankingButtonDown", "frames 120");
			// The 60 sent on the eve ranks 3 behind Bob's 80 and Alice's 70.
			Assert.Contains(Rows("1", "Bob", "８０点", "3", "あなたの順位", "６０点"), play.Screen);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void FailedFetchOffersRetryOverTheBoardAndCancelReturnsToTitle()
	{
		var play = Send(Server(Seed(new Play().Do("frames 150"), Jst, Others), 1, ""), 20);
		// n = 0 cuts the store before the board query is answered; the n = 1 call below fails the
		// own-rank count instead.
		CutAfterClock(play.Do("press SceneTitle.RankingButtonDown"), 0);
		Assert.Contains("dialog: 通信に失敗しました 再送信しますか? [はい | いいえ]", play.Screen);
		Assert.DoesNotContain("通信中", play.Screen);
		NCMBStore.Unreachable = false;
		play.Do("press Tk2dDialogManager.PushButton 0", "frames 30");
		// banId is empty here, so Banned's 90 tops the one-row board, and 20 ranks 5 behind four
		// players.
		Assert.Contains(Rows("1", "Banned", "９０点", "5", "あなたの順位", "２０点"), play.Screen);

		CutAfterClock(play.Do("press RankingScene.TotalRankingButtonDown"), 1);
		Assert.Contains("dialog: 通信に失敗しました 再送信しますか?", play.Screen);
		play.Do("press Tk2dDialogManager.PushButton 1", "frames 60");
		Assert.Equal("Title", play.Scene);
		Assert.DoesNotContain("通信中", play.Screen);
	}

	// A first score beats both bests: the day send follows the total one, and its failure is what the player is told.
	[Fact]
	public void ADaySendFailingAfterTheTotalSendOffersARetry()
	{
		var play = new Play().Do("frames 150", "press GameManager.SendScoreRanking Me 45");
		// DEFINE_MY_SCORE becoming non-zero shows that the total send is done; cutting the store
		// then makes only the day send fail.
		for (int i = 0; i < 600 && PlayerPrefs.GetInt("DEFINE_MY_SCORE") == 0; i++) play.Do("frames 1");
		NCMBStore.Unreachable = true;
		play.Do("frames 30");
		Assert.Contains("dialog: 通信に失敗しました 再送信しますか? [はい | いいえ]", play.Screen);
		NCMBStore.Unreachable = false;
		play.Do("press Tk2dDialogManager.PushButton 0", "frames 60");
		// After はい, the day best is stored under the game clock's date in yyyy/MM/dd form.
		Assert.Equal(45, PlayerPrefs.GetInt("DEFINE_DAY_MY_SCORE_" + play.Find<NiftyNetwork>().GetClock().ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)));
		Assert.DoesNotContain("通信中", play.Screen);
	}

	// Requests made without a callback end all the same, so the next request is taken.
	[Fact]
	public void RequestsWithoutACallbackLetTheNextOneIn()
	{
		var play = new Play().Do("frames 150");
		var nn = play.Find<NiftyNetwork>();
		// Both calls pass no callback; the access flag must clear within 10 frames after each one.
		nn.CallServer();
		play.Do("frames 10");
		Assert.False(nn.GetAccessFlg());
		nn.CallRetryTime();
		play.Do("frames 10");
		Assert.False(nn.GetAccessFlg());
		Assert.DoesNotContain("通信中", play.Screen);
	}

	[Fact]
	public void FailedClockSaveOffersRetryNotAnEmptyBoard()
	{
		int frames = 0;
		var play = Send(new Play().Do("frames 150"), 20).Do("press SceneTitle.RankingButtonDown");
		string f = Path.Combine(play.DataDir, "ncmb.json"), t = Clock(f);
		// This first run counts the frames until the board fetch saves NowTime.
		for (; frames < 600 && t == Clock(f); frames++) play.Do("frames 1");

		// The same run again, cut off one frame before the board fetch's NowTime save is answered.
		play = Send(new Play().Do("frames 150"), 20).Do("press SceneTitle.RankingButtonDown", "frames " + (frames - 1));
		NCMBStore.Unreachable = true;
		play.Do("frames 30");
		Assert.Contains("dialog: 通信に失敗しました 再送信しますか? [はい | いいえ]", play.Screen);
	}
}
