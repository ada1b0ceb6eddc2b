/*
 * Adds Transform extension methods that set local position, rotation or scale in one call, or
 * replace one axis of local position or rotation and keep the other two.
 */
using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// 指定した成分だけ変更し、残りはそのまま
	/// </summary>
	public static void SetLocalPosition(this Transform self, float x, float y, float z)
	{
		self.localPosition = new Vector3(x, y, z);
	}

	public static void SetLocalPositionX(this Transform self, float x)
	{
		// localPosition returns a Vector3 copy, so the new vector must be assigned back; editing v
		// alone would not move the object.
		Vector3 v = self.localPosition;
		self.localPosition = new Vector3(x, v.y, v.z);
	}

	public static void SetLocalPositionY(this Transform self, float y)
	{
		Vector3 v = self.localPosition;
		self.localPosition = new Vector3(v.x, y, v.z);
	}

	public static void SetLocalPositionZ(this Transform self, float z)
	{
		Vector3 v = self.localPosition;
		self.localPosition = new Vector3(v.x, v.y, z);
	}

	public static void SetLocalEulerAngles(this Transform self, float x, float y, float z)
	{
		self.localEulerAngles = new Vector3(x, y, z);
	}

	public static void SetLocalEulerAnglesX(this Transform self, float x)
	{
		// The kept axes are read back from the stored rotation, so they can differ from the angles
		// last set, for example -90 reads as 270.
		Vector3 v = self.localEulerAngles;
		self.localEulerAngles = new Vector3(x, v.y, v.z);
	}

	public static void SetLocalEulerAnglesY(this Transform self, float y)
	{
		Vector3 v = self.localEulerAngles;
		self.localEulerAngles = new Vector3(v.x, y, v.z);
	}

	public static void SetLocalEulerAnglesZ(this Transform self, float z)
	{
		Vector3 v = self.localEulerAngles;
		self.localEulerAngles = new Vector3(v.x, v.y, z);
	}

	public static void SetLocalScale(this Transform self, float x, float y, float z)
	{
		self.localScale = new Vector3(x, y, z);
	}
}
