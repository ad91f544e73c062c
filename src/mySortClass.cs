using System;
using System.Collections;

/// <summary>
/// Ascending order: slide events by Index, design objects (Part, Fixer, Cable, Group) by guid.
/// </summary>
public class mySortClass : IComparer
{
	public int Compare(object x, object y)
	{
		AniSlideEvent ex = x as AniSlideEvent;
		AniSlideEvent ey = y as AniSlideEvent;
		if (ex != null && ey != null)
		{
			return ex.Index.CompareTo(ey.Index);
		}

		BaseComponent bx = x as BaseComponent;
		BaseComponent by = y as BaseComponent;
		if (bx != null && by != null)
		{
			return bx.guid.CompareTo(by.guid);
		}

		throw new ArgumentException("mySortClass compares slide events or design objects.");
	}
}
