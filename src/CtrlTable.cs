using System;
using UnityEngine;

/// <summary>
/// Control table of a part (ControlTable in the part definition); the design file keeps each
/// item's default value.
/// </summary>
public class CtrlTable : MonoBehaviour
{
	public CtrlItem[] items;

	/// <summary>
	/// The item at this address, or null.
	/// </summary>
	public CtrlItem GetItem(int address)
	{
		foreach (CtrlItem item in items)
		{
			if (item.address == address)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Orders the items by address and keeps each default value inside its min..max range
	/// (an item whose min is above its max has no range).
	/// </summary>
	public void RefreshTable()
	{
		Array.Sort(items, delegate(CtrlItem a, CtrlItem b) { return a.address.CompareTo(b.address); });

		foreach (CtrlItem item in items)
		{
			if (item.minValue > item.maxValue)
			{
				continue;
			}
			if (item.initValue < item.minValue)
			{
				item.initValue = item.minValue;
			}
			if (item.initValue > item.maxValue)
			{
				item.initValue = item.maxValue;
			}
		}
	}
}
