/*
 * An IMGUI checkbox list of filter names that tracks which of them are selected. Assigning filters
 * selects all names; OnGUI draws one toggle per name, updates the selection, and reports whether
 * anything changed, so callers re-filter only then.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FilterView
{
	// -- RFilter
	private string[] _filters;
	
	// -- Series
	private ArrayList _selectedFilters;

	// for scrollview
	private Vector2 _scrollPos;
	
	// Use this for initialization
	public FilterView()
	{
		_selectedFilters = new ArrayList();
	}

	public bool OnGUI(Rect rect)
	{
		bool changed = false;

		GUI.Box(rect, string.Empty);

		if(_filters.Length > 0)
		{
			GUILayout.BeginArea(new Rect(rect.x+3, rect.y+3, rect.width-6, rect.height-6));
			_scrollPos = GUILayout.BeginScrollView(_scrollPos);
			
			foreach(string filter in _filters)
			{
				bool selected;
				if(_selectedFilters.IndexOf(filter) >= 0)
				{
					selected = true;
				}
				else
				{
					selected = false;
				}

				bool newSelected = GUILayout.Toggle(selected, filter);

				if(selected != newSelected)
				{
					changed = true;
					if(selected && !newSelected)
					{
						_selectedFilters.Remove(filter);
					}
					else if(!selected && newSelected)
					{
						_selectedFilters.Add(filter);
					}					
				}
			}
			
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		return changed;
	}
	
	/// <summary>
	/// Setting filters replaces the names and selects all of them, dropping the previous selection.
	/// </summary>
	public string[] filters
	{
		get{return _filters;}
		set{
			_filters = value;
			_selectedFilters.Clear();
			_selectedFilters.AddRange(_filters);
		}
	}
	
	public string[] selectedFilters
	{
		// Returns a new array on each call, so callers cannot change the selection through it.
		get{return (string[])_selectedFilters.ToArray(typeof(string));}
	}
}
