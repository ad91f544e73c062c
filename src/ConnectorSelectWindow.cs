/*
 * A Unity picker window for connector parts (fixers or cables), built on SelectWindow: a series
 * list filters a main list of parts, and the picked part is shown as an image and label. The
 * active ConnectType chooses which PartData set is listed and which GUI content builder is used.
 * Each connect type keeps its own most-recent list of up to five confirmed parts; OK or a double
 * pick records a part, and keys 1 to 5 confirm one of them again. The open handler re-applies
 * series filters and, when the type changed since the last close, preselects that type's newest
 * recent part.
 */
using UnityEngine;
using System;
using System.Collections;

public class ConnectorSelectWindow : SelectWindow 
{
	public enum ConnectType{
		Fixer,
		Cable,
	}

	public PartDataHelper _dataSet;
	/// <summary>
	/// One most-recent list per ConnectType, indexed by the enum value, so slot 0 is Fixer and slot
	/// 1 is Cable; the newest entry is at the end.
	/// </summary>
	private ArrayList[] _recentPart;
	/// <summary>
	/// Cap for each recent list; once a list holds this many, confirming a new part drops the
	/// oldest entry at index 0.
	/// </summary>
	private int _recentMaxCount;

	string[] m_series = new string[] {
		 "DREAM"
		,"BIOLOID"
		,"STEM"
		,"IDEAS"
		,"DARWIN-MINI"		
	};

	[HideInInspector]
	public ConnectType _connectType;
	/// <summary>
	/// Type shown at the last close; it starts as the enum default Fixer, so a first open as Cable
	/// counts as a type change.
	/// </summary>
	private ConnectType _prevType;

	public string _fixerPath = "XML/Fixer";
	public string _cablePath = "XML/Cable";

	public UIToggleButton fullyToggle;
	[HideInInspector]
	public bool attachFully = true;

	protected override void Awake()
	{
		base.Awake();

		_selectedPart = null;
		_selectedFilters = new ArrayList();

		filters = m_series;
		_searchName = string.Empty;
		_recentMaxCount = 5;
		_recentPart = new ArrayList[2];
		for(int i=0; i<_recentPart.Length; i++){
			_recentPart[i] = new ArrayList();
		}
		
		onOpen = null;
		onOpen += () => {

			// With no series picked, every series is force-picked; only the last call passes true
			// as the third argument.
			if(_List_01.PickedItems.Count == 0){				
				for(int i=0; i<_List_01.items.Count; i++){
					_List_01.ForceMultiPick(i, SelectedState.Selected1, i==_List_01.items.Count-1);
				}
			}else{
				// Otherwise the pick handler is re-run to rebuild _selectedFilters and reload the
				// main list.
				_List_01.onPick(null);
			}

			// On a type change, the old selection belongs to the other part set, so it is replaced
			// by this type's newest recent part, or cleared if none exists.
			if(_prevType != _connectType){
				_List_01.onPick(null);
				_selectedPart = null;
				if(_recentPart[(int)_connectType].Count > 0){
					_selectedPart = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 1] as TextAsset;
				}
			}

			if(_selectedPart != null){
				ReloadMainList();
				RefreshSelectedPart();
			}

			if(fullyToggle != null){
				fullyToggle.gameObject.SetActive(_connectType == ConnectType.Fixer);
				fullyToggle.IsChecked = attachFully;
			}

			if(string.IsNullOrEmpty(_meshNameToChange) == false){
				ReloadMainList();
			}
		};

		onClose = null;
		onClose += () => {
			_prevType = _connectType;
		};

		okButton.onClick += () => {
			Debug.Log("click ok");
			if(_selectedPart != null){
				if(_connectType == ConnectType.Fixer || _connectType == ConnectType.Cable){
					// Move-to-end update: a part already in the list is taken out and re-added as
					// newest, so no duplicates arise; only a new part can push out the oldest.
					// Example with [A,B,C,D,E]: confirming C gives [A,B,D,E,C], and confirming F
					// gives [B,C,D,E,F].
					if(_recentPart[(int)_connectType].Contains(_selectedPart)){
						_recentPart[(int)_connectType].Remove(_selectedPart);
					}else{
						if(_recentPart[(int)_connectType].Count >= _recentMaxCount){
							_recentPart[(int)_connectType].RemoveAt(0);
						}
					}
					_recentPart[(int)_connectType].Add(_selectedPart);

					Debug.Log("recent : " + _recentPart[(int)_connectType].IndexOf(_selectedPart) + ", name : " + _selectedPart.name);
					_ResetSearch();
				}
			}
		};

		cancelButton.onClick += _ResetSearch;

		if(_List_01 != null){
			_List_01.onPick = null;
			_List_01.onPick += (itembase) => {
				_SetToggleState(_toggleButton_01, _List_01);
				
				_selectedFilters.Clear();			
				foreach(UIItemBase item in _List_01.PickedItems){
					DataListItem data = item.GetData();
					_selectedFilters.Add(data.attributes[(int)CategoryCollum.Name]);
				}

				ReloadMainList();
			};
		}
		
		if(_MainList != null){
			_MainList.onPick = null;
			_MainList.onPick += (itembase) => {
				if(_MainList.PickedItems.Count == 0){
					return;
				}
				RefreshSelectedPart();
			};

			_MainList.onDoublePick = null;
			// A double pick first makes the item the pick and then confirms it, as the OK button
			// does.
			_MainList.onDoublePick += (itembase) => {
				_MainList.PickProcess(itembase);
				okButton.onClick();
			};
		}

