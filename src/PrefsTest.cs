/*
 * Test component that loads a string list from PlayerPrefs under "prefsList" on start and shows
 * its count in a TextMesh. Write appends 10000 "Test" entries, builds a HashSet from the list,
 * saves the list back and shows the new count. Read and Write share prefsList, so each Write adds
 * to whatever was loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class PrefsTest : MonoBehaviour {
	//=======================================================
	//定数宣言
	//=======================================================
	
	//=======================================================
	//Unity Inspecter表示用メンバ変数
	//=======================================================
    [SerializeField]
    private TextMesh log;

	//=======================================================
	//メンバ変数
	//=======================================================
    [SerializeField]
    private List<string> prefsList = new List<string>();

	//=======================================================
	//関数
	//=======================================================
	//-------------------------------------------------------
	///初期化処理
	//-------------------------------------------------------
	void Start () {
        Read();
	}
	
    private void Read()
    {
        log.text = "取得中...";
        // A missing key yields an empty list, so the first run shows Count:0.
        prefsList = PlayerPrefsUtility.LoadList<string>("prefsList");
        log.text = "Count:" + prefsList.Count;
    }

    private void Write()
    {
        log.text = "書き込み中...";
        //10000回書き込みを行う
        for (int j = 0; j < 10000; j++)
        {
            prefsList.Add("Test");
        }

        //ほんとはhashsetつくるのは処理おもそうだからテストでは一時的に使用
        var set = new HashSet<string>();
        // Duplicates collapse in the set, so a list holding only Write's entries leaves one "Test"
        // in it.
        for (int i = 0; i < prefsList.Count; i++)
        {
            set.Add(prefsList[i]);
        }
        set.Contains(string.Empty);
        PlayerPrefsUtility.SaveList("prefsList", prefsList);
        log.text = "Count:" + prefsList.Count;
    }

}
