// Stand-in of the NGUI toolkit: drop-down list of strings (the list itself is not drawn).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange (string item);

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	[HideInInspector][SerializeField] string mSelectedItem;

	/// <summary>
	/// The chosen item. A change raises onSelectionChange and sends functionName to eventReceiver.
	/// </summary>
	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				mSelectedItem = value;
				if (onSelectionChange != null) onSelectionChange(mSelectedItem);
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Start ()
	{
		// Without a selection the first item is chosen.
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0];
	}
}
