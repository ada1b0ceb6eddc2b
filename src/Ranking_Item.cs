/*
 * Shows one ranking row. SetData writes the rank, the name and a full-width score into the Text
 * fields and turns the highlight band and the underline on or off; each call overwrites the values
 * of the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ranking_Item : MonoBehaviour 
{

    /// <summary>
    /// 順位UI
    /// </summary>
    [SerializeField, Header("順位")]
	Text mRank;

    /// <summary>
    /// 名前UI
    /// </summary>
    [SerializeField, Header("名前")]
    Text mName;

    /// <summary>
    /// スコアUI
    /// </summary>
    [SerializeField, Header("スコア")]
    Text mScore;

    /// <summary>
    /// 自分のユーザー名のときの帯UI
    /// </summary>
    [SerializeField, Header("自分の順位用帯")]
    Image mMyRankBand;

    /// <summary>
    /// 下線
    /// </summary>
    [SerializeField, Header("下線画像")]
    Image mUnderLine;

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="_rank">順位</param>
    /// <param name="_name">ユーザー名</param>
    /// <param name="_score">スコア</param>
    /// <param name="_myRankBand">自分の順位用帯</param>
	public void SetData(int _rank, string _name, int _score, Sprite _myRankBand)
	{
        // 順位
        if (_rank <= -1)
        {
            // Ranks of -1 or below, such as the -1 of an unregistered player, leave the rank text
            // blank.
            mRank.text = string.Empty;
        }
        else if (_rank > 9999)
        {
            // Any rank above 9999, e.g. 10000, shows an out-of-ranking label instead of the
            // number.
            mRank.text = "ランク外";
            if (Define.IsEnglishLanguage() == true)
            {
                mRank.fontSize = 22;
            }
        }
        else
        {
            mRank.text = _rank.ToString();
        }

        // ユーザー名( 未登録なら）位置微調整
        if (Define.IsEnglishLanguage()) 
        {
            if (_name == "未登録")
            {
                // Only in English, and only for the exact unregistered label, is the name moved to
                // local x -180.
                mName.rectTransform.SetLocalPositionX(-180f);
            }
        }
        mName.text = _name;

        // スコア
        mScore.text = ToFullWidthDigit(_score.ToString()) + "点";
    
        // マイランクか（マイランクならtrue）
        if (_myRankBand != null)
        {
            mMyRankBand.sprite = _myRankBand;
            mMyRankBand.gameObject.SetActive(true);
        }
        else
        {
            mMyRankBand.gameObject.SetActive(false);
        }

        //（自分の順位）ならば
        if (mRank.gameObject.name == "MyRank")
        {
            // The rank text is switched on only when its object is named MyRank; other rows keep
            // their current state.
            mRank.gameObject.SetActive(true);
        }

        mUnderLine.gameObject.SetActive(true);
    }

    /// <summary>
    /// 数字を全角にする
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    private string ToFullWidthDigit(string s)
    {
        //全角の数字(０～９)
        char[,] fullWidthDigit = new char[,] {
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

        //半角数字を全角に置換
        for (int i = 0; i < fullWidthDigit.Length / fullWidthDigit.GetLength(1); i++)
        {
            // The loop runs Length / columns = 20 / 2 = 10 times, once per digit, so 1234 becomes
            // １２３４; a minus sign stays half-width.
            s = s.Replace(fullWidthDigit[i, 0], fullWidthDigit[i, 1]);
        }
        return s;
    }
}
