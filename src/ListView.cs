/*
 * Draws a scrollable list or grid of ListItem buttons with at most one selected entry. _items
 * holds everything added, while _filteredItems holds what SetFilter lets through; OnGUI draws it
 * and every selection index refers to it. OnGUI returns true on the call where a button is
 * clicked, and the selected properties select by index, item, name or tag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ListView
{
    public enum ViewType
    {
        List,
        Gallery
    }

    public ViewType viewType = ViewType.List;
    public Vector2 sizeItem = new Vector2(20f, 20f);
    public int numHorizontal = 4;

    /// <summary>
    /// AddItem sets the order of _items, and SetFilter rebuilds _filteredItems from it.
    /// </summary>
    private System.Collections.ArrayList _items;
    private System.Collections.ArrayList _filteredItems;

    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    private int _selectedIndex = -1;
    private ListItem _selectedItem;
    
    private Vector2 _scrollPos;


    private GUIStyle _normalStyle;
    private GUIStyle _selectionStyle;


    public ListView()
    {
        _items = new System.Collections.ArrayList();
        _filteredItems = new System.Collections.ArrayList();
    }

    public bool OnGUI(Rect rect)
    {
        bool click = false;

        // Styles are built on the first OnGUI call because GUI.skin is usable only during GUI
        // calls. They are then kept, so a later viewType change does not restyle them.
        if (_normalStyle == null)
        {
            _normalStyle = new GUIStyle(GUI.skin.button);

            if (viewType == ViewType.List)
            {
                _normalStyle.alignment = TextAnchor.MiddleLeft;
            }
            else if (viewType == ViewType.Gallery)
            {
                _normalStyle.imagePosition = ImagePosition.ImageAbove;
            }
        }

        if (_selectionStyle == null)
        {
            _selectionStyle = new GUIStyle(GUI.skin.button);
            // Using the active background in the normal state makes the selected button look
            // pressed.
            _selectionStyle.normal.background = _selectionStyle.active.background;

            if (viewType == ViewType.List)
            {
                _selectionStyle.fontStyle = FontStyle.Bold;
                _selectionStyle.normal.textColor = Color.yellow;
                _selectionStyle.alignment = TextAnchor.MiddleLeft;
            }
            else if (viewType == ViewType.Gallery)
            {
                _selectionStyle.imagePosition = ImagePosition.ImageAbove;
            }
        }

        GUI.Box(rect, string.Empty);
        // With no visible items, only the empty frame is drawn.
        if (_filteredItems.Count > 0)
        {
            Rect viewRect = new Rect(rect.x + 3f, rect.y + 3f, rect.width - 6f, rect.height - 6f);

            GUILayout.BeginArea(viewRect);
            _scrollPos = GUILayout.BeginScrollView(_scrollPos);

            if (viewType == ViewType.List)
            {
                GUIStyle style;
                for (int i = 0; i < _filteredItems.Count; i++)
                {
                    style = _normalStyle;
                    if (_selectedIndex == i)
                    {
                        style = _selectionStyle;
                    }

                    ListItem item = (ListItem)_filteredItems[i];
                    if (GUILayout.Button(item._guiContent, style, GUILayout.Height(sizeItem.y)))
                    {
                        click = true;
                        _selectedIndex = i;
                        _selectedItem = item;
                    }
                }
            }
            else if (viewType == ViewType.Gallery)
            {
                GUIStyle style;
                // first is true once a row is open, so each new row closes the previous one and
                // the last row is closed after the loop. With numHorizontal 4 and 10 items, rows
                // start at 0, 4 and 8, and the last row holds 2 buttons.
                bool first = false;
                for (int i = 0; i < _filteredItems.Count; i++)
                {
                    if ((i % numHorizontal) == 0)
                    {
                        if (first)
                        {
                            GUILayout.EndHorizontal();
                        }

                        GUILayout.BeginHorizontal(); first = true;
                    }
                    style = _normalStyle;
                    if (_selectedIndex == i)
                    {
                        style = _selectionStyle;
                    }

                    ListItem item = (ListItem)_filteredItems[i];
                    if (GUILayout.Button(item._guiContent, style, GUILayout.Width(sizeItem.x), GUILayout.Height(sizeItem.y)))
                    {
                        click = true;
                        _selectedIndex = i;
                        _selectedItem = item;
                    }
                }

                if (first)
                {
                    GUILayout.EndHorizontal();
                }
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        return click;
    }


    public int selectedIndex
    {
        get
        {
            return _selectedIndex;
        }
        set
        {
            // Any out-of-range value, negative ones included, clears the selection.
            if (value < 0 || value >= _filteredItems.Count)
            {
                _selectedIndex = -1;
                _selectedItem = null;
            }
            else
            {
                _selectedIndex = value;
                _selectedItem = (ListItem)_filteredItems[_selectedIndex];
            }
        }
    }

    public ListItem selectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            // If value is not shown, the index becomes -1 but the previous item is kept.
            _selectedIndex = _filteredItems.IndexOf(value);
            if (_selectedIndex >= 0)
            {
                _selectedItem = (ListItem)_filteredItems[_selectedIndex];
            }
        }
    }

    public string selectedName
    {
        get
        {
            if (_selectedItem == null)
            {
                return null;
            }

            return _selectedItem.name;
        }
        set
        {
            // Matches the first shown item with an equal name. With no match, the index becomes -1
            // and the previous item is kept.
            _selectedIndex = -1;
            for (int i = 0; i < _filteredItems.Count; i++)
            {
                ListItem item = (ListItem)_filteredItems[i];

                if (item.name.Equals(value))
                {
                    _selectedIndex = i;
                    _selectedItem = item;
                    break;
                }
            }
        }
    }

    public string selectedTag
    {
        get
        {
            if (_selectedItem == null)
            {
                return null;
            }

            return _selectedItem.tag;
        }
        set
        {
            // If no shown item has a matching tag, the index becomes -1 and the old item is kept.
            _selectedIndex = -1;
            for (int i = 0; i < _filteredItems.Count; i++)
            {
                ListItem item = (ListItem)_filteredItems[i];

                if (item.tag.Equals(value))
                {
                    _selectedIndex = i;
                    _selectedItem = item;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// New items show at once, whatever filter was last applied, until the next SetFilter.
    /// </summary>
    public void AddItem(ListItem item)
    {
        _items.Add(item);
        _filteredItems.Add(item);
    }

    public void ClearItem()
    {
        _items.Clear();
        _filteredItems.Clear();
        _selectedIndex = -1;
        _selectedItem = null;
    }

    /// <summary>
    /// Keeps, in their original order, the items whose filter equals any given string; an empty
    /// array hides all items. The selection is cleared, since old indexes no longer match.
    /// </summary>
    public void SetFilter(string[] filters)
    {
        _filteredItems.Clear();

        foreach (ListItem item in _items)
        {
            foreach (string filter in filters)
            {
                if (item.filter.Equals(filter))
                {
                    _filteredItems.Add(item);
                    break;
                }
            }
        }

        _selectedIndex = -1;
        _selectedItem = null;
    }
}
