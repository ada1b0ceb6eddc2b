/*
 * On localize, sets the Image's sprite to the Japanese or English asset and resizes the Image to
 * the sprite's native size; any number other than 1 picks Japanese.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUIImage : LocalizeUI
{
    [SerializeField]
    private Sprite Image_JP;
    [SerializeField]
    private Sprite Image_EN;
    private Image m_Target;

    private void Awake()
    {
        m_Target = GetComponent<Image>();
    }

    public override void OnLocalize(int languagenum = 0)
    {
        m_Target.SetSprite(SelectSp(languagenum));
        m_Target.SetNativeSize();
    }

    private Sprite SelectSp(int _langnum)
    {
        Sprite sprite = Image_JP;
        if (_langnum == 1) sprite = Image_EN;

        return sprite;
    }
}
