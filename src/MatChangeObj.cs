using UnityEngine;

public class MatChangeObj : MonoBehaviour {
	public Material[] mChangeMat = new Material[4];
	// Use this for initialization
	void Start () {
		// ランダムでマテリアルを変更する
		this.GetComponent<Renderer>().material = mChangeMat[Random.Range(0,mChangeMat.Length)];
	}
	
	// Update is called once per frame
	void Update () {

	
	}
}
