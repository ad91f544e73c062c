using UnityEngine;

/// <summary>
/// Measures frame time from the real-time clock, so it keeps running when game time is scaled or
/// paused.
/// </summary>
public class RealDeltaTime : MonoBehaviour
{
	float _timeStart;
	bool _timeStarted;
	float _actual;
	float _timeDelta;

	protected virtual void Awake ()
	{
		_timeStarted = false;
		_timeStart = Time.realtimeSinceStartup;
	}

	protected virtual void Start ()
	{
	}

	protected virtual void Update ()
	{
	}

	protected virtual void LateUpdate ()
	{
	}

	/// <summary>
	/// The first call only starts the clock and returns 0; each later call returns the real time
	/// since the previous call.
	/// </summary>
	public float UpdateRealTimeDelta()
	{
		if (_timeStarted) {
			float current = Time.realtimeSinceStartup;
			float diff = current - _timeStart;
			// A negative step from the clock counts as zero.
			_actual += Mathf.Max (0, diff);
			
			// Round the time out to clear floating point imprecision.
			_timeDelta = 1e-3f * Mathf.Round(_actual * 1e+3f);
			// Store remainders for later updates.
			_actual -= _timeDelta;
			
			// prevent delta spikes, happens in dropped frames
			if (_timeDelta > 1f) _timeDelta = 1.0f;
			
			_timeStart = current;
		}
		else {
			_timeStarted = true;
			_timeStart = Time.realtimeSinceStartup;
			_timeDelta = 0;
		}
		return _timeDelta;
	
	}
}
