// Stand-in of the NGUI toolkit: panel that holds widgets and clips them to a rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[HideInInspector][SerializeField] Vector4 mClipRange = Vector4.zero;

	/// <summary>
	/// Clipping rectangle in the panel's local space: centre (x, y) and size (z, w).
	/// A rectangle without size clips nothing.
	/// </summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// Whether the world position lies inside the clipping rectangle.
	/// </summary>
	public bool IsVisible (Vector3 worldPos)
	{
		if (mClipRange.z <= 0f || mClipRange.w <= 0f) return true;

		Vector3 pos = cachedTransform.InverseTransformPoint(worldPos);
		float halfX = mClipRange.z * 0.5f;
		float halfY = mClipRange.w * 0.5f;
		if (pos.x < mClipRange.x - halfX) return false;
		if (pos.y < mClipRange.y - halfY) return false;
		if (pos.x > mClipRange.x + halfX) return false;
		if (pos.y > mClipRange.y + halfY) return false;
		return true;
	}

	/// <summary>
	/// Offset that brings the rectangle (min, max) inside the clipping rectangle.
	/// </summary>
	public Vector3 CalculateConstrainOffset (Vector2 min, Vector2 max)
	{
		float halfX = mClipRange.z * 0.5f;
		float halfY = mClipRange.w * 0.5f;
		Vector2 minArea = new Vector2(mClipRange.x - halfX, mClipRange.y - halfY);
		Vector2 maxArea = new Vector2(mClipRange.x + halfX, mClipRange.y + halfY);

		// Content larger than the area may move within the difference.
		float diffX = (max.x - min.x) - (maxArea.x - minArea.x);
		float diffY = (max.y - min.y) - (maxArea.y - minArea.y);
		if (diffX > 0f) { minArea.x -= diffX; maxArea.x += diffX; }
		if (diffY > 0f) { minArea.y -= diffY; maxArea.y += diffY; }

		Vector3 offset = Vector3.zero;
		if (min.x < minArea.x) offset.x += minArea.x - min.x;
		if (max.x > maxArea.x) offset.x -= max.x - maxArea.x;
		if (min.y < minArea.y) offset.y += minArea.y - min.y;
		if (max.y > maxArea.y) offset.y -= max.y - maxArea.y;
		return offset;
	}

	/// <summary>
	/// The panel on the transform or the nearest one above it, or null.
	/// </summary>
	static public UIPanel Find (Transform trans)
	{
		while (trans != null)
		{
			UIPanel panel = trans.GetComponent<UIPanel>();
			if (panel != null) return panel;
			trans = trans.parent;
		}
		return null;
	}
}
