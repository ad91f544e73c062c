/*
 * A dialog box whose hooks are all empty, so Show only runs the base behavior.
 */
using UnityEngine;

public class SettingBox : DialogBox
{
	protected override void OnInitialized ()
	{
	}

	protected override void OnGUIProcess (Rect rectClient)
	{
	}

	protected override void OnOK ()
	{
	}

	public override void Show ()
	{
		base.Show ();
	}
}
