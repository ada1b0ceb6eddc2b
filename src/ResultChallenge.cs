/*
 * Runs the results screen for a scored run. Open takes the final score and compares it with the
 * saved best. From that it picks the effects, character art, background colour and voice, then
 * starts the logo shake and the button slide-ins. Open also arms the count-up by setting
 * COUNT_UP_TIME; until then Update does nothing. After that, Update grows the shown score over
 * three seconds through UpdateScore, which writes one digit sprite per decimal place. Button
 * handlers ignore taps while TransitionManager is fading, then play a sound and change scene or
 * share.
 */
using UnityEngine;

public class ResultChallenge : MonoBehaviourExtension
{

	/// <summary>
	/// Values double as indices into buttonList, so the serialized array must be ordered Title,
	/// Retry, Twitter, LINE, Ranking.
	/// </summary>
	public enum Button
	{
		Title,
		Retry,
		Twitter,
		LINE,
		Ranking
	}

	[SerializeField]
	GameObject layout_highscore;

	[SerializeField]
	TextMesh text_highscore;


	[SerializeField]
	MeshRenderer mesh_back;

	[SerializeField]
	CharacterManager character_manager;

	[Header("スコア表示エフェクト通常")]
	[SerializeField]
	GameObject prefab_ef_score_normal;

	[Header("スコア表示エフェクトハイスコア")]
	[SerializeField]
	GameObject prefab_ef_score_highscore;

	[Header("スコア表示エフェクト新記録")]
	[SerializeField]
	GameObject prefab_ef_score_newrecord;



	[Header("人物画像")]
	[SerializeField]
	tk2dSpriteController sp_char;

	[Header("Result文字画像")]
	[SerializeField]
	GameObject sp_logo;

	string sp_char_base_name;

	[Header("人物画像コレクションデータ")]
	[SerializeField]
	ResultCharaData result_chara_data;

	[Header("ボタン群")]
	[SerializeField]
	GameObject[] buttonList;

	/// <summary>
	/// Horizontal distance each button starts away from its placed position; it has no
	/// SerializeField, so the Inspector cannot change it.
	/// </summary>
	float BUTTON_POS_OFFSET = 800.0f;

	[Header("ボタン移動時間")]
	[SerializeField]
	float BUTTON_MOVE_TIME = 0.75f;

	/// <summary>
	/// Stagger for the second wave of buttons: Twitter and Ranking wait this long, and LINE waits
	/// one and a half times it (0.3 s at the default 0.2).
	/// </summary>
	[Header("ボタン遅延時間")]
	[SerializeField]
	float BUTTON_DELAY_TIME = 0.2f;

	//スコア表示用
	[Header("スコアアンカー")]
	[SerializeField]
	public GameObject obj_score_root;
	/// <summary>
	/// Digit sprites, least significant first: index 0 holds the ones digit. There must be at least
	/// as many entries as the final score has digits.
	/// </summary>
	[SerializeField]
	[Header("スコア値")]
	tk2dSprite[] array_sp_num;
	[SerializeField]
	[Header("点文字")]
	GameObject sp_point;

	/// <summary>
	/// Idle until Open sets COUNT_UP_TIME, since both timers start at 0 and the guard is false.
	/// After Open, each frame advances the timer, clamps it and shows a proportional share of the
	/// score. Once the limit is reached, the guard fails again.
	/// </summary>
	void Update()
	{
		if (count_up_time < COUNT_UP_TIME)
		{
			count_up_time += Time.deltaTime;
			if (count_up_time >= COUNT_UP_TIME)
			{
				// Clamping makes the last counted frame compute exactly getScore instead of
				// overshooting it.
				count_up_time = COUNT_UP_TIME;
			}
			// At 90% of the count (2.7 s of 3 s), the digits and the point label start scaling to
			// 1.5x. The flag stops the tween from being restarted on every later frame.
			if (!isScoreScaling && count_up_time >= COUNT_UP_TIME * 0.9f)
			{
				isScoreScaling = true;
				//最後にスコアをスケール
				for (int i = 0; i < array_sp_num.Length; i++)
				{
					iTween.ScaleTo(array_sp_num[i].gameObject, iTween.Hash(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.X, 1.5f,
						iTween.PARAM_LIST.Y, 1.5f,
						iTween.PARAM_LIST.TIME, 0.25f,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad,
						iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.reverse
					));
				}
				iTween.ScaleTo(sp_point, iTween.Hash(
					iTween.PARAM_LIST.IS_LOCAL, true,
					iTween.PARAM_LIST.X, 1.5f,
					iTween.PARAM_LIST.Y, 1.5f,
					iTween.PARAM_LIST.TIME, 0.25f,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad,
					iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.reverse
				));
			}
			// Example: a score of 1234 at 1.5 s gives 1234 * 1.5 / 3 = 617. The product is
			// computed in float and truncated by the cast.
			int visual_score = (int)(getScore * count_up_time / COUNT_UP_TIME);
			UpdateScore(visual_score);
		}
	}

