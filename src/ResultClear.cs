/*
 * Runs the stage-clear results screen. The caller hands over the star rating through Open, which
 * only stores it; Start then uses it, so Open must run before this component's Start. Start shows
 * the ad, picks character art and a voice line, and slides the buttons in. It also spawns the star
 * effect for the rating and either greys out Next or makes it pulse. Button handlers ignore taps
 * during a fade, then play a sound and load a scene or share.
 */
using UnityEngine;
using System.Collections;

public class ResultClear : MonoBehaviourExtension
{
	/// <summary>
	/// Values index buttonList, which must be serialized in this order.
	/// </summary>
	public enum Button
	{
		StageSelect,
		Next,
		Twitter,
		LINE,
		Retry
	}

	[SerializeField]
	CharacterManager character_manager;

	/// <summary>
	/// One effect prefab per rating, indexed by star count minus one.
	/// </summary>
	[Header("星評価エフェクト")]
	[SerializeField]
	GameObject[] prefab_ef_star;

	[Header("星エフェクト")]
	[SerializeField]
	ParticleSystem[] ef_star;

	/// <summary>
	/// Paired by index with ef_star_score; _PlayScoreStarEffect plays both for the same star.
	/// </summary>
	[Header("星エフェクト")]
	[SerializeField]
	ParticleSystem[] ef_star_light;

	[Header("スコア星画像")]
	[SerializeField]
	GameObject[] sp_star;

	[Header("スコア星エフェクト")]
	[SerializeField]
	ParticleSystem[] ef_star_score;

	[Header("人物画像")]
	[SerializeField]
	tk2dSpriteController sp_char;

	[Header("Clearマスク")]
	[SerializeField]
	GameObject sp_logo_mask;
	
	string sp_char_base_name;

	[Header("人物画像コレクションデータ")]
	[SerializeField]
	ResultCharaData result_chara_data;

	[Header("ボタン群")]
	[SerializeField]
	GameObject[] buttonList;

	/// <summary>
	/// Star rating from Open. It must be 1 or more before Start, since 0 would index prefab_ef_star
	/// at -1.
	/// </summary>
	int current_star_num;

	float BUTTON_POS_OFFSET = 800.0f;

	[Header("ボタン移動時間")]
	[SerializeField]
	float BUTTON_MOVE_TIME = 0.75f;

	[Header("ボタン遅延時間")]
	[SerializeField]
	float BUTTON_DELAY_TIME = 0.2f;
	
	
	/// <summary>
	/// Only records the rating; nothing is shown until Start.
	/// </summary>
	public void Open( int _star_num)
	{
		current_star_num = _star_num;		
	}
	
	void Start()
	{
		AdManager.Instance.ShowInterstitial(1);


		// Voice pools differ by character: four lines for the duo, five for Saito and two for
		// Takashi. A character not listed gets neither art nor a voice.
		if (character_manager.char_anim_jumper.is_sub_char)
		{
			result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_COMBI);
			string[] clear_se= new string[]{ "clear_7", "clear_8", "clear_9","clear_10" };
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(clear_se [Random.Range(0, clear_se.Length)]); 
		}
		else
		{
			switch (character_manager.char_anim_jumper.CurrentCharacter)
			{
			case CharacterAnim.Character.Saito:
				result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_SAITO);
				string[] clear_se= new string[]{ "clear_1", "clear_2", "clear_4","clear_5","clear_6" };
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(clear_se [Random.Range(0, clear_se.Length)]); 
				break;
			case CharacterAnim.Character.Takashi:
				result_chara_data.SetSprite(sp_char, ResultCharaData.CHAR_TYPE.CLEAR_TAKASHI);
				string[] clear_se_takashi= new string[]{ "clear_0", "clear_3"};
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(clear_se_takashi [Random.Range(0, clear_se_takashi.Length)]); 
				break;
			}
		}



		// StageSelect, Twitter and LINE slide in from the left; Next and Retry slide in from the
		// right. Twitter, LINE and Retry are staggered by the delay.
		iTween.MoveFrom(buttonList[(int)Button.StageSelect], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.StageSelect].transform.localPosition.x - BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble
		));

		iTween.MoveFrom(buttonList[(int)Button.Next], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Next].transform.localPosition.x + BUTTON_POS_OFFSET,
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

		iTween.MoveFrom(buttonList[(int)Button.Retry], iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, buttonList[(int)Button.Retry].transform.localPosition.x + BUTTON_POS_OFFSET,
			iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
			iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME
		));
		// A three-star rating also plays the "start_ready" sound on top of the voice line.
		if (current_star_num == 3)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("start_ready"); 
		}

		// A rating of 1 spawns prefab_ef_star[0]; the copy is parented here and placed at the
		// prefab's own local position.
		GameObject starEffect = GameObject.Instantiate(prefab_ef_star[current_star_num - 1]);
		starEffect.transform.parent = transform;
		starEffect.transform.localPosition = prefab_ef_star[current_star_num - 1].transform.localPosition;

		// Next is greyed out and its tk2dButton disabled when selectStageNo is at or past
		// MAX_STAGE - 1 or the following stage is not released. Short-circuiting means
		// IsStageRelease is only asked about stages below that limit. Otherwise, Next pulses after
		// the slide.
		if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= Define.MAX_STAGE - 1 ||
			!SingletonMonoBehaviour<GameManager>.Instance.IsStageRelease(SingletonMonoBehaviour<GameManager>.Instance.selectStageNo + 1))
		{
			buttonList[(int)Button.Next].GetComponent<tk2dSprite>().color = Color.gray;
			buttonList[(int)Button.Next].GetComponent<tk2dButton>().enabled = false;
		}
		else
		{
			WaitAfterExec(BUTTON_MOVE_TIME, delegate() {
				iTween.ScaleTo(buttonList[(int)Button.Next], iTween.Hash(
					iTween.PARAM_LIST.X, 1.1f,
					iTween.PARAM_LIST.Y, 1.1f,
					iTween.PARAM_LIST.TIME, 0.8f,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
					iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
			});
		}
	}

	/// <summary>
	/// Coroutine: after _waitTime seconds, it plays the score-star and light particles for star
	/// _no. Both arrays need an entry at that index.
	/// </summary>
	IEnumerator _PlayScoreStarEffect(int _no,float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		ef_star_score[_no].Play();
		ef_star_light[_no].Play();
	}

	void PlaySe(string _seName)
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_seName); 
	}

	public void OnClickTitle()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");

	}
	
	/// <summary>
	/// Advances selectStageNo before reloading Main, so the following stage is played.
	/// </summary>
	public void OnClickNext()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<GameManager>.Instance.selectStageNo++;
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Main");
	}

	/// <summary>
	/// Reloads Main without changing selectStageNo, so the same stage is replayed.
	/// </summary>
	public void OnClickRetry()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Main");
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

	public void OnClickStageSelect()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter"); 
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("StageSelect");
	}
}
