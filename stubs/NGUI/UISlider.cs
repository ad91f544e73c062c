// Stand-in of the NGUI toolkit: slider with a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[HideInInspector][SerializeField] float rawValue = 1f;

	/// <summary>
	/// Value from 0 to 1. A change sends functionName to eventReceiver with the value.
	/// </summary>
	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	void Start ()
	{
		// As NGUI does, the starting value is sent once.
		Set(rawValue, true);
	}

	void Set (float input, bool force)
	{
		float val = Mathf.Clamp01(input);
		if (force || rawValue != val)
		{
			rawValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Puts the thumb at value out of max without sending anything.
	/// </summary>
	public void MoveThumb (float value, float max)
	{
		rawValue = max > 0f ? Mathf.Clamp01(value / max) : 0f;
	}
}
