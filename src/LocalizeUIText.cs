/*
 * On localize, sets the Text to the Japanese or English string and calls SetNativeSize; any number
 * other than 1 picks the Japanese text.
 */
using UnityEngine;
using UnityEngine.UI;


public class LocalizeUIText : LocalizeUI
{
    [SerializeField]
    private string Text_JP;
    [SerializeField]
    private string TEXT_EN;
    private Text m_Target;

    private void Awake()
    {
        m_Target = GetComponent<Text>();
    }

    public override void OnLocalize(int languagenum = 0)
    {
        m_Target.text = SelectText(languagenum);
        m_Target.SetNativeSize();
    }

    private string SelectText(int _langnum)
    {
        string text = Text_JP;
        if (_langnum == 1) text = TEXT_EN;
        return text;
    }
}
