using System;

/// <summary>
/// One entry of a part's control table. A class, so that an item taken from the table can be
/// changed in place.
/// </summary>
[Serializable]
public class CtrlItem
{
	public int address;
	public string name;
	public int initValue;
	public int minValue;
	public int maxValue;

	public CtrlItem(int address, string name, int initValue, int minValue, int maxValue)
	{
		this.address = address;
		this.name = name;
		this.initValue = initValue;
		this.minValue = minValue;
		this.maxValue = maxValue;
	}
}
