/*
 * Gallery button whose pose index is the number after "ButtonStage" in its object name, minus one;
 * for example, ButtonStage3 gives 2. Start shows the character sprite black when that pose is
 * locked, and taps are passed to the collection scene.
 */
using UnityEngine;

public class CollectionButton : MonoBehaviour {
    //自分が何ステージのボタンかを記録しておく.
    private int collectionNo;

    public ScrollManager mScrollManager;

    public CollectionScene collectionScene;
    public SpriteRenderer charaSprite;

    bool isUnlock = false;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {

        //一回だけ自分が何ステージのボタンなのかを取得しておく.
        collectionNo = int.Parse(gameObject.name.Substring("ButtonStage".Length)) - 1;

        isUnlock = SingletonMonoBehaviour<GameManager>.Instance.IsPoseUnlock(collectionNo);

        ////解放ポーズを取得
        if (!isUnlock)
        {
            charaSprite.color = Color.black;
        }
        else
        {
            charaSprite.color = Color.white;
        }
    }

    public void CharaButtonDown()
    {
        // Skips the tap while the list is scrolling or after a drag longer than 5 units, so a
        // swipe isn't read as a selection.
        if (mScrollManager.GetScrollFlg() ||
            mScrollManager.GetScrollLength() > 5.0f)
        {
            return;
        }
        collectionScene.SelectCollection(collectionNo, isUnlock);
    }
}
