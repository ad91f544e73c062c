using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SelectWindow : Window
{
    public enum CategoryCollum
    {
        Name    = 0,
        Path	= 1,
        IsCheck	= 2,
    }

    protected enum PartCollum
    {
        Image		= 0,
        Textasset	= 1,
        Tooltip		= 2,
        Mesh		= 3,
    }

    public UIList3			_List_01;
    public UIList3			_List_02;
    public UIList3			_MainList;

    public UIToggleButton	_toggleButton_01;
    public UIToggleButton	_toggleButton_02;
    public UITexture		_image;
    public UILabel			_label;

    public UITextInput2		_search;
    public UILabel			_totalCount;

    protected string[]		_filters;
    protected ArrayList		_selectedFilters;
    protected string		_searchName;

    protected TextAsset		_selectedPart;
    public    Texture		_defaultTexture;

    protected string		_meshNameToChange;

    public TextAsset selectedPart { get { return _selectedPart; } }
    public string[] filters
    {
        get { return _filters; }
        set
        {
            _filters = value;
            _selectedFilters.Clear();
            _selectedFilters.AddRange(_filters);
        }
    }

    public string[] selectedFilters
    {
        get { return _selectedFilters.ToArray(typeof(string)) as string[]; }
    }

    // Use this for initialization

    protected override void Awake()
    {
        base.Awake();

        if(_toggleButton_01 != null && _List_01 != null)
        {
            _toggleButton_01.onCheck += delegate(bool isChecked)
            {
                _SeleteAllItems(_List_01, isChecked);
                _List_01.onPick(null);
            };
        }

        if (_toggleButton_02 != null && _List_02 != null)
        {
            _toggleButton_02.onCheck += delegate(bool isChecked)
            {
                _SeleteAllItems(_List_02, isChecked);
                _List_02.onPick(null);
            };
        }
    }

    protected override void Start()
    {
        base.Start();

        if(Application.isPlaying)
        {
            LoadData();
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if(IsOpened)
        {
            OnKey();
        }
    }

    protected virtual void LoadData() {}

    protected virtual void ReloadMainList() {}

    protected virtual void RefreshSelectedPart() {}

    protected virtual void OnKey() {}

    public virtual void Open(string _change)
    {
        _meshNameToChange = _change;
        base.Open();
    }

    public override void Close()
    {
        _meshNameToChange = string.Empty;
        base.Close();
    }

    protected void _LoadList(UIList3 _list, string[] _base)
    {
        if (_list == null || _base == null) return;

        _list.Clear();

        DataListItem _attribute = new DataListItem(3);
        for (int i = 0; i < _base.Length; ++i)
        {
            _attribute.attributes[(int)CategoryCollum.Name] = _base[i];
            _attribute.attributes[(int)CategoryCollum.Path] = _base[i];
            _attribute.attributes[(int)CategoryCollum.IsCheck] = false;
            _list.AddItem();
            _list.Bind(i, _attribute);
        }

        _list.UpdateItems();
    }

    protected void _SeleteAllItems(UIList3 _list, bool _check)
    {
        if (_list == null) return;

        for (int i = 0; i < _list.items.Count; ++i)
        {
            (_list.items[i] as ToggleListItem).ToggleCheck(_check);

            if (_check)
            {
                if (!_list.PickedItems.Contains(_list.items[i]))
                    _list.PickedItems.Add(_list.items[i]);
            }
            else
            {
                _list.PickedItems.Clear();
            }
        }
    }

    protected void _SetToggleState(UIToggleButton _toggle, UIList3 _list)
    {
        if (_toggle != null)
        {
            _toggle.IgnoreCallback = true;
            _toggle.IsChecked = _ToggleStateCheck(_list);
            _toggle.IgnoreCallback = false;
        }
    }

    protected bool _ToggleStateCheck(UIList3 _list)
    {
        if (_list == null) return false;

        bool _toggleState = true;
        for (int i = 0; i < _list.items.Count; ++i)
            _toggleState &= (bool)_list.items[i].GetData().attributes[(int)CategoryCollum.IsCheck];

        return _toggleState;
    }

    protected void _ResetSearch()
    {
        if(_search != null)
        {
            _search.text = string.Empty;
        }
        _searchName = string.Empty;
    }

    protected void _ResetSelectedPart()
    {
        _selectedPart = null;
        if(_image != null)
        {
            _image.mainTexture = _defaultTexture;
        }
        if (_label != null)
        {
            _label.text = string.Empty;
        }
    }

    protected void _RestoreSelectedPart()
    {
        if (_selectedPart == null)
            return;

        GUIContent _content = Part.GUIContentsFromAsset(_selectedPart);
        if (_image != null)
        {
            _image.mainTexture = _content.image;
        }
        if (_label != null)
        {
            _label.text = _content.text;
        }
    }

    protected void _OnSearch(string a_text)
    {
        _searchName = a_text;
        Debug.Log("Search : "+a_text);

        ReloadMainList();
    }
}