	/// <summary>
	/// Writes each decimal digit of _score, ones digit first, and activates that slot; for 507,
	/// slot 0 shows "7", slot 1 "0" and slot 2 "5". Slots past the digit count keep the hidden
	/// state Open gave them. A score of 0 still fills slot 0 with "0".
	/// </summary>
	void UpdateScore(int _score)
	{
		int temp = _score;
		for (int i = 0; i < _score.ToString().Length; i++)
		{
			// Sprite names are the digit characters themselves, so the collection needs sprites
			// named "0" to "9".
			array_sp_num[i].SetSprite((temp % 10).ToString());
			array_sp_num[i].gameObject.SetActive(true);
			temp /= 10;
		}
	}

	/// <summary>
	/// Call once with the final score. It reads the stored best but never writes it.
	/// </summary>
	public void Open(int _score)
	{		
		//広告表示
		AdManager.Instance.ShowInterstitial(1);

		// Slides the high-score panel to local y 0 over 0.6 s.
		iTween.MoveTo(layout_highscore, iTween.Hash(
			"y", 0f,
			"islocal", true,
			"time", 0.6f,
			"easeType", iTween.EaseType.linear
		));

		// Shows the best saved before this run, converted to full-width digits.
		text_highscore.text = ToFullWidthDigit(PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0).ToString());

