/*
 * Holds the look and tuning values of a stage, set in the Inspector, and turns the chosen cloth
 * and floor color enums into Color values by using each enum's number as an index into a private
 * table.
 */
using UnityEngine;

public class StageData : MonoBehaviour 
{
    // テーブルの種類
    public TableType tableType;

    // 布の種類
    public ClothType clothType;

    // 床の種類
    public FloorType floorType;

    // 布の色
    public ClothColorType mClothColor;
    public enum ClothColorType
    {
        /// <summary>
        /// Values run from 0 to 11 in this order, matching the twelve entries of mClothColorList;
        /// adding or reordering a name needs the same change there.
        /// </summary>
        Black, Blue, Red, Green, DarkGreen, Yellow, DrakRed, LightBlue, LightGreen, LightRed, Purple, Brown,
    };

    private Color[] mClothColorList = new Color[]
    {
        new Color(0f, 0f, 0f, 1f),
        new Color(0f, 0.145f, 0.674f, 1f),  // Blue
        new Color(0.941f, 0.235f, 0.431f, 1f),  // Red
        new Color(0.180f, 0.635f, 0f, 1f),  // Green
        new Color(0f, 0.377f, 0.377f, 1f),  // DarkGreen
        new Color(0.588f, 0.588f, 0f, 1f),  // Yellow
        new Color(0.556f, 0f, 0f, 1f),  // DrakRed
        new Color(0.390f, 1f, 1f, 1f),  // LightBlue
        new Color(0.588f, 1f, 0.588f, 1f),  // LightGreen
        new Color(1f, 0.392f, 0.392f, 1f),  // LightRed
        new Color(0f, 0f, 0.235f, 1f),  // Purple
        new Color(0.156f, 0.156f, 0f, 1f),  // Brown
    };

    // 床の色
    public FloorColorType mFloorColor;
    public enum FloorColorType
    {
        /// <summary>
        /// The six values, 0 to 5, match the six entries of mFloorColorList.
        /// </summary>
        Black = 0, Blue, Red, Green, DarkGreen, Yellow
    };

    private Color[] mFloorColorList = new Color[]
    {
        new Color(0f, 0f, 0f, 1f),
        new Color(0f, 0.250f, 0.462f, 1f),   // Blue
        new Color(0.390f, 0f, 0f, 1f),   // Red
        new Color(0f, 0.196f, 0f, 1f),   // Green
        new Color(0f, 0.196f, 0.196f, 1f),   // DarkGreen
        new Color(0.310f, 0.310f, 0f, 1f),   // Yellow
    };

    // テーブルクロスのNo
    public int tableClothNo;
    
    // 布の重さ
    [Header("このステージのオブジェクトの重さ")]
    public float mObjMass = 10f;

    // 何パーセントの力で引けばクリアできるか
    [Header("何％の力で引けばクリアできるか"), Range(0f, 1f)]
    public float mPullSpeedPercent = 0.8f;

    // ライトがついているかどうか
    [Header("電気が付いているかどうか")]
    public bool isLight = true;

    // BGMをつけるかどうか
    [Header("BGMをつけるかどうか")]
    public bool isBGM = true;

    /// <summary>
    /// 布料
    /// </summary>
    public enum ClothType
    {
        Check, Flower, Plain, Speck, Indian, Surround,
    };

    /// <summary>
    /// 床の種類
    /// </summary>
    public enum FloorType
    {
        Wood, Stripe, Marble
    };

    public enum TableType
    {
        Simple, OldWood, Rich, School,
    };

	/// <summary>
	/// クロスの色を取得する
	/// </summary>
	/// <returns>クロスの色</returns>
	public Color GetClothColor()
	{
		// The enum value is the index, e.g. Red (2) returns (0.941, 0.235, 0.431, 1); a value cast
		// outside 0..11 throws IndexOutOfRangeException.
		return mClothColorList[(int)mClothColor];
	}

	/// <summary>
	/// 床の色を取得する
	/// </summary>
	/// <returns>床の色</returns>
	public Color GetFloorColor()
	{
		// The same lookup for the floor, e.g. Yellow (5) returns (0.310, 0.310, 0, 1).
		return mFloorColorList[(int)mFloorColor];
	}
}
