/*
 * List item that keeps its checkbox state as an extra attribute placed after the base attributes,
 * and mirrors checking into the root control's PickedItems.
 */
using UnityEngine;

public class ToggleListItem : UIListItem3 {
	public UIToggleButton _togglebutton;
	public int _toggleAttributeIndex = 0;
	protected override void OnAwake () {
		base.OnAwake();
		// The toggle's slot is the first index past the base attributes, for example 3 when
		// _attributes has three entries.
		_toggleAttributeIndex = this._attributes.Length;
	}

	public override void InitData (DataListItem data)
	{
		base.InitData (data);
		// A check or uncheck first stores the state, then adds or removes the item from
		// PickedItems and calls onPick only if the selected state actually changes.
		this._togglebutton.onCheck = (bool isChecked) =>
		{
			SetData(_toggleAttributeIndex, isChecked);
			if(isChecked)
			{
				if(SelectedState==SelectedState.Selected1)
					return;
				itemsRootControl.PickedItems.Add(this);
			}
			else
			{
				if(SelectedState==SelectedState.Deselected)
					return;
				itemsRootControl.PickedItems.Remove(this);
			}
			SelectedState = isChecked ? SelectedState.Selected1 : SelectedState.Deselected;
			itemsRootControl.onPick(this);
		};
	}

	public override void SetData (DataListItem data)
	{
		base.SetData (data);

		bool isChecked = (bool) data.attributes[_toggleAttributeIndex];
		// IgnoreCallback keeps this programmatic change from running onCheck again; the attribute
		// must hold a bool.
		_togglebutton.IgnoreCallback = true;
		_togglebutton.IsChecked = isChecked;
		_togglebutton.IgnoreCallback = false;
	}

	public override void SetData (int attributeIndex, object attributeData)
	{
		base.SetData (attributeIndex, attributeData);

		if(attributeIndex==_toggleAttributeIndex)
		{
			bool isChecked = (bool) attributeData;
			_togglebutton.IgnoreCallback = true;
			_togglebutton.IsChecked = isChecked;
			_togglebutton.IgnoreCallback = false;
		}
	}

	/// <summary>
	/// Updates the state and the checkbox without touching PickedItems or calling onPick.
	/// </summary>
	public void ToggleCheck(bool _check)
	{
		SelectedState = _check ? SelectedState.Selected1 : SelectedState.Deselected;
		SetData(_toggleAttributeIndex, _check);
	}
}
