/*
 * Client for an online leaderboard stored on the NCMB backend, kept alive across scenes as a
 * singleton. Each public Call method returns at once while accessFlg is set. Otherwise it stores
 * the caller's callback in a field, resets the matching public Return struct, shows the access
 * dialog and starts a chain of nested asynchronous queries; that chain clears accessFlg, may hide
 * the dialog, fills the struct and invokes the stored callback. Server time comes from saving a
 * record and reading its update date, and it drives a local clock, the current day string and the
 * day-ranking column names. Best scores and names are cached in PlayerPrefs, and those cached
 * values decide whether a send happens at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only one request chain runs at a time. The callback fields and public Return structs are shared
/// by every call of the same kind, so each new call replaces the previous ones.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork> {
	/// <summary>
	/// Completion callbacks receive a copy of the matching Return struct, because these are value
	/// types; changing the copy does not change the public field.
	/// </summary>
	public delegate void CompleteTime(ReturnTime time);
	public delegate void CompleteServer(ReturnServer server);
	public delegate void CompleteSendRank(ReturnSendRank send);
	public delegate void CompleteGetRank(ReturnGetRank get);
	/// <summary>
	/// Invoked by CallSendRank when the score beats neither cached best, so no request is made.
	/// </summary>
	public delegate void NoScoreUpdateDelegate();

	/// <summary>
	/// Init uses NORMAL as the default of ReturnServer.state; the server's status number is later
	/// copied into state unchanged.
	/// </summary>
	public enum SERVER_KIND{
		NORMAL,
		MESSAGE,
		ERROR,
	}

	public enum STATE_KIND{
		BAN = -1,
		NONE = 0,
		RECCOMEND = 1,
	}

	/// <summary>
	/// Filled by GetServerAsync from the ServerData record. maxRanking and banId from the last
	/// server read shape every later ranking query.
	/// </summary>
	public struct ReturnServer{
		public bool success;
		public int android;
		public int ios;
		public int state;
		public string message;
		public int maxRanking;
		public int yesterdayRankNum;
		public string banId;
		/// <summary>
		/// Defaults used when no server data has been read: maxRanking 100 sizes rank arrays and
		/// limits queries, and an empty banId turns the ban filter off.
		/// </summary>
		public void Init(){
			success = false;
			android = 1;
			ios = 1;
			state = (int)SERVER_KIND.NORMAL;
			message = string.Empty;
			maxRanking = 100;
			yesterdayRankNum = -1;
			banId = string.Empty;

		}
	}
	public struct ReturnTime{
		public bool success;
		public void Init(){
			success = false;
		}
	}
	public struct ReturnSendRank{
		public bool success;
		public void Init(){
			success = false;
		}
	}
	/// <summary>
	/// num is the 1-based rank, or -1 when not ranked; index is the 0-based slot in rankList.
	/// </summary>
	public struct RankData{
		public int index;
		public int num;
		public string creatorId;
		public string userName;
		public int score;
		/// <summary>
		/// Init leaves creatorId, userName and score untouched, so callers set those after calling
		/// it.
		/// </summary>
		public void Init(){
			index = 0;
			num = -1;
		}
	}
	/// <summary>
	/// count is the number of filled rankList entries. rankList is allocated with maxRanking slots
	/// before each fetch, so slots past count hold default values.
	/// </summary>
	public struct ReturnGetRank{
		public bool success;
		public int count;
		public RankData[] rankList;
		public RankData myRank;
		/// <summary>
		/// Only success and myRank are reset here; count and rankList keep their values from the
		/// previous fetch until the next fetch overwrites them.
		/// </summary>
		public void Init(){
			success = false;
			myRank.Init();
		}
	}
	/// <summary>
	/// A stored score of 0 means no score has been recorded. Best-score checks and registration
	/// checks read it that way, and server queries skip zero scores.
	/// </summary>
	private const int DEFAULT_SCORE = 0;

	/// <summary>
	/// PlayerPrefs keys. Awake uses the sign-up flag key and the creator id key.
	/// </summary>
	public const string DEFINE_SIGN_UP = "DEFINE_SIGN_UP";
	public const string DEFINE_CREATOR_ID = "DEFINE_CREATOR_ID";
	public const string DEFINE_STAGE_ID_0 = "DEFINE_STAGE_ID_0";
	public const string DEFINE_STAGE_ID_1 = "DEFINE_STAGE_ID_1";
	public const string DEFINE_STAGE_ID_2 = "DEFINE_STAGE_ID_2";
	public const string DEFINE_STAGE_ID_3 = "DEFINE_STAGE_ID_3";
	public const string DEFINE_PLAYED_STAGE_LIST = "DEFINE_PLAYED_STAGE_LIST";
	public const string DEFINE_RECOMMEND_STAGE_LIST = "DEFINE_RECOMMEND_STAGE_LIST";
	public const string DEFINE_START_HEAL_TIME = "DEFINE_START_HEAL_TIME";
	public const string DEFINE_CHALLENGE_PLAY_DAY = "DEFINE_CHALLENGE_PLAY_DAY";

	/// <summary>
	/// Column names of backend records. Day scores live in columns named by the day number followed
	/// by FIELD_DAYS, e.g. day 7 gives the column "7days".
	/// </summary>
	public const string FIELD_STAGE_ID = "stageId";
	public const string FIELD_CREATOR_ID = "creatorId";
	public const string FIELD_STAGE_DATA = "stageData";
	public const string FIELD_CREATE_TIME = "createTime";
	public const string FIELD_STATE = "state";
	public const string FIELD_GIMMICK = "gimmick";
	public const string FIELD_USER_NAME = "userName";
	public const string FIELD_RULER = "ruler";
	public const string FIELD_MONTH = "month";
	public const string FIELD_DAYS = "days";
	public const string FIELD_DATE = "date";
	public const string FIELD_POINT = "point";
	public const string BAN_ID = "banId";
	public const string FIELD_SCORE = "score";
	public const string FIELD_DISTANCE = "distance";
	public const string FIELD_CREATE_DATE = "createDate";
	public const string FIELD_UPDATE_DATE = "updateDate";

	public const string CLASS_TOTAL_RANKING = "TotalRanking";
	public const string CLASS_DAY_RANKING = "DayRanking";
	public const string CLASS_NOW_TIME = "NowTime";
	public const string CLASS_SERVER_DATA = "ServerData";

	public const string NOW_CHALLENGE_STAGE_DAY = "NOW_CHALLENGE_STAGE_DAY";

	/// <summary>
	/// Random id created once per install in Awake; it finds and tags this player's records on the
	/// server.
	/// </summary>
	private string creatorId = string.Empty;
	private string chooseString = string.Empty;

	private CompleteTime callbackTime;
	private CompleteServer callbackServer;
	private CompleteSendRank callbackSendRank;
	private CompleteGetRank callbackGetRank;

	/// <summary>
	/// Midnight after the last successfully sent day, which GetTimeLeft counts down to. Until a day
	/// send succeeds it holds DateTime's default value.
	/// </summary>
	private DateTime nextDay = new DateTime();
	/// <summary>
	/// Offset added to every server time read while debugTimeFlg is set.
	/// </summary>
	private TimeSpan debugTime = new TimeSpan(0,0,0);

	public ReturnTime returnTime;
	public ReturnServer returnServer;
	public ReturnSendRank returnSendRank;
	public ReturnGetRank returnGetRank;

	/// <summary>
	/// True while a request chain runs or while ShowAccessDialog(true) holds it; every Call method
	/// returns immediately while it is set.
	/// </summary>
	[SerializeField]
	private bool accessFlg;
	private int accessNum = 0;
	[SerializeField]
	private AccessDialog accessDialog = null;

	[SerializeField]
	private int myListNum = 0;
	private bool myListFirstAccesss = false;

	/// <summary>
	/// startClockTime and startRealTime form a reference pair, and FixedUpdate adds the real time
	/// elapsed since then to produce clockTime.
	/// </summary>
	private bool startClockFlg = false;
	private DateTime clockTime;
	private DateTime startClockTime;
	private float startRealTime;

	/// <summary>
	/// Set by CheckRegisteredTodayRanking after a successful day send; IsRegisteredToday reports
	/// it.
	/// </summary>
	private bool registeredFlg = false;
	/// <summary>
	/// Date string in yyyy/MM/dd form taken from the last server time read. isTodayBestScore uses
	/// it as the suffix of its PlayerPrefs key.
	/// </summary>
	private string nowDayStr = string.Empty;

	private bool debugTimeFlg = false;

	private NoScoreUpdateDelegate noScoreUpdateDelegateMethod;

	/// <summary>
	/// On the first launch, when the sign-up flag is 0, a 20-character id is generated and saved
	/// together with the flag. Every launch then reads the id back, so creatorId stays the same
	/// across runs.
	/// </summary>
	void Awake(){
		if(PlayerPrefs.GetInt(DEFINE_SIGN_UP,0) == 0){
			creatorId = GenerateId(20);
			PlayerPrefs.SetString(DEFINE_CREATOR_ID,creatorId);
			PlayerPrefs.SetInt(DEFINE_SIGN_UP,1);
		}
		creatorId = PlayerPrefs.GetString(DEFINE_CREATOR_ID);
		PlayerPrefs.Save();

		// clockTime holds DateTime's default until a server time arrives through StartClock.
		clockTime = new DateTime();

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Extrapolates server time with realtimeSinceStartup, which keeps counting regardless of
	/// timeScale. For example, with a server time of 12:00:00 and 90 seconds of real time elapsed,
	/// clockTime becomes 12:01:30. Nothing changes until StartClock has run.
	/// </summary>
	void FixedUpdate(){
		if(startClockFlg){
			clockTime = startClockTime.AddSeconds(Time.realtimeSinceStartup - startRealTime);
		}
	}
			
	/// <summary>
	/// Sends the score to the all-time board, the daily board, both or neither, depending on the
	/// cached bests. The whole call is skipped while another request runs.
	/// </summary>
	public void CallSendRank(string userName,int score,bool autoHide = true,CompleteSendRank _callback = null,NoScoreUpdateDelegate _noScoreCallBack = null){
		if(accessFlg){
			return;
		}

		bool totalSended = false;
		bool daySended = false;
		// The all-time board is sent only when the score beats the stored best, or when no best is
		// stored. The daily board is checked on its own below. When both are due, the daily send
		// starts once the all-time send has succeeded, on the same dialog, so the callback runs
		// once: with the daily result, or with the all-time failure.
		if(SingletonCustom<NiftyNetwork>.Instance.isTotalBestScore(score)){
			callbackSendRank = _callback;
			// Init sets success to false, so the failure paths only need to invoke the callback.
			returnSendRank.Init();
			accessFlg = true;

			accessDialog.Show();
			totalSended = true;
			SendTotalRankAsync(userName,score,autoHide);
		}else{
			//アップデートされていないコールバックの登録
			noScoreUpdateDelegateMethod = _noScoreCallBack;
			// With no all-time send pending, the dialog is hidden here; the daily branch below
			// shows it again if it sends.
			HideDialog();
		}

		// isTodayBestScore compares against the best stored under nowDayStr, so the day checked is
		// the one set by the last server time read.
		if(SingletonCustom<NiftyNetwork>.Instance.isTodayBestScore(score)){
			if(!totalSended){
				callbackSendRank = _callback;
				returnSendRank.Init();
				accessFlg = true;

				accessDialog.Show();
				daySended = true;
				SendDayRankAsync(userName,score,autoHide);
			}else{
				// This wrapper replaces the caller's callback for the all-time send.
				// SendTotalRankAsync reads callbackSendRank only when its result arrives, so the
				// wrapper set here is the one it invokes.
				callbackSendRank = (ReturnSendRank total) => {
					// The caller's callback is restored first so the daily send's completion
					// reports straight to the caller. accessFlg is already false when the all-time
					// success callback runs, which lets it be set again below.
					callbackSendRank = _callback;
					if(!total.success){
						if(_callback != null){
							_callback.Invoke(total);
						}
						return;
					}
					returnSendRank.Init();
					accessFlg = true;

					accessDialog.Show();
					SendDayRankAsync(userName,score,autoHide);
				};
			}
		}

		// The no-update callback runs only when no send started. When only the daily board is
		// sent, it is stored but not called.
		if(!totalSended && !daySended){
			if(noScoreUpdateDelegateMethod != null){
				noScoreUpdateDelegateMethod();
			}
		}
	}

	/// <summary>
	/// Unlike CallSendRank, this sends without comparing the score against the cached best.
	/// </summary>
	public void CallSendTotalRank(string userName,int score,bool autoHide = true,CompleteSendRank _callback = null){
		if(accessFlg){
			return;
		}
		callbackSendRank = _callback;
		returnSendRank.Init();
		accessFlg = true;

		accessDialog.Show();
		SendTotalRankAsync(userName,score,autoHide);
	}

	public void CallGetTotalRank(bool autoHide = true,CompleteGetRank _callback = null){
		if(accessFlg){
			return;
		}
		callbackGetRank = _callback;
		returnGetRank.Init();
		accessFlg = true;

		accessDialog.Show();
		GetTotalRankAsync(autoHide);
	}

	/// <summary>
	/// Sends only when isTodayBestScore passes; otherwise nothing happens and the callback never
	/// runs.
	/// </summary>
	public void CallSendDayRank(string userName,int score,bool autoHide = true,CompleteSendRank _callback = null){
		if(accessFlg){
			return;
		}
		if(SingletonCustom<NiftyNetwork>.Instance.isTodayBestScore(score)){
			callbackSendRank = _callback;
			returnSendRank.Init();
			accessFlg = true;

			accessDialog.Show();
			SendDayRankAsync(userName,score,autoHide);
		}
	}

	/// <summary>
	/// today false fetches the ranking of the day before the server date instead of the current
	/// day.
	/// </summary>
	public void CallGetDayRank(bool today,bool autoHide = true,CompleteGetRank _callback = null){
		if(accessFlg){
			return;
		}
		callbackGetRank = _callback;
		returnGetRank.Init();
		accessFlg = true;

		accessDialog.Show();
		GetDayRankAsync(today,autoHide);
	}

	/// <summary>
	/// Reads server time only: restarts the local clock and refreshes nowDayStr, and the callback
	/// receives just a success flag.
	/// </summary>
	public void CallRetryTime(bool autoHide = true,CompleteTime _callback = null){
		if(accessFlg){
			return;
		}
		callbackTime = _callback;
		returnTime.Init();
		accessFlg = true;

		accessDialog.Show();
		RetryTimeAsync(autoHide);
	}

	public void CallServer(bool autoHide = true,CompleteServer _callback = null){
		if(accessFlg){
			return;
		}
		callbackServer = _callback;
		returnServer.Init();
		accessFlg = true;

		accessDialog.Show();
		GetServerAsync(autoHide);
	}
		
	/// <summary>
	/// Looks up this player's all-time record by creatorId, updates it or creates one, saves it,
	/// and then caches the name and score locally so isTotalBestScore sees the new best.
	/// </summary>
	private void SendTotalRankAsync(string userName,int score,bool autoHide){
		NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_TOTAL_RANKING);

		query.WhereEqualTo(FIELD_CREATOR_ID, creatorId);
		query.OrderByAscending(FIELD_CREATE_DATE);

		query.FindAsync((List<NCMB.NCMBObject> rankList, NCMB.NCMBException e3) => {     
			if (e3 != null) {
				//エラー処理
				accessFlg = false;
				accessDialog.Hide();

				if(callbackSendRank != null){
					returnSendRank.success = false;
					callbackSendRank.Invoke(returnSendRank);
				}

				accessFlg = false;

			} else {
				//成功時の処理
				NCMB.NCMBObject obj = null;
				// When several records share this creatorId, the one created first is updated,
				// because the query sorts by creation date ascending.
				if (rankList.Count != 0) {
					obj = rankList[0];
				}else{
					obj = new NCMB.NCMBObject(CLASS_TOTAL_RANKING);
				}
				obj[FIELD_CREATOR_ID] = creatorId;
				obj[FIELD_USER_NAME] = userName;
				obj[FIELD_SCORE] = score;

				//１階目--セーブ
				obj.SaveAsync((NCMB.NCMBException e4) => {     
					//２階目--失敗
					if (e4 != null) {
						//エラー処理
						accessDialog.Hide();

						if(callbackSendRank != null){
							returnSendRank.success = false;
							callbackSendRank.Invoke(returnSendRank);
						}
						accessFlg = false;
					}else{//２階目--成功
						accessFlg = false;

						if(autoHide){
							accessDialog.Hide();
						}
						// The local cache is written only after the save succeeds, so a failed
						// send leaves the previous cached best in place.
						SaveMyRankData(userName,score);
						if(callbackSendRank != null){
							returnSendRank.success = true;
							callbackSendRank.Invoke(returnSendRank);
						}
					}
				});
			}
		});
	}

	/// <summary>
	/// Saves the NowTime record, then fetches up to maxRanking nonzero scores, highest first with
	/// ties broken by earlier update date and banned ids excluded, and then works out this player's
	/// own rank.
	/// </summary>
	private void GetTotalRankAsync(bool autoHide){
		// The array is sized before the query, and the query Limit below uses the same maxRanking,
		// so the returned rows are kept within its size.
		returnGetRank.rankList = new RankData[returnServer.maxRanking];
		NCMB.NCMBQuery<NCMB.NCMBObject> queryRecord = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_NOW_TIME);
		queryRecord.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) => {
			if (e != null) {
				//エラー処理
				accessFlg = false;
				accessDialog.Hide();

				if(callbackGetRank != null){
					returnGetRank.success = false;
					callbackGetRank.Invoke(returnGetRank);
				}
				accessFlg = false;
				accessDialog.Hide();

			} else {
				// Writing a field and saving touches the NowTime record, and the chain goes on
				// only if that save succeeds. objectList[0] requires the class to hold at least
				// one record.
				objectList[0]["field"] = 0;
				//１階目--セーブ
				objectList[0].SaveAsync((NCMB.NCMBException e2) => {
					//２階目--成功
					if (e2 != null) {
						//エラー処理
						accessFlg = false;
						accessDialog.Hide();

						if(callbackGetRank != null){
							returnGetRank.success = false;
							callbackGetRank.Invoke(returnGetRank);
						}
						accessFlg = false;
						accessDialog.Hide();

					}else{//２階目--成功

						NCMB.NCMBQuery<NCMB.NCMBObject> queryRank = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_TOTAL_RANKING);

						queryRank.Limit = returnServer.maxRanking;
						queryRank.WhereNotEqualTo(FIELD_SCORE,0);
						queryRank.OrderByDescending(FIELD_SCORE);
						queryRank.AddAscendingOrder(FIELD_UPDATE_DATE);

						if(returnServer.banId != string.Empty){
							// banId is a comma-separated list of creator ids, e.g. "a,b" splits
							// into two ids that are excluded.
							queryRank.WhereNotContainedIn(FIELD_CREATOR_ID,returnServer.banId.Split(','));
						}

						queryRank.FindAsync((List<NCMB.NCMBObject> rankList, NCMB.NCMBException e3) => {     
							//２階目--失敗
							if (e3 != null) {
								//エラー処理
								if(callbackGetRank != null){
									returnGetRank.success = false;
									callbackGetRank.Invoke(returnGetRank);
								}
								accessFlg = false;

							}else{//２階目--成功
								RankData myRank = GetMyRankData();

								if (rankList.Count != 0) {

									if(callbackGetRank != null){
										returnGetRank.success = true;
										returnGetRank.count = rankList.Count;
										Debug.Log("before_count:" + returnGetRank.count);

										// From 100 upward the count is floored to a multiple of
										// 100 and capped at 500: 150 rows give 100, 499 give 400
										// and 620 give 500, while 99 stays 99. Only the first
										// count rows are copied.
										if(returnGetRank.count >= 100 && returnGetRank.count < 200){
											returnGetRank.count = 100;
										}else if(returnGetRank.count >= 200 && returnGetRank.count < 300){
											returnGetRank.count = 200;
										}else if(returnGetRank.count >= 300 && returnGetRank.count < 400){
											returnGetRank.count = 300;
										}else if(returnGetRank.count >= 400 && returnGetRank.count < 500){
											returnGetRank.count = 400;
										}else if(returnGetRank.count >= 500){
											returnGetRank.count = 500;
										}

										Debug.Log("after_count:" + returnGetRank.count);

										// Rows are copied in server order, so num = j + 1 is the
										// rank.
										for(int j = 0;j < returnGetRank.count; j++){
											returnGetRank.rankList[j].Init();
											returnGetRank.rankList[j].index = j;
											returnGetRank.rankList[j].num = j + 1;
											returnGetRank.rankList[j].creatorId = Convert.ToString(rankList[j][FIELD_CREATOR_ID]);
											returnGetRank.rankList[j].userName = Convert.ToString(rankList[j][FIELD_USER_NAME]);
											returnGetRank.rankList[j].score = Convert.ToInt32(rankList[j][FIELD_SCORE]);
										}
									}
									// A cached score of 0 means this player has no all-time entry,
									// so myRank.num is -1 and no further query is made.
									if(myRank.score == 0){
										if(autoHide){
											accessDialog.Hide();
										}
										if(callbackGetRank != null){
											returnGetRank.success = true;
											returnGetRank.myRank.num = -1;
											returnGetRank.myRank.creatorId = creatorId;
											returnGetRank.myRank.userName = myRank.userName;
											returnGetRank.myRank.score = myRank.score;
											callbackGetRank.Invoke(returnGetRank);
											accessFlg = false;
										}
										accessFlg = false;
										return;
									}
									bool find = false;
									// The search covers every slot, but unfilled slots have a null
									// creatorId and never match.
									for(int i = 0;i < returnGetRank.rankList.Length; i++){
										if(returnGetRank.rankList[i].creatorId == creatorId){
											returnGetRank.myRank.num = i + 1;
											find = true;
											break;
										}
									}

									if(find){
										if(autoHide){
											accessDialog.Hide();
										}
										if(callbackGetRank != null){
											returnGetRank.success = true;
											returnGetRank.myRank.creatorId = creatorId;
											returnGetRank.myRank.userName = myRank.userName;
											returnGetRank.myRank.score = myRank.score;
											callbackGetRank.Invoke(returnGetRank);
											accessFlg = false;
										}
										accessFlg = false;
										return;
									}

									// When the player is not in the list, the rank is one more
									// than the number of non-banned entries with a strictly higher
									// score, e.g. 42 higher scores give rank 43; equal scores do
									// not lower it. The score compared is the locally cached best.
									NCMB.NCMBQuery<NCMB.NCMBObject> queryMyRank = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_TOTAL_RANKING);

									queryMyRank.WhereNotEqualTo(FIELD_SCORE,0);
									queryMyRank.WhereGreaterThan(FIELD_SCORE,myRank.score);
									if(returnServer.banId != string.Empty){
										queryMyRank.WhereNotContainedIn(FIELD_CREATOR_ID,returnServer.banId.Split(','));
									}
									queryMyRank.CountAsync((int count,NCMB.NCMBException e4)=>{
										if(e4 != null){
											if(callbackGetRank != null){
												returnGetRank.success = false;
												callbackGetRank.Invoke(returnGetRank);
											}
											accessFlg = false;
										}else{
											if(autoHide){
												accessDialog.Hide();
											}
											if(callbackGetRank != null){
												returnGetRank.success = true;
												returnGetRank.myRank.num = count + 1;
												returnGetRank.myRank.creatorId = creatorId;
												returnGetRank.myRank.userName = myRank.userName;
												returnGetRank.myRank.score = myRank.score;
												callbackGetRank.Invoke(returnGetRank);
												accessFlg = false;
											}
											accessFlg = false;
										}
									});
								} else {
									// No rows came back: count is 0 and myRank.num keeps the -1
									// set by Init.
									if(autoHide){
										accessDialog.Hide();
									}

									if(callbackGetRank != null){
										returnGetRank.success = true;
										returnGetRank.count = rankList.Count;
										returnGetRank.success = true;
										returnGetRank.myRank.creatorId = creatorId;
										returnGetRank.myRank.userName = myRank.userName;
										returnGetRank.myRank.score = myRank.score;
										callbackGetRank.Invoke(returnGetRank);
										accessFlg = false;
									}
									accessFlg = false;
									
								}
							}
						});

					}
				});
			}
		});
	}

	/// <summary>
	/// Gets server time through the NowTime save, then writes the score into today's day column of
	/// this player's record for the current month, creating that record for the first score of the
	/// month.
	/// </summary>
	private void SendDayRankAsync(string userName,int score,bool autoHide){
		DateTime nowDateTime = new DateTime();
		string nowDateMonthString = "2016/01";
		string nowDateTimeString = "2016/01/01";

		NCMB.NCMBQuery<NCMB.NCMBObject> queryRecord = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_NOW_TIME);
		queryRecord.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) => {
			if (e != null) {
				//エラー処理
				accessFlg = false;
				accessDialog.Hide();

				if(callbackSendRank != null){
					returnSendRank.success = false;
					callbackSendRank.Invoke(returnSendRank);
				}
				accessFlg = false;
				accessDialog.Hide();

			} else {
				objectList[0]["field"] = 0;
				//１階目--セーブ
				objectList[0].SaveAsync((NCMB.NCMBException e2) => {
					//２階目--成功
					if (e2 != null) {
						//エラー処理
						accessFlg = false;
						accessDialog.Hide();

						if(callbackSendRank != null){
							returnSendRank.success = false;
							callbackSendRank.Invoke(returnSendRank);
						}
						accessFlg = false;
						accessDialog.Hide();

					}else{//２階目--成功

						accessFlg = false;

						if(autoHide){
							accessDialog.Hide();
						}
						nowDateTime = objectList[0].UpdateDate.Value.AddHours(9);//日本時間に変更する
						if(debugTimeFlg){
							nowDateTime = nowDateTime.Add(debugTime);
						}
						// The month and date strings come from the shifted time. For example,
						// 16:00 on the last day of a month becomes 01:00 on the first of the next,
						// so the score goes to the next month's record in column 1days.
						nowDateMonthString = GetMonthString(nowDateTime);
						nowDateTimeString = GetDateString(nowDateTime);

						// Every server time read also restarts the local clock from it.
						StartClock(nowDateTime);

						NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_DAY_RANKING);

						query.WhereEqualTo(FIELD_CREATOR_ID, creatorId);
						query.WhereEqualTo(FIELD_MONTH, nowDateMonthString);
						query.OrderByAscending(FIELD_CREATE_DATE);

						query.FindAsync((List<NCMB.NCMBObject> rankList, NCMB.NCMBException e3) => {     
							if (e3 != null) {
								//エラー処理
								accessFlg = false;
								accessDialog.Hide();

								if(callbackSendRank != null){
									returnSendRank.success = false;
									callbackSendRank.Invoke(returnSendRank);
								}
								accessFlg = false;

							} else {
								//成功時の処理
								int day = nowDateTime.Day;
								if (rankList.Count != 0) {
									rankList[0][FIELD_CREATOR_ID] = creatorId;
									rankList[0][FIELD_USER_NAME] = userName;
									// Only today's column is overwritten; the other day columns
									// keep their values.
									rankList[0][day + FIELD_DAYS] = score;
									if(Convert.ToString(rankList[0][FIELD_MONTH]) != nowDateMonthString){
										rankList[0][FIELD_MONTH] = nowDateMonthString;
									}	

									//１階目--セーブ
									rankList[0].SaveAsync((NCMB.NCMBException e4) => {     
										//２階目--失敗
										if (e4 != null) {
											//エラー処理
											if(callbackSendRank != null){
												returnSendRank.success = false;
												callbackSendRank.Invoke(returnSendRank);
											}
											accessFlg = false;
										}else{//２階目--成功
											accessFlg = false;
											if(autoHide){
												accessDialog.Hide();
											}
											// The cached day score, registeredFlg and nextDay are
											// updated only after a successful save;
											// CheckRegisteredTodayRanking sets nextDay to the
											// following midnight.
											SaveMyDayRankData(nowDateTimeString,userName,score);
											CheckRegisteredTodayRanking(nowDateTimeString);
											if(callbackSendRank != null){
												returnSendRank.success = true;
												callbackSendRank.Invoke(returnSendRank);
											}
										}
									});
								}else{
									//ここから　新規登録の処理
									NCMB.NCMBObject obj = new NCMB.NCMBObject(CLASS_DAY_RANKING);
									obj[FIELD_CREATOR_ID] = creatorId;
									obj[FIELD_USER_NAME] = userName;
									obj[FIELD_MONTH] = nowDateMonthString;

									// All 31 day columns are created, 0 for every day except
									// today, so the daily query's nonzero filter skips days
									// without a score. Columns past the month's length stay 0.
									for(int i = 1;i <= 31; i++){
										if(i == day){
											obj[i + FIELD_DAYS] = score;
										}else{
											obj[i + FIELD_DAYS] = 0;
										}
									}

									//１階目--セーブ
									obj.SaveAsync((NCMB.NCMBException e4) => {     
										//２階目--失敗
										if (e4 != null) {
											//エラー処理
											accessFlg = false;
											accessDialog.Hide();

											if(callbackSendRank != null){
												returnSendRank.success = false;
												callbackSendRank.Invoke(returnSendRank);
											}
											accessFlg = false;

										}else{//２階目--成功
											accessFlg = false;
											if(autoHide){
												accessDialog.Hide();
											}
											SaveMyDayRankData(nowDateTimeString,userName,score);
											CheckRegisteredTodayRanking(nowDateTimeString);
											if(callbackSendRank != null){
												returnSendRank.success = true;
												callbackSendRank.Invoke(returnSendRank);
											}
										}
									});
									//ここまで　新規登録の処理
								}
							}
						});

					}
				});
			}
		});
	}

	/// <summary>
	/// Works like GetTotalRankAsync, but ranks the day column of today or, when today is false, of
	/// yesterday, taken from the month records.
	/// </summary>
	private void GetDayRankAsync(bool today,bool autoHide){
		DateTime nowDateTime = new DateTime();
		string nowDateMonthString = "2016/01";
		string beforeDateMonthString = "2016/01";
		string nowDateTimeString = "2016/01/01";
		returnGetRank.rankList = new RankData[returnServer.maxRanking];


		NCMB.NCMBQuery<NCMB.NCMBObject> queryRecord = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_NOW_TIME);
		queryRecord.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) => {
			if (e != null) {
				//エラー処理
				accessFlg = false;
				accessDialog.Hide();

				if(callbackGetRank != null){
					returnGetRank.success = false;
					callbackGetRank.Invoke(returnGetRank);
				}
				accessFlg = false;
				accessDialog.Hide();

			} else {
				objectList[0]["field"] = 0;
				//１階目--セーブ
				objectList[0].SaveAsync((NCMB.NCMBException e2) => {
					//２階目--成功
					if (e2 != null) {
						//エラー処理
						accessFlg = false;
						accessDialog.Hide();

						if(callbackGetRank != null){
							returnGetRank.success = false;
							callbackGetRank.Invoke(returnGetRank);
						}
						accessFlg = false;
						accessDialog.Hide();

					}else{//２階目--成功

						nowDateTime = objectList[0].UpdateDate.Value.AddHours(9);//日本時間に変更する
						if(debugTimeFlg){
							nowDateTime = nowDateTime.Add(debugTime);
						}
						nowDateMonthString = GetMonthString(nowDateTime);
						// beforeDateMonthString is the month of the day before the server date, so
						// it differs from nowDateMonthString only on the first of a month.
						beforeDateMonthString = GetMonthString(nowDateTime,false);
						// When today is false this is yesterday's date, and it is also stored in
						// nowDayStr, so later isTodayBestScore calls use yesterday's key until the
						// next time read.
						nowDateTimeString = GetDateString(nowDateTime, today);

						nowDayStr = nowDateTimeString;

						StartClock(nowDateTime);

						NCMB.NCMBQuery<NCMB.NCMBObject> queryRank;

						if(today){
							queryRank = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_DAY_RANKING);

							queryRank.WhereEqualTo(FIELD_MONTH, nowDateMonthString);
						}else{
							// For yesterday, records of the current and the previous month are
							// both queried, because on the first of a month yesterday's column
							// sits in last month's record.
							NCMB.NCMBQuery<NCMB.NCMBObject> queryRankNow = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_DAY_RANKING);
							queryRankNow.WhereEqualTo(FIELD_MONTH, nowDateMonthString); 
							NCMB.NCMBQuery<NCMB.NCMBObject> queryRankBefore = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_DAY_RANKING);
							queryRankBefore.WhereEqualTo(FIELD_MONTH, beforeDateMonthString);
							List<NCMB.NCMBQuery<NCMB.NCMBObject>> orList = new List<NCMB.NCMBQuery<NCMB.NCMBObject>>();
							orList.Add(queryRankNow);
							orList.Add(queryRankBefore);
							queryRank = NCMB.NCMBQuery<NCMB.NCMBObject>.Or(orList);
						}
						queryRank.Limit = returnServer.maxRanking;
						// days is the day-of-month column to rank. On the 1st with today false it
						// is the last day of the previous month, e.g. 31.
						int days = nowDateTime.Day;
						if(!today){
							days = nowDateTime.AddDays(-1).Day;
						}
						queryRank.WhereNotEqualTo(days + FIELD_DAYS,0);
						queryRank.OrderByDescending(days + FIELD_DAYS);
						queryRank.AddAscendingOrder(FIELD_UPDATE_DATE);

						if(returnServer.banId != string.Empty){
							queryRank.WhereNotContainedIn(FIELD_CREATOR_ID,returnServer.banId.Split(','));
						}

						queryRank.FindAsync((List<NCMB.NCMBObject> rankList, NCMB.NCMBException e3) => {     
							//２階目--失敗
							if (e3 != null) {
								//エラー処理
								if(callbackGetRank != null){
									returnGetRank.success = false;
									callbackGetRank.Invoke(returnGetRank);
								}
								accessFlg = false;

							}else{//２階目--成功
								// The player's own score is the locally cached one for the
								// looked-up date, not the value stored on the server.
								RankData myRank = GetMyDayRankData(nowDateTimeString);

								if (rankList.Count != 0) {
									if(callbackGetRank != null){
										returnGetRank.success = true;
										returnGetRank.count = rankList.Count;

										Debug.Log("before_count:" + returnGetRank.count);

										if(returnGetRank.count >= 100 && returnGetRank.count < 200){
											returnGetRank.count = 100;
										}else if(returnGetRank.count >= 200 && returnGetRank.count < 300){
											returnGetRank.count = 200;
										}else if(returnGetRank.count >= 300 && returnGetRank.count < 400){
											returnGetRank.count = 300;
										}else if(returnGetRank.count >= 400 && returnGetRank.count < 500){
											returnGetRank.count = 400;
										}else if(returnGetRank.count >= 500){
											returnGetRank.count = 500;
										}

										Debug.Log("after_count:" + returnGetRank.count);

										for(int j = 0;j < returnGetRank.count; j++){
											returnGetRank.rankList[j].Init();
											returnGetRank.rankList[j].index = j;
											returnGetRank.rankList[j].num = j + 1;
											returnGetRank.rankList[j].creatorId = Convert.ToString(rankList[j][FIELD_CREATOR_ID]);
											returnGetRank.rankList[j].userName = Convert.ToString(rankList[j][FIELD_USER_NAME]);
											returnGetRank.rankList[j].score = Convert.ToInt32(rankList[j][days + FIELD_DAYS]);
										}
									}
									// Same rules as the all-time list: a cached 0 means not
									// ranked, so num is -1.
									if(myRank.score == 0){
										if(autoHide){
											accessDialog.Hide();
										}
										if(callbackGetRank != null){
											returnGetRank.success = true;
											returnGetRank.myRank.num = -1;
											returnGetRank.myRank.creatorId = creatorId;
											returnGetRank.myRank.userName = myRank.userName;
											returnGetRank.myRank.score = myRank.score;
											callbackGetRank.Invoke(returnGetRank);
											accessFlg = false;
										}
										Debug.Log("myRank.record:" + myRank.score);
										accessFlg = false;
										return;
									}
									bool find = false;
									for(int i = 0;i < returnGetRank.rankList.Length; i++){
										if(returnGetRank.rankList[i].creatorId == creatorId){
											returnGetRank.myRank.num = i + 1;
											find = true;
											break;
										}
									}

									if(find){
										if(autoHide){
											accessDialog.Hide();
										}
										if(callbackGetRank != null){
											returnGetRank.success = true;
											returnGetRank.myRank.creatorId = creatorId;
											returnGetRank.myRank.userName = myRank.userName;
											returnGetRank.myRank.score = myRank.score;
											callbackGetRank.Invoke(returnGetRank);
											accessFlg = false;
										}
										accessFlg = false;
										return;
									}

									NCMB.NCMBQuery<NCMB.NCMBObject> queryMyRank = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_DAY_RANKING);

									queryMyRank.WhereNotEqualTo(days + FIELD_DAYS,0);
									queryMyRank.WhereGreaterThan(days + FIELD_DAYS,myRank.score);
									// The count is limited to the one month that holds the ranked
									// day.
									queryMyRank.WhereEqualTo(FIELD_MONTH, today ? nowDateMonthString : beforeDateMonthString);
									if(returnServer.banId != string.Empty){
										queryMyRank.WhereNotContainedIn(FIELD_CREATOR_ID,returnServer.banId.Split(','));
									}
									queryMyRank.CountAsync((int count,NCMB.NCMBException e4)=>{
										if(e4 != null){
											if(callbackGetRank != null){
												returnGetRank.success = false;
												callbackGetRank.Invoke(returnGetRank);
											}
											accessFlg = false;
										}else{
											if(autoHide){
												accessDialog.Hide();
											}
											if(callbackGetRank != null){
												returnGetRank.success = true;
												returnGetRank.myRank.num = count + 1;
												returnGetRank.myRank.creatorId = creatorId;
												returnGetRank.myRank.userName = myRank.userName;
												returnGetRank.myRank.score = myRank.score;
												callbackGetRank.Invoke(returnGetRank);
												accessFlg = false;
											}
											accessFlg = false;
										}
									});
								} else {
									if(autoHide){
										accessDialog.Hide();
									}

									if(callbackGetRank != null){
										returnGetRank.success = true;
										returnGetRank.count = rankList.Count;
										returnGetRank.success = true;
										returnGetRank.myRank.creatorId = creatorId;
										returnGetRank.myRank.userName = myRank.userName;
										returnGetRank.myRank.score = myRank.score;
										callbackGetRank.Invoke(returnGetRank);
										accessFlg = false;
									}
									accessFlg = false;

								}
							}
						});
					}
				});
			}
		});
	}

	//時間取得
	private void RetryTimeAsync(bool autoHide){
		// Saves the NowTime record to read server time, then sets nowDayStr and restarts the
		// clock. Failures report success false and clear accessFlg.
		DateTime nowDateTime = new DateTime();

		NCMB.NCMBQuery<NCMB.NCMBObject> queryRecord = new NCMB.NCMBQuery<NCMB.NCMBObject>(CLASS_NOW_TIME);
		queryRecord.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) => {
			if (e != null) {
				//エラー処理
				if(callbackTime != null){
					returnTime.success = false;
					callbackTime.Invoke(returnTime);
				}
				accessFlg = false;
				accessDialog.Hide();

			} else {
				objectList[0]["field"] = 0;
				//１階目--セーブ
				objectList[0].SaveAsync((NCMB.NCMBException e2) => {
					//２階目--成功
					if (e2 != null) {
						//エラー処理
						if(callbackTime != null){
							returnTime.success = false;
							callbackTime.Invoke(returnTime);
						}
						accessFlg = false;
						accessDialog.Hide();
					}else{//２階目--成功

						nowDateTime = objectList[0].UpdateDate.Value.AddHours(9);//日本時間に変更する
						if(debugTimeFlg){
							nowDateTime = nowDateTime.Add(debugTime);
						}
						nowDayStr = GetDateString(nowDateTime);

						StartClock(nowDateTime);

						accessFlg = false;
						if(autoHide){
							accessDialog.Hide();
						}
						if(callbackTime != null){
							returnTime.success = true;
							callbackTime.Invoke(returnTime);
						}

					}
				});

			}
		});
	}

	//サーバー情報取得
	private void GetServerAsync(bool autoHide){
		// Reads the ServerData record to get app settings, the message, the ranking limit, the ban
		// list and the server time.
		NCMB.NCMBQuery<NCMB.NCMBObject> queryServer = new NCMB.NCMBQuery<NCMB.NCMBObject> (CLASS_SERVER_DATA);
		queryServer.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) => {
			if (e != null) {
				//エラー処理
				Debug.Log("GetServerAsync:" + e);
				if(callbackServer != null){
					returnServer.success = false;
					callbackServer.Invoke(returnServer);
				}
				accessFlg = false;
				accessDialog.Hide();
			} else {
				// Here the ServerData record itself is saved, so its update date supplies the
				// server time.
				objectList[0]["field"] = 0;
				//１階目--セーブ
				objectList[0].SaveAsync((NCMB.NCMBException e2) => {
					//２階目--成功
					if (e2 != null) {
						//エラー処理
						Debug.Log("GetTimeAsync:" + e2);
						if(callbackServer != null){
							returnServer.success = false;
							callbackServer.Invoke(returnServer);
						}
						accessFlg = false;
						accessDialog.Hide();
					}else{//２階目--成功

						if(autoHide){
							accessDialog.Hide();
						}

						// returnServer is filled only inside this branch, so CallServer without a
						// callback leaves it at the Init values: maxRanking 100, an empty banId
						// and success false.
						if(callbackServer != null){
							returnServer.success = true;
							returnServer.android = Convert.ToInt32(objectList[0]["android"]);
							returnServer.ios = Convert.ToInt32(objectList[0]["iOS"]);

							string allMessage = Convert.ToString(objectList[0]["message"]);
							// The message holds two languages separated by "/": the first part is
							// for non-English play and the second for English. A message without
							// "/" has no second part, so English play gets no message.
							string[] allMessageArray = allMessage.Split('/');
							if(!Define.IsEnglishLanguage()){
								returnServer.message = allMessageArray[0];
							}else{
								returnServer.message = allMessageArray.Length > 1 ? allMessageArray[1] : string.Empty;
							}

							// state keeps the server's status number unchanged; maxRanking and
							// banId shape every later ranking fetch.
							returnServer.state = Convert.ToInt32(objectList[0]["status"]);
							returnServer.maxRanking = Convert.ToInt32(objectList[0]["maxRanking"]);
							returnServer.yesterdayRankNum = -1;
							returnServer.banId = Convert.ToString(objectList[0][BAN_ID]);


							DateTime nowDateTime = objectList[0].UpdateDate.Value.AddHours(9);//日本時間に変更する
							if(debugTimeFlg){
								nowDateTime = nowDateTime.Add(debugTime);
							}

							nowDayStr = GetDateString(nowDateTime);


							StartClock(nowDateTime);

							// The callback runs only if the caller supplied one.
							callbackServer.Invoke(returnServer);

						}
						accessFlg = false;

					}
				});

			}
		});
	}

	/// <summary>
	/// Each of the length characters is drawn on its own with UnityEngine.Random.Range(int, int),
	/// whose upper bound is exclusive, so every index falls inside the alphabet. Clashes with other
	/// players' ids are not checked.
	/// </summary>
	private static string GenerateId(int length)
	{
		StringBuilder builder = new StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			var next = UnityEngine.Random.Range(0, "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ".Length);
			char elt = "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ"[next];
			builder.Append(elt);
		}

		return builder.ToString();
	}

	//アクセスフラグの取得
	public bool GetAccessFlg(){
		return accessFlg;
	}


	//ダイアログをHideする
	public void HideDialog(){
		// Hides the dialog without changing accessFlg.
		accessDialog.Hide();
	}

	public void ShiftDialog(){
	}

	/// <summary>
	/// When today is false the day before is formatted, so the 1st of a month gives the previous
	/// month. InvariantCulture keeps "/" as the separator whatever the device culture is.
	/// </summary>
	private string GetMonthString(DateTime dateTime,bool today = true){
		if(!today){
			dateTime = dateTime.AddDays(-1);
		}
		return dateTime.ToString("yyyy/MM", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Same shift as GetMonthString, so the 1st of a month with today false gives the last day of
	/// the previous month.
	/// </summary>
	private string GetDateString(DateTime dateTime,bool today = true){
		if(!today){
			dateTime = dateTime.AddDays(-1);
		}
		return dateTime.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Sets the reference pair FixedUpdate extrapolates from and sets clockTime at once, so
	/// GetClock is current before the next fixed step.
	/// </summary>
	private void StartClock(DateTime nowTime){
		startClockFlg = true;
		startClockTime = nowTime;
		clockTime = nowTime;
		startRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Returns DateTime's default until StartClock has run.
	/// </summary>
	public DateTime GetClock(){
		return clockTime;
	}

	/// <summary>
	/// Keys are per date, so each day's name and score stay separate, e.g. DEFINE_DAY_MY_SCORE_
	/// followed by a yyyy/MM/dd string.
	/// </summary>
	private void SaveMyDayRankData(string date,string name,int score){
		PlayerPrefs.SetString("DEFINE_DAY_MY_NAME_" + date,name);
		PlayerPrefs.SetInt("DEFINE_DAY_MY_SCORE_" + date,score);

	}

	private void SaveMyRankData(string _name,int _score){
		PlayerPrefs.SetString("DEFINE_MY_NAME",_name);
		PlayerPrefs.SetInt("DEFINE_MY_SCORE",_score);
	}


	/// <summary>
	/// Returns a score of 0 when nothing is stored for the date, which the rank fetch reads as not
	/// ranked.
	/// </summary>
	private RankData GetMyDayRankData(string date){
		RankData rank = new RankData();
		rank.Init();
		rank.userName = PlayerPrefs.GetString("DEFINE_DAY_MY_NAME_" + date);
		rank.score = PlayerPrefs.GetInt("DEFINE_DAY_MY_SCORE_" + date,DEFAULT_SCORE);
		return rank;
	}
	private RankData GetMyRankData(){
		RankData rank = new RankData();
		rank.Init();
		rank.userName = PlayerPrefs.GetString("DEFINE_MY_NAME");
		rank.score = PlayerPrefs.GetInt("DEFINE_MY_SCORE",DEFAULT_SCORE);
		return rank;
	}

	/// <summary>
	/// Marks the day before clockTime's date, so the flag is keyed on yesterday relative to the
	/// local clock.
	/// </summary>
	public void SetRewardFlg(){
		string dateString = GetDateString(clockTime,false);
		PlayerPrefs.SetInt("DEFINE_REWARD_" + dateString,1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns true when no reward flag is stored for the date, and false once SetRewardFlg has
	/// marked it.
	/// </summary>
	private bool GetRewardFlg(string date){
		bool rewardFlg = false;
		if(PlayerPrefs.GetInt("DEFINE_REWARD_" + date,0) == 0){
			rewardFlg = true;
		}
		return rewardFlg;
	}

	/// <summary>
	/// Parses the yyyy/MM/dd string back and sets nextDay to the midnight after it, e.g. a date
	/// ending in /05 gives the midnight that starts the 6th.
	/// </summary>
	private void CheckRegisteredTodayRanking(string date){
		if(PlayerPrefs.GetInt("DEFINE_DAY_MY_SCORE_" + date,0) == 0){
			registeredFlg = false;
		}else{
			registeredFlg = true;				
		}

		DateTime parseDate = DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
		nextDay = new DateTime(parseDate.Year,parseDate.Month,parseDate.Day);
		nextDay = nextDay.AddDays(1);
	}

	/// <summary>
	/// Checks the day before the given time: true only when a nonzero day score is cached for that
	/// date.
	/// </summary>
	private bool CheckRegisteredYesterdayRanking(DateTime dateTime){
		bool registered = true;
		string date = GetDateString(dateTime,false);
		if(PlayerPrefs.GetInt("DEFINE_DAY_MY_SCORE_" + date,0) == 0){
			registered = false;
		}
		return registered;
	}

	/// <summary>
	/// True only when a nonzero all-time score is cached.
	/// </summary>
	private bool CheckRegisteredTotalRanking(){
		bool registered = true;
		if(PlayerPrefs.GetInt("DEFINE_MY_SCORE",0) == 0){
			registered = false;
		}
		return registered;
	}






	public bool IsRegisteredToday(){
		return registeredFlg;
	}

	/// <summary>
	/// For example, a clock at 22:30 on the 5th with nextDay at the midnight that starts the 6th
	/// leaves 1:30. After that midnight, or before any day send, the span is clamped to zero.
	/// </summary>
	public TimeSpan GetTimeLeft(){
		TimeSpan timeSpan = nextDay - clockTime;
		if(timeSpan < new TimeSpan(0,0,0)){
			timeSpan = new TimeSpan(0,0,0);
		}
		return timeSpan;
	}

	/// <summary>
	/// A stored 0 counts as no best, so any score passes; otherwise the score must be strictly
	/// greater, e.g. with 120 stored, 120 fails and 121 passes.
	/// </summary>
	public bool isTotalBestScore(int score){
		bool isBest = false;
		int myScore = PlayerPrefs.GetInt("DEFINE_MY_SCORE",0);
		if(myScore == 0){
			return true;
		}

		if(score.CompareTo(myScore) > 0){
			isBest = true;
		}

		return isBest;
	}

	/// <summary>
	/// Same rule as isTotalBestScore, applied to the score cached under nowDayStr.
	/// </summary>
	public bool isTodayBestScore(int score){
		bool isBest = false;
		int myScore = PlayerPrefs.GetInt("DEFINE_DAY_MY_SCORE_" + nowDayStr,0);
		if(myScore == 0){
			return true;
		}

		if(score.CompareTo(myScore) > 0){
			isBest = true;
		}

		return isBest;
	}

	/// <summary>
	/// Sets accessFlg directly, so showing the dialog this way also blocks every Call method until
	/// this is called again with false. Shift is applied before Show.
	/// </summary>
	public void ShowAccessDialog(bool _flg,bool _shift = false){
		accessFlg = _flg;
		if(_flg){
			if(_shift){
				accessDialog.Shift();
			}
			accessDialog.Show();
		}else{
			accessDialog.Hide();
		}
	}

	public string GetUserId(){
		return creatorId;
	}
}
