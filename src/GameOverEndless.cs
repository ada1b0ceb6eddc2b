/*
 * Plays the endless-mode result screen. StartDirection shows the result panel, bounces the title
 * and buttons into place with iTween, writes this run's count and the stored best, and adds 50
 * points per counted item to GameManager.Point. PointReel then animates the shown point total from
 * the old value up to the new one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverEndless : MonoBehaviour {
    public GameObject mGameOverTitle;
    public GameObject mRetryButton;
    public GameObject mTitleButton;

    public GameObject mResultPanel;
    public TextMesh scoreText;
    public TextMesh hscoreText;
    public TextMesh pointText;

    public GameObject pauseButton;

    public GameObject backSprite;

	void Start () {
	}
	
	void Update () {
	}

    public void StartDirection( int _pullClothNum )
    {
        mResultPanel.SetActive(true);
        backSprite.SetActive(true);

        // Staggered delays of 0, 0.5 and 0.6 seconds bring the title in first, then the two
        // buttons.
        iTween.MoveTo(mGameOverTitle, iTween.Hash("y", 526f , "time", 1.5f , "delay",0f, "looptype",iTween.LoopType.none, "islocal", true, "easeType",iTween.EaseType.easeOutBounce));
        iTween.MoveTo(mRetryButton, iTween.Hash("y", -433f , "time",1f , "delay",0.5f, "looptype",iTween.LoopType.none, "islocal", true, "easeType",iTween.EaseType.easeOutBounce));
        iTween.MoveTo(mTitleButton, iTween.Hash("y", -433f , "time", 1f, "delay",0.6f, "looptype",iTween.LoopType.none, "islocal", true, "easeType",iTween.EaseType.easeOutBounce));

        // Outside English, a Japanese counter suffix is appended to the number.
        if ( Define.IsEnglishLanguage() == false )
        {
            scoreText.text = _pullClothNum.ToString() + " 枚";
        }
        else
        {
            scoreText.text = _pullClothNum.ToString();
        }

        int highestClothNum = PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0);

        // The best score is also rewritten when the run ties it. A best of 12 and a run of 15
        // saves 15.
        if ( highestClothNum <= _pullClothNum )
        {
            highestClothNum = _pullClothNum;
            PlayerPrefs.SetInt(Define.SAVE_ENDLESS_SCORE, highestClothNum);
        }

        if ( Define.IsEnglishLanguage() == false )
        {
            hscoreText.text = highestClothNum.ToString() + " 枚";
        }
        else
        {
            hscoreText.text = highestClothNum.ToString();
        }

        // The text shows the point total from before the addition, and the reel later counts up
        // from it. With Point 1000 and a count of 4, 200 is added: 1000P shows, then after 2 s it
        // counts up to 1200P over 1 s.
        pointText.text = SingletonMonoBehaviour<GameManager>.Instance.Point.ToString() + "P";
        SingletonMonoBehaviour<GameManager>.Instance.Point += _pullClothNum * 50;

        // ポイントリール
        StartCoroutine( PointReel( _pullClothNum * 50 ));
    }

    IEnumerator PointReel( int _point )
    {
        yield return new WaitForSeconds(2f);

        float reelTime = 1f;
        float timeCnt = 0;

        while ( reelTime > timeCnt )
        {
            timeCnt += Time.deltaTime;

            float lerp = timeCnt/reelTime;

            // Interpolates between the old total, which is Point minus _point, and the new Point;
            // CeilToInt rounds each step up.
            int lerpPoint = Mathf.CeilToInt( Mathf.Lerp((SingletonMonoBehaviour<GameManager>.Instance.Point - _point), SingletonMonoBehaviour<GameManager>.Instance.Point, lerp));

            pointText.text = lerpPoint.ToString() + "P";

            yield return 0;
        }
        // Once the loop ends, the exact final total is written.
        pointText.text = SingletonMonoBehaviour<GameManager>.Instance.Point.ToString() + "P";
    }
}
