using UnityEngine;

/// <summary>
/// Angle picker of the hinge window. Dragging across it changes Degree by degreePerPixel for each
/// screen pixel, and the thumb turns to the angle. Setting Degree from code moves the thumb only;
/// UpdateLabel shows the value.
/// </summary>
public class UIAngleSlider : MonoBehaviour
{
	public UILabel label;
	public Transform thumb;
	public float degreePerPixel = 0.5f;

	float _degree;

	public float Degree
	{
		get
		{
			return _degree;
		}
		set
		{
			_degree = value;

			if (thumb != null)
			{
				thumb.localRotation = Quaternion.Euler(0f, 0f, -_degree);
			}
		}
	}

	/// <summary>
	/// Whole degrees, e.g. "-45°".
	/// </summary>
	public void UpdateLabel()
	{
		if (label != null)
		{
			label.text = Mathf.RoundToInt(_degree).ToString() + "°";
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled)
		{
			return;
		}

		Degree = _degree + delta.x * degreePerPixel;
		UpdateLabel();
	}
}
