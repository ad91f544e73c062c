using System.Collections.Generic;

/// <summary>
/// Keeps the states recorded after each change. Undo steps back to the state before the latest
/// one and Redo forward again; adding a state drops the states that could have been redone.
/// </summary>
public class UndoRedoBuffer
{
	List<object> _states = new List<object>();
	int _cursor = -1;

	public bool CanUndo
	{
		get { return _cursor > 0; }
	}

	public bool CanRedo
	{
		get { return _cursor < _states.Count - 1; }
	}

	public void Add(object state)
	{
		_states.RemoveRange(_cursor + 1, _states.Count - _cursor - 1);
		_states.Add(state);
		_cursor = _states.Count - 1;
	}

	/// <summary>
	/// Returns the state to go back to. Call only when CanUndo.
	/// </summary>
	public object Undo()
	{
		_cursor--;
		return _states[_cursor];
	}

	/// <summary>
	/// Returns the state to go forward to. Call only when CanRedo.
	/// </summary>
	public object Redo()
	{
		_cursor++;
		return _states[_cursor];
	}

	public void Clear()
	{
		_states.Clear();
		_cursor = -1;
	}
}
