/*
 * Draws a clickable tree in immediate-mode GUI. TreeView owns a hidden root item. AddItem appends
 * an item to a parent's child list and links it to its previous sibling. OnGUI walks the children
 * depth first, draws each as a button indented by its depth and records the clicked one as the
 * selection. TreeItem.path joins pathName values from the top level down.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class TreeView
{
	public float itemHeight = 20;

	TreeItem _root;
	TreeItem _selectedItem;

	Vector2 _scrollPos = new Vector2();

	GUIStyle _normalStyle = null;
	GUIStyle _selectionStyle = null;

	float _spaceWidth = 20.0f;

	public TreeView()
	{
		_root = new TreeItem();
		_root._isRoot = true;
	}

	public bool OnGUI( Rect rect)
	{
		bool result = false;

		// The styles are built on the first OnGUI call because GUI.skin can only be read while GUI
		// code is running.
		if(_normalStyle == null)
		{
			_normalStyle = new GUIStyle(GUI.skin.button);
			_normalStyle.alignment = TextAnchor.MiddleLeft;
		}

		if(_selectionStyle == null)
		{
			_selectionStyle = new GUIStyle(GUI.skin.button);
			// Uses the pressed background as the normal one, so the selected row looks held down.
			_selectionStyle.normal.background = _selectionStyle.active.background;
			_selectionStyle.fontStyle = FontStyle.Bold;
			_selectionStyle.normal.textColor = Color.yellow;
			_selectionStyle.alignment = TextAnchor.MiddleLeft;
		}

		GUI.Box( rect, string.Empty);

		if(_root._childs.Count > 0)
		{
			Rect treeRect = new Rect( rect.x + 3, rect.y + 3, rect.width - 6, rect.height - 6);
			GUILayout.BeginArea( treeRect);

			_scrollPos = GUILayout.BeginScrollView( _scrollPos);

			foreach( TreeItem item in _root._childs)
			{
				// The compound OR still makes every call, so all items are drawn even after one
				// reports a click.
				result |= OnGUIItem(item, 0);
			}
			
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		return result;
	}
		
	bool OnGUIItem( TreeItem item, int level)
	{
		bool result = false;
		
		GUILayout.BeginHorizontal();
		GUILayout.Space( _spaceWidth*level);
		
		GUIStyle style = _normalStyle;
		// TreeItem does not override Equals, so this compares references.
		if(_selectedItem != null && _selectedItem.Equals(item))
		{
			style = _selectionStyle;
		}
		
		if(GUILayout.Button( item._guiContent, style, GUILayout.Height(itemHeight)))
		{
			_selectedItem = item;
			result = true;
		}
		
		GUILayout.EndHorizontal();

		foreach( TreeItem child in item._childs)
		{
			result |= OnGUIItem(child, level+1);
		}
		
		return result;
	}
		
	#region properties
	public TreeItem selectedItem
	{
		get { return _selectedItem; }
		set { _selectedItem = value; }
	}
	#endregion
	
	#region instant item command
	public void ClearItem()
	{
		// Only the top-level list and the selection are dropped; links inside the removed items
		// are left as they are.
		_root._childs.Clear();
		_selectedItem = null;
	}

	public TreeItem AddItem(TreeItem child)
	{
		return AddItem( _root, child);
	}
	
	public TreeItem AddItem( TreeItem parent, TreeItem child)
	{
		parent._childs.Add(child);
		child._parent = parent;
		// The new child is always appended last, so its previous sibling is whichever child was
		// last before it, and its next link stays null.
		if(parent._childs.Count > 1)
		{
			child._prev = (TreeItem)parent._childs[parent._childs.Count-2];
			child._prev._next = child;
		}
		else
		{
			child._prev = null;
		}
		child._next = null;
		
		return child;
	}
	#endregion
}

[Serializable]
public class TreeItem
{
	public string pathName;

	internal bool _isRoot;
	internal TreeItem _parent;
	internal TreeItem _next;
	internal TreeItem _prev;
	internal System.Collections.ArrayList _childs;
	internal GUIContent _guiContent;

	#region constructor
	public TreeItem()
	{
		_guiContent = new GUIContent();
		_childs = new System.Collections.ArrayList();
	}

	public TreeItem( string name, Texture image, string pathName ) :
	this()
	{
		_guiContent.text = name;
		_guiContent.image = image;
		this.pathName = pathName;
	}
	#endregion
	
	#region properties
	public string name
	{
		get { return _guiContent.text; }
		set { _guiContent.text = value; }
	}
	
	public Texture image
	{
		get { return _guiContent.image; }
		set { _guiContent.image = value; }
	}

	public string path 
	{
		get{
			string path = pathName;
			for(TreeItem parent = _parent ; parent != null ; parent = parent._parent )
			{
				// Stops below the root so the root's pathName never enters the path: items a, b
				// and c nested under the root give a/b/c.
				if(parent._isRoot) break;
				
				path = path.Insert(0, parent.pathName + "/");
			}
			return path;
		}
	}
	#endregion
}
