using System.Collections.Generic;

/// <summary>
/// A stack that holds each item once. The first entry is the top (Current); Next and Prev turn
/// the order round, so Tab and Shift+Tab walk through the items.
/// </summary>
public class DontOverlapStack<T> where T : class
{
	List<T> _items = new List<T>();

	/// <summary>
	/// The top item, or null when empty. Setting it moves the item to the top; an item already
	/// in the stack is not added twice.
	/// </summary>
	public T Current
	{
		get
		{
			if (_items.Count == 0)
			{
				return null;
			}
			return _items[0];
		}
		set
		{
			MoveFirst(value);
		}
	}

	/// <summary>
	/// Puts the item on top. Null is ignored.
	/// </summary>
	public void MoveFirst(T item)
	{
		if (item == null)
		{
			return;
		}

		_items.Remove(item);
		_items.Insert(0, item);
	}

	/// <summary>
	/// Puts the item at the bottom. Null is ignored.
	/// </summary>
	public void MoveLast(T item)
	{
		if (item == null)
		{
			return;
		}

		_items.Remove(item);
		_items.Add(item);
	}

	/// <summary>
	/// The top item goes to the bottom, so the one beneath it becomes Current.
	/// </summary>
	public void Next()
	{
		if (_items.Count > 1)
		{
			MoveLast(_items[0]);
		}
	}

	/// <summary>
	/// The bottom item comes to the top: the reverse of Next.
	/// </summary>
	public void Prev()
	{
		if (_items.Count > 1)
		{
			MoveFirst(_items[_items.Count - 1]);
		}
	}

	/// <summary>
	/// Drops the top item. False when the stack was empty.
	/// </summary>
	public bool RemoveCurrent()
	{
		if (_items.Count == 0)
		{
			return false;
		}

		_items.RemoveAt(0);
		return true;
	}
}
