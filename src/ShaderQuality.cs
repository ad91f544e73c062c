using UnityEngine;

/// <summary>
/// Script that sets the shader quality level based on graphics settings.
/// </summary>

[AddComponentMenu("NGUI/Examples/Shader Quality")]
[ExecuteInEditMode]
public class ShaderQuality : MonoBehaviour
{
	int mCurrent = 600;

	void Update ()
	{
		// Example: quality level 2 gives a maximum shader LOD of 300.
		int level = (QualitySettings.GetQualityLevel() + 1) * 100;

		// Only writes the global value when the level changes.
		if (mCurrent != level)
		{
			mCurrent = level;
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
