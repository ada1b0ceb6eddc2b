/*
 * Base for UI parts that switch between Japanese (0) and English (1). Instances sit in a shared
 * static list while enabled. Each instance calls OnLocalize from Start and on every later enable,
 * and Localize pushes one number to every registered instance.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LocalizeUI : MonoBehaviour
{
    public static List<LocalizeUI> m_LocalizeList = new List<LocalizeUI>();
    bool m_isStart;
    private static int LanguageNum = 0;

    private void Start()
    {
        m_isStart = true;
        LanguageNum = (Define.IsEnglishLanguage()) ? 1 : 0;
        OnLocalize(LanguageNum);
    }

    private void OnEnable()
    {
        m_LocalizeList.Add(this);
        // OnEnable runs before Start on first activation, so this skips that call and lets Start
        // localize once.
        if (!m_isStart) return;
        LanguageNum = (Define.IsEnglishLanguage()) ? 1 : 0;
        OnLocalize(LanguageNum);
    }

    public static void Localize()
    {
        LanguageNum = (Define.IsEnglishLanguage()) ? 1 : 0;
        LanguageNum = LanguageNum != 0 ? 0 : 1;
        foreach (LocalizeUI l in m_LocalizeList)
        {
            l.OnLocalize(LanguageNum);
        }
    }

    private void OnDisable()
    {
        m_LocalizeList.Remove(this);
    }
    /// <summary>
    /// languagenum = 0日本語　1=英語
    /// </summary>
    public abstract void OnLocalize(int languagenum = 0);
}