		if(fullyToggle != null){
			fullyToggle.onCheck += (check) => {
				attachFully = check;
			};
		}
	}

	protected override void Start()
	{
		base.Start();
	}	
	
	protected override void Update()
	{
		base.Update();
	}	

	protected override void LoadData()
	{
		//series
		if(_List_01 != null){
			_LoadList(_List_01, m_series);
		}

		_SeleteAllItems(_List_01, true);
		_SetToggleState(_toggleButton_01, _List_01);

		ReloadMainList();
	}

	protected override void ReloadMainList()
	{
 		_MainList.Clear();

		// With no series picked, nothing can pass the filter, so the list stays empty and the
		// selection is reset.
		if(_List_01.PickedItems.Count > 0){
			bool reset = true;
			int listCount = 0;

			PartData dataSet = null;
			if(_connectType == ConnectType.Fixer){
				dataSet = _dataSet.GetPartData("Fixer");
			}else if(_connectType == ConnectType.Cable){
				dataSet = _dataSet.GetPartData("Cable");
			}else{
				return;
			}

			DataListItem item = new DataListItem(3);

			// A unit is listed only if it matches the case-insensitive search text, the mesh
			// restriction when one is set, and at least one selected series found in its tooltip.
			for(int i=0; i<dataSet.unit.Length; i++){
				if(string.IsNullOrEmpty(_searchName) == false){
					if(!dataSet.unit[i].name.ToLower().Contains(_searchName.ToLower())){
						continue;
					}
				}

				//mesh
				if(string.IsNullOrEmpty(_meshNameToChange) == false){
					if(_meshNameToChange.Equals(dataSet.unit[i].mesh) == false){
						continue;
					}
				}

				foreach(string filter in selectedFilters)
				{
					if(dataSet.unit[i].tooltip.Contains(filter))
					{
						item.attributes[(int)PartCollum.Image] = dataSet.unit[i].texture;
						item.attributes[(int)PartCollum.Textasset] = dataSet.unit[i].asset;
						item.attributes[(int)PartCollum.Tooltip] = dataSet.unit[i].tooltip;

						_MainList.AddItem();
						_MainList.Bind(listCount, item);
						_MainList.items[listCount++].tooltipText = dataSet.unit[i].name;

						// If the current selection is still listed, it is picked again and the
						// reset below is skipped.
						if(_selectedPart != null){
							if(_selectedPart == dataSet.unit[i].asset){
								reset = false;
								_MainList.ForceMultiPick(listCount-1, SelectedState.Selected1, false);
							}
						}

						// The break adds a unit once even when its tooltip contains several
						// selected series.
						break;
					}
				}
			}

			_MainList.UpdateItems();

			if(reset){
				_ResetSelectedPart();
			}else{
				// Scrolls so the picked item lands near the middle: with ItemID 10 and
				// ToleranceCount 6, focus goes to 10 - 3 + 1 = 8.
				int focusIndexByFloat = _MainList.PickedItem.ItemID - (int)(_MainList.ToleranceCount * 0.5f) + 1;
				_MainList.FocusByFloatIndex(focusIndexByFloat);
			}
		}else{
			_ResetSelectedPart();
		}

		if(_totalCount != null){
			_totalCount.text = _MainList.ItemCount.ToString();
		}else{
			Debug.Log("label doesn't set.");
		}
	}

	protected override void RefreshSelectedPart()
	{
		if(_MainList.PickedItems.Count == 0){
			_ResetSelectedPart();
		}else{
			DataListItem item = _MainList.PickedItem.GetData();
			_selectedPart = (TextAsset)item.attributes[(int)PartCollum.Textasset];

			GUIContent content;
			if(_connectType == ConnectType.Fixer){
				content = Fixer.GUIContentsFromAsset(_selectedPart);
			}else if(_connectType == ConnectType.Cable){
				content = Cable.GUIContentsFromAsset(_selectedPart);
			}else{
				content = null;
			}

			_image.mainTexture = content.image;
			_label.text = content.text;
		}
	}

	protected override void OnKey()
	{
		// Digit keys are ignored while the search field has focus, so typed digits do not trigger
		// a pick.
		if(_search != null && _search.selected){
			return;
		}

		TextAsset root = null;

		// Key n confirms the n-th newest recent part of the current type: with [A,B,C], key 1
		// gives C and key 2 gives B, and key 4 does nothing.
		if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)){
			if(_recentPart[(int)_connectType].Count > 0){
				root = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 1] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2)){
			if(_recentPart[(int)_connectType].Count > 1){
				root = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 2] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)){
			if(_recentPart[(int)_connectType].Count > 2){
				root = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 3] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4)){
			if(_recentPart[(int)_connectType].Count > 3){
				root = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 4] as TextAsset;
			}
		}else if(Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5)){
			if(_recentPart[(int)_connectType].Count > 4){
				root = _recentPart[(int)_connectType][_recentPart[(int)_connectType].Count - 5] as TextAsset;
			}
		}

		if(root == null){
			return;
		}

		Debug.Log("selected index : " + _recentPart[(int)_connectType].IndexOf(root));

		_selectedPart = root;
		okButton.onClick();
	}
}
