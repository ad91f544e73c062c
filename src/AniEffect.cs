using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short straight moves of objects (snapping, attaching connectors), on the 3D camera. The
/// objects move in Update and end exactly on their target pose.
/// </summary>
public class AniEffect : MonoBehaviour
{
	/// <summary>
	/// Length of a move, in seconds.
	/// </summary>
	public float duration = 0.5f;

	private class Track
	{
		public Transform target;
		public Vector3 fromPos;
		public Quaternion fromRot;
		public Vector3 toPos;
		public Quaternion toRot;
		public float time;
	}

	private List<Track> _tracks = new List<Track>();

	void Update()
	{
		for (int i = 0; i < _tracks.Count; i++)
		{
			Track track = _tracks[i];

			// An object destroyed meanwhile drops its move.
			if (track.target == null)
			{
				_tracks.RemoveAt(i--);
				continue;
			}

			track.time += Time.deltaTime / duration;
			if (track.time >= 1.0f)
			{
				track.target.position = track.toPos;
				track.target.rotation = track.toRot;
				_tracks.RemoveAt(i--);
				continue;
			}

			track.target.position = Vector3.Lerp(track.fromPos, track.toPos, track.time);
			track.target.rotation = Quaternion.Slerp(track.fromRot, track.toRot, track.time);
		}
	}

	/// <summary>
	/// Moves a_go from one world pose to another. The object is left as it is until the next
	/// Update; a move already running for it is replaced.
	/// </summary>
	public void Linear(GameObject a_go, Vector3 a_fromPos, Quaternion a_fromRot, Vector3 a_toPos, Quaternion a_toRot)
	{
		Transform target = a_go.transform;
		_tracks.RemoveAll(delegate(Track t) { return t.target == target; });

		Track track = new Track();
		track.target = target;
		track.fromPos = a_fromPos;
		track.fromRot = a_fromRot;
		track.toPos = a_toPos;
		track.toRot = a_toRot;
		track.time = 0.0f;
		_tracks.Add(track);
	}

	/// <summary>
	/// Each object slides from its place + a_offset back to its place.
	/// </summary>
	public void Linear(BaseObject[] a_bos, Vector3 a_offset)
	{
		foreach (BaseObject bo in a_bos)
		{
			Transform t = bo.transform;
			Linear(bo.gameObject, t.position + a_offset, t.rotation, t.position, t.rotation);
		}
	}

	public bool IsRunning()
	{
		return _tracks.Count > 0;
	}
}
