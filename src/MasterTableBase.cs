/*
 * Loads a CSV text asset from Resources into a list of MasterBase subclasses. The header row gives
 * the keys, and each later row becomes one dictionary that the new object loads into its
 * properties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

/// <summary>
/// CSVを読み込んでマスターリストに保存するクラス
/// </summary>
public class MasterTableBase<T> where T : MasterBase,new()
{
    public List<T> All { get { return masters; } }

    protected List<T> masters;

    /// <summary>
    /// csvを読み込んでマスタリストに保存
    /// </summary>
    /// <param name="filePath">パスはResourcesフォルダから</param>
    public void Load(string filePath)
    {
        string text = ((TextAsset)Resources.Load(filePath, typeof(TextAsset))).text;
        // Strips carriage returns so Windows line endings split cleanly; the added newline leaves
        // an empty last element that ParseLine skips.
        text = text.Trim().Replace("\r", string.Empty) + "\n";
        List<string> lst = text.Split('\n').ToList();
        string[] headerElements = lst[0].Split(',');
        lst.RemoveAt(0);
        masters = new List<T>();
        foreach (string line in lst)
        {
            ParseLine(line, headerElements);
        }
    }

    /// <summary>
    /// csvのデータを解析するメソッド
    /// </summary>
    void ParseLine(string line, string[] headerElements)
    {
        string[] bodyElements = line.Split(',');
        // Lines with no comma, such as that empty element, are skipped silently.
        if (bodyElements.Length == 1) return;
        // A row whose column count differs from the header's is logged and dropped.
        if (bodyElements.Length != headerElements.Length)
        {
            Debug.LogWarning(string.Format("can't load: {0}", line));
            return;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        int idx = 0;
        for (idx = 0; idx < bodyElements.Length; idx++)
        {
            // Pairs columns by position: header "id,name" with row "3,abc" gives id = "3" and name
            // = "abc"; a repeated header name makes Add throw.
            param.Add(headerElements[idx], bodyElements[idx]);
        }
        T tmp = new T();
        tmp.Load(param);
        masters.Add(tmp);
    }

}
