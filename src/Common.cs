using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers: the object id counter, the vector and quaternion text form of the files, and
/// the line material of the GL outlines.
/// </summary>
public static class Common
{
	/// <summary>
	/// Next free object id. New objects take it and count it up; loading raises it past every
	/// saved guid, New() sets it back to 0.
	/// </summary>
	public static int GUID = 0;

	/// <summary>
	/// Number of segments of the circle outlines (ShapeObject).
	/// </summary>
	public static int numCircleSegment = 36;

	private static Material _lineMaterial;

	// Unity's "(x, y, z)" form, written with full float precision so that a value read back is
	// the same value.
	public static string VectorToString(Vector3 v)
	{
		return "(" + FloatToString(v.x) + ", " + FloatToString(v.y) + ", " + FloatToString(v.z) + ")";
	}

	public static string QuaternionToString(Quaternion q)
	{
		return "(" + FloatToString(q.x) + ", " + FloatToString(q.y) + ", " + FloatToString(q.z) + ", " + FloatToString(q.w) + ")";
	}

	public static Vector3 StringToVector(string s)
	{
		float[] f = ParseFloats(s);
		return new Vector3(f[0], f[1], f[2]);
	}

	public static Quaternion StringToQuaternion(string s)
	{
		float[] f = ParseFloats(s);
		return new Quaternion(f[0], f[1], f[2], f[3]);
	}

	/// <summary>
	/// Material for the GL lines of the outlines, the grid and the slide paths: vertex colours,
	/// alpha blended, no depth write. Made once.
	/// </summary>
	public static Material GetLineMaterial()
	{
		if (_lineMaterial == null)
		{
			_lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
				" SubShader { Pass {" +
				" Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Off Fog { Mode Off }" +
				" BindChannels { Bind \"vertex\", vertex Bind \"color\", color }" +
				" } } }");
		}
		return _lineMaterial;
	}

	private static string FloatToString(float f)
	{
		return f.ToString("R", CultureInfo.InvariantCulture);
	}

	private static float[] ParseFloats(string s)
	{
		string[] parts = s.Trim().TrimStart('(').TrimEnd(')').Split(',');
		float[] f = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			f[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		return f;
	}
}