		// Only a strictly higher score takes the record branch; a score that ties the best takes
		// the normal branch.
		if (_score > PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0))
		{
			GameObject highscoreEffect = GameObject.Instantiate(prefab_ef_score_highscore);
			highscoreEffect.transform.parent = transform;
			highscoreEffect.transform.parent = transform;
			highscoreEffect.transform.SetLocalPosition(prefab_ef_score_highscore.transform.localPosition.x, prefab_ef_score_highscore.transform.localPosition.y, prefab_ef_score_highscore.transform.localPosition.z);

			GameObject newRecordEffect = GameObject.Instantiate(prefab_ef_score_newrecord);
			newRecordEffect.transform.parent = transform;
			newRecordEffect.transform.SetLocalPosition(prefab_ef_score_newrecord.transform.localPosition.x, prefab_ef_score_newrecord.transform.localPosition.y, prefab_ef_score_newrecord.transform.localPosition.z);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("start_ready"); 

			//人物画像
			if (character_manager.char_anim_jumper.is_sub_char)
			{
				result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_COMBI);
			}
			else
			{
				switch (character_manager.char_anim_jumper.CurrentCharacter)
				{
				case CharacterAnim.Character.Saito:
					result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_SAITO);
					break;
				case CharacterAnim.Character.Takashi:
					result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_TAKASHI);
					break;
				}
			}
			// The int overload of Random.Range excludes the upper bound, so this picks index 0 or
			// 1.
			string[] highscore_se = new string[]{ "highscore_0", "highscore_1" };
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(highscore_se[Random.Range(0, highscore_se.Length)]); 
		}
		else
		{
			//色設定
			mesh_back.material.SetColor("_Color",new Color32 (106,	41,		255,	255));
			mesh_back.material.SetColor("_GradationColor",new Color32 (106,	41,		255,	255));

			//人物画像
			if (character_manager.char_anim_jumper.is_sub_char)
			{
				result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.GAMEOVER_COMBI);
			}
			else
			{
				switch (character_manager.char_anim_jumper.CurrentCharacter)
				{
				case CharacterAnim.Character.Saito:
					result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.GAMEOVER_SAITO);
					break;
				case CharacterAnim.Character.Takashi:
					result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.GAMEOVER_TAKASHI);
					break;
				}
			}
			string[] standscore_se= new string[]{ "standscore_0", "standscore_1" };
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(standscore_se [Random.Range(0, standscore_se.Length)]); 
		}
		// getScore is the target Update counts toward. Setting COUNT_UP_TIME to 3 s below is what
		// starts the count.
		getScore = _score;
		scoreTemp = 0;
		// Hides every digit slot so the count starts from a blank number; UpdateScore re-enables
		// only the slots it writes.
		for (int i = 0; i < array_sp_num.Length; i++)
		{
			array_sp_num[i].gameObject.SetActive(false);
		}
		COUNT_UP_TIME = 3.0f;
		// Offsets the score root by half the width of the final number, measured from the first
		// digit's bounds. For example, 4 digits 40 units wide give x = 80.
		obj_score_root.transform.SetLocalPositionX(array_sp_num[0].GetBounds().size.x * getScore.ToString().Length * 0.5f);

		iTween.ShakeRotation(sp_logo, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Z, 30,
			iTween.PARAM_LIST.TIME, 0.50f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint
		));

		// MoveFrom starts each button at its placed x shifted by BUTTON_POS_OFFSET and eases it
		// back. Title, Twitter and LINE enter from the left; Retry and Ranking enter from the
		// right.
		iTween.MoveFrom(buttonList[(int)Button.Title], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Title].transform.localPosition.x - BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble
		));

		iTween.MoveFrom(buttonList[(int)Button.Retry], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Retry].transform.localPosition.x + BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble
		));

		iTween.MoveFrom(buttonList[(int)Button.Twitter], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Twitter].transform.localPosition.x - BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
			iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME
		));

		iTween.MoveFrom(buttonList[(int)Button.LINE], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.LINE].transform.localPosition.x - BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
			iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME + BUTTON_DELAY_TIME * 0.5f
		));

		iTween.MoveFrom(buttonList[(int)Button.Ranking], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Ranking].transform.localPosition.x + BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
			iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME
		));


		// Retry is given a looping 1.1x ping-pong scale through WaitAfterExec, timed by the slide
		// duration.
		WaitAfterExec(BUTTON_MOVE_TIME, delegate() {
			iTween.ScaleTo(buttonList[(int)Button.Retry], iTween.Hash(
				iTween.PARAM_LIST.X, 1.1f,
				iTween.PARAM_LIST.Y, 1.1f,
				iTween.PARAM_LIST.TIME, 0.8f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
				iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
		});


		// The counter sound plays only when there is a nonzero score to count.
		if (_score > 0) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("number_counter");
		}
	}

	int scoreTemp;
	int getScore;



	float COUNT_UP_TIME;
	float count_up_time;

	bool isScoreScaling;

	/// <summary>
	/// Each handler returns early while a fade is running, so taps during a transition do nothing.
	/// </summary>
	public void OnClickTitle()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");

	}

	public void OnClickRetry()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Main");
	}

	public void OnClickRanking()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		// Sets the ranking type to TODAY before the Ranking scene loads.
		SingletonMonoBehaviour<GameManager>.Instance.SetRankingType(GameManager.RankingType.TODAY);
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Ranking");
	}

	public void OnClickLINE()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		PostShare.ToLINE();
	}

	public void OnClickTwitter()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		PostShare.ToTwitter();
	}

	/// <summary>
	/// Maps each ASCII digit to its full-width form, so "120" becomes "１２０"; other characters pass
	/// through unchanged.
	/// </summary>
	private string ToFullWidthDigit(string s)
	{
		char[,] array = {
			{'0','０'},
			{'1','１'},
			{'2','２'},
			{'3','３'},
			{'4','４'},
			{'5','５'},
			{'6','６'},
			{'7','７'},
			{'8','８'},
			{'9','９'}
		};

		// Length counts all 20 cells, so dividing by the row width of 2 gives the 10 rows.
		for (int i = 0; i < array.Length / array.GetLength(1); ++i)
		{
			s = s.Replace(array[i, 0], array[i, 1]);
		}

		return s;
	}
}
