namespace Gimmick {
/// <summary>
/// ギミックのタイプ
/// </summary>
public enum Type
{
	/// <summary>
	/// None is zero and so the default; inserting a member renumbers those after it.
	/// </summary>
	None,
	StartPoint,
	EndPoint,
	Ring,
	MoveHorizontal,
	Spring,
	Obstacle,
	Needle,
	Fan
}

/// <summary>
/// 移動の方向
/// </summary>
public enum MoveType
{
	None,
	Top,
	Bottom,
	Left,
	Right
}


/// <summary>
/// ギミックのサイズ
/// </summary>
public enum Size
{
	S,
	M,
	L
}

}
