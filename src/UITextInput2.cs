/*
 * Delays search messages: each edit stores the text and a timestamp, and OnUpdate sends
 * functionName with that text to eventReceiver once _threshold seconds pass without an edit.
 */
using UnityEngine;

public class UITextInput2 : UIInput
{

	float _time = 0;
	public float _threshold = .5f;

	string search;

	void Start(){
		search = string.Empty;
	}
	
	protected override void OnUpdate () {
		base.OnUpdate ();

		// A _time of zero means nothing is pending; it is reset after sending, so each pause sends
		// only once.
		if (eventReceiver != null && _time != 0 && Mathf.Abs(_time - Time.time) > _threshold) {
			eventReceiver.SendMessage (functionName, 
			                          search, 
			                          SendMessageOptions.DontRequireReceiver);
			Debug.Log ("Send Message");
			_time = 0;
		}
	}

	void OnInputChanged ()
	{
		Debug.Log( "target : " + eventReceiver + ", name : " + functionName + ", text : " + mText );

		if (string.IsNullOrEmpty (mText)) {
			search = string.Empty;
		} else {
			search = mText;
		}
		_time = Time.time;
	}
}
