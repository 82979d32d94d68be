using UnityEngine;

public static class VectorExtensions
{
	/// <summary>
	/// A copy of v with the given components replaced, e.g. v.Change(y: 1).
	/// </summary>
	public static Vector3 Change(this Vector3 v, float? x = null, float? y = null, float? z = null)
	{
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}
}
