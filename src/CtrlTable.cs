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
	/// Called by Part after loading; the items stay as the definition gives them.
	/// </summary>
	public void RefreshTable()
	{
	}
}
