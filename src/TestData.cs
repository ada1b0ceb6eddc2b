/*
 * Groups eight TextMesh references for showing one stage's fields in a test scene; TestNetwork
 * holds an array of these plus one more, and the class has no code of its own.
 */
using UnityEngine;

public class TestData : MonoBehaviour {
	//=======================================================
	//定数宣言
	//=======================================================
	
	//=======================================================
	//Unity Inspecter表示用メンバ変数
	//=======================================================
    public TextMesh stageId;
    public TextMesh creatorId;
    public TextMesh stageIndex;
    public TextMesh stageName;
    public TextMesh playNum;
    public TextMesh clearNum;
    public TextMesh recommend;
    public TextMesh stageData;
}
