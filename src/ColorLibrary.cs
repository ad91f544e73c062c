using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The program's named colours. Skins name a set of six state colours: skin "button01" has
/// "button disable01", "button enable01", "button hover01", "button press01",
/// "button selectL01" and "button selectR01".
/// </summary>
public class ColorLibrary : SingletonBase<ColorLibrary>
{
	[System.Serializable]
	public class ColorRef
	{
		public string key;
		public Color color;

		public ColorRef(string key, Color color)
		{
			this.key = key;
			this.color = color;
		}
	}

	/// <summary>
	/// Skin state index: 0 disabled, 1 idle, 2 hover, 3 press, 4 select L, 5 select R.
	/// </summary>
	static readonly string[] _stateNames = { "disable", "enable", "hover", "press", "selectL", "selectR" };

	public List<ColorRef> colorList = new List<ColorRef>
	{
		// grid00..grid04 follow ViewGrid.GridColor: black, white, yellow, red, blue.
		new ColorRef("grid00", new Color(0f, 0f, 0f, 1f)),
		new ColorRef("grid01", new Color(1f, 1f, 1f, 1f)),
		new ColorRef("grid02", new Color(1f, 0.92f, 0.016f, 1f)),
		new ColorRef("grid03", new Color(1f, 0f, 0f, 1f)),
		new ColorRef("grid04", new Color(0f, 0f, 1f, 1f)),
		new ColorRef("button disable01", new Color(0.35f, 0.35f, 0.35f, 1f)),
		new ColorRef("button enable01", new Color(0.2f, 0.45f, 0.8f, 1f)),
		new ColorRef("button hover01", new Color(0.3f, 0.6f, 1f, 1f)),
		new ColorRef("button press01", new Color(0.1f, 0.3f, 0.6f, 1f)),
		new ColorRef("button selectL01", new Color(1f, 0.6f, 0.1f, 1f)),
		new ColorRef("button selectR01", new Color(0.9f, 0.3f, 0.2f, 1f)),
		new ColorRef("dim01", new Color(0.5f, 0.5f, 0.5f, 1f)),
		new ColorRef("white", new Color(1f, 1f, 1f, 1f)),
	};

	/// <summary>
	/// The colour of the key; an unknown key gives white.
	/// </summary>
	public Color Find(string key)
	{
		ColorRef find = colorList.Find(x => x.key == key);

		if (find == null)
		{
			return new Color(1f, 1f, 1f, 1f);
		}

		return find.color;
	}

	/// <summary>
	/// The colour key of a skin's state: the skin's name, a space, the state's name, then the
	/// skin's trailing number. FindKey("button01", 2) gives "button hover01".
	/// </summary>
	public string FindKey(string skinKey, int idx)
	{
		int split = skinKey.Length;
		while (split > 0 && char.IsDigit(skinKey[split - 1]))
		{
			split--;
		}

		return string.Format("{0} {1}{2}", skinKey.Substring(0, split).TrimEnd(), _stateNames[idx], skinKey.Substring(split));
	}
}
